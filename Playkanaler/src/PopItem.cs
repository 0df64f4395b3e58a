/*
 * Base entry of a popup page, carrying only a TypeName string.
 */
using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    public class PopItem
    {
        string typename;
        public string TypeName
        {
            get { return typename; }
            set { typename = value; }
        }
    }
}
