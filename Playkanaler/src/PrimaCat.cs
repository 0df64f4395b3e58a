using System.Collections.Generic;
using PlayPrima;

namespace Playkanaler
{
    /// <summary>
    /// Page of one high-definition category: one tab with an Item for each clip. Clicking a clip
    /// opens it in the Internet Explorer window that PrimaTab hands over.
    /// </summary>
    public class PrimaCat : Setting
    {
        SPCategory category;
        SHDocVw.InternetExplorer IE;

        public PrimaCat(SPCategory category, SHDocVw.InternetExplorer IE)
        {
            this.category = category;
            this.IE = IE;
            Heading = category.Title;
            List<Item> clips = new List<Item>();
            foreach (SPClip c in category.Clip)
            {
                // Index is the clip's position in category.Clip, which ClickItem uses.
                Item i = new Item(c.Title, clips.Count);
                i.Description = c.Desc;
                clips.Add(i);
            }
            Tabs.Add(new Tab(category.Title, 0, clips.ToArray(), new EpView()));
            SelectedTabIndex = 0;
            View = SelectedTab.View;
        }

        public override void ClickItem(Item item)
        {
            IE.Navigate("http://playprima.se/?id=" + category.Clip[item.Index].id);
            IE.Visible = true;
        }
    }
}
