using System.Collections.Generic;

namespace Playkanaler
{
    /// <summary>
    /// One column of an SvtPage: its id, its items, its tab links and its page links, with the
    /// number of pages and the address template that SvtCLTab.page fills in.
    /// </summary>
    public class ContentList
    {
        public string tagid = "";
        public List<SvtItem> items = new List<SvtItem>();
        public List<SvtItem> tabLinks = new List<SvtItem>();
        public List<SvtItem> pageLinks = new List<SvtItem>();
        public string pagelinktemplate = "";
        public int numpages = 0;
        SvtPage page;

        public ContentList(SvtPage page)
        {
            this.page = page;
        }

        public string TagId
        {
            get { return tagid; }
        }

        public List<SvtItem> Items
        {
            get { return items; }
        }

        public List<SvtItem> TabLinks
        {
            get { return tabLinks; }
        }

        /// <summary>
        /// The highest numbered page link gives the page count, and its Url with the last
        /// occurrence of that number replaced by "PageNumber" gives the template: "?page=3" gives
        /// 3 and "?page=PageNumber". Links titled with no number, such as "Nästa", are passed over.
        /// </summary>
        public void PageCheck()
        {
            numpages = 0;
            foreach (SvtItem link in pageLinks)
            {
                int number;
                if (int.TryParse(link.Title, out number) && number > numpages)
                {
                    numpages = number;
                    string n = number.ToString();
                    int at = link.Url.LastIndexOf(n);
                    pagelinktemplate = link.Url.Remove(at, n.Length).Insert(at, "PageNumber");
                }
            }
        }
    }
}
