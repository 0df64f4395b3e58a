/*
 * Tab showing one tagged content list from a scraped page, loaded one page at a time. Load has
 * pageref navigate to the item's URL on a worker thread. loadingDone then adds the items of each
 * list whose TagId matches to the group titled "", and takes that list's page link template and
 * page count. GetMore fetches the next page the same way and posts the items back to the UI
 * thread, where they are appended with continuing indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    public class SvtCLTab:Tab
    {
        SvtPage pageref;
        SvtItem item;
        string tagid = "";
        public int pagecount;
        public string pagelinktemplate;
        int pageLoaded = 1;
        public SvtCLTab()
        {

        }
        public SvtCLTab(string Title, int indx)
        {
            this.Title = Title;
            this.Index = indx;
        }
        /// <summary>
        /// Only this constructor sets pageref and item, which doLoading and doGetMore dereference.
        /// </summary>
        public SvtCLTab(int indx, SvtItem Item, SvtPage Pageref, string Tagid,string Pagelinktemplate,int Pagecount)
        {
            this.Index = indx;
            pageref = Pageref;
            item = Item;
            this.Title = item.Title;
            tagid = Tagid;
            pagelinktemplate = Pagelinktemplate;
            pagecount = Pagecount;
        }
        public override void Load()
        {
            if (!IsLoaded)
            {
                Application.DeferredInvokeOnWorkerThread(new DeferredHandler(doLoading), new DeferredHandler(loadingDone), null);
                IsLoaded = true;
            }
        }
        void doLoading(Object obj)
        {
            pageref.Navigate(item.Url);
        }
        void loadingDone(Object obj)
        {
            foreach (ContentList cl in pageref.Lists)
            {
                if (cl.TagId == TagId)
                {
                    this.AddItemFromList(cl.Items.ToArray(),"");
                    pagelinktemplate = cl.pagelinktemplate;
                    pagecount = cl.numpages;
                }

            }
            IsLoaded = true;
        }
        public string TagId
        {
            get { return tagid; }
            set { tagid = value; }
        }
        /// <summary>
        /// Replaces every "PageNumber" in the template with index, e.g. page(3) puts "3" there.
        /// </summary>
        public string page(int index)
        {
            return pagelinktemplate.Replace("PageNumber", index.ToString());
        }
        public override void  GetMore()
        {
            Application.DeferredInvokeOnWorkerThread(new DeferredHandler(doGetMore), new DeferredHandler(getMoreDone), null);
        }
        /// <summary>
        /// pageLoaded starts at 1 for the page Load fetched, so the first call loads page 2 and
        /// calls stop adding pages once pageLoaded equals pagecount. For example, with pagecount 3,
        /// two calls load pages 2 and 3. Lists is cleared first so that only the new page's lists
        /// are searched.
        /// </summary>
        void doGetMore(object obj)
        {
            if (pageLoaded < pagecount)
            {
                pageLoaded++;
                string url = page(pageLoaded);
                pageref.Lists.Clear();
                pageref.Navigate(url);
                foreach (ContentList cl in pageref.Lists)
                {
                    if (cl.tagid == tagid)
                    {
                        // Items go through DeferredInvoke so the tab's groups change on the UI
                        // thread, not on this worker.
                        Application.DeferredInvoke(new DeferredHandler(getMoreAdd), cl.Items);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Appends to every group titled group, numbering items on from that group's current count,
        /// and creates a new group only when none matches.
        /// </summary>
        public void  AddItemFromList(SvtItem[] li,string group)
        {
            bool added = false;
            foreach(Group g in this)
            {
                if (g.Title == group)
                {
                    foreach (SvtItem i in li)
                    {
                        Item item = i.ToItem();
                        item.Index = g.Count;
                        g.Add(item);
                    }
                    added = true;
                }
            }
            if (!added)
            {
                Group g = new Group(group);
                foreach (SvtItem i in li)
                {
                    Item item = i.ToItem();
                    item.Index = g.Count;
                    g.Add(item);
                }
                this.Add(g);
            }

        }
        void getMoreAdd(object obj)
        {
            this.AddItemFromList(((List<SvtItem>)obj).ToArray(),"");
        }
        void getMoreDone(object obj)
        {

        }
    }
}
