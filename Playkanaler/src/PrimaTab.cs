/*
 * Tab listing the video categories from SvtPrima as large episode tiles. Load sets up one Internet
 * Explorer window and fetches the listing on a worker thread. Back on the UI thread, loadingDone
 * adds one group with an Item per category. Click uses the item's Index as a position in
 * Categories and opens the Default page with a PrimaCat for that category under "Setting", passing
 * the same browser window.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    public class PrimaTab : Tab
    {
        const int bwidth = 1214;
        const int bheight = 712;
        SHDocVw.InternetExplorer IE = new SHDocVw.InternetExplorer();
        Timer t = new Timer();
        PlayPrima.SvtPrima prima = new PlayPrima.SvtPrima();
        public PrimaTab()
        {
            this.Title = "Högupplöst";
            this.View = new EpView();
        }
        public void Click(Item i)
        {
            PrimaCat prim = new PrimaCat(prima.Categories[i.Index], IE);
            Dictionary<string, object> vars =
                new Dictionary<string, object>();
            vars.Add("Setting", prim);
            Microsoft.MediaCenter.Hosting.PageSession.Current.GoToPage(
                "resx://Playkanaler/Playkanaler.Resources/Default#Default",
                vars);
        }
        public override void Load()
        {
            if (!IsLoaded)
            {
                IE.ToolBar = 0;
                IE.StatusBar = false;
                IE.Width = bwidth;
                IE.Height = bheight;
                Application.DeferredInvokeOnWorkerThread(new DeferredHandler(doLoading), new DeferredHandler(loadingDone), null);
                IsLoaded = true;
            }
        }
        void doLoading(Object obj)
        {
            prima.Load();
        }
        void loadingDone(Object obj)
        {
            Group g = new Group();
            Item i;
            foreach (PlayPrima.SPCategory c in prima.Categories)
            {
                i = new Item();
                i.Title = c.Title;
                // Taking g.Count before Add numbers the items 0, 1, 2 in category order, which is
                // the position Click looks up.
                i.Index = g.Count;
                i.ImageUrl = c.ImageUrl;
                i.Attributes["cid"] = c.id;
                g.Add(i);
            }
            this.Add(g);
        }
    }
}
