using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    /// <summary>
    /// The items of one group on a tab, under a title.
    /// </summary>
    public class Group : ArrayListDataSet
    {
        string title = "";
        public Group()
        {
        }
        public Group(string title)
        {
            this.title = title;
        }
        public string Title
        {
            get { return title; }
        }
    }
}
