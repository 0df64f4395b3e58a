/*
 * Models a TV4 Play page and the items listed on it, downloading one page at a time for parsing.
 * TV4Item is a plain record of title, description, link, image, date, selection flag and a
 * metadata dictionary. TV4Page keeps three item lists plus the current URL and the previous one,
 * and Navigate drives the flow. Navigate resolves the requested link against the previous page
 * with fixUrl, splits off and reattaches the query, downloads the text as UTF-8 and passes it to
 * parse. Any exception ends Navigate silently, with Items and TabLinks already cleared.
 */
using System;
using System.Net;
using System.Collections.Generic; 
using System.Windows.Forms;
using System.Text;

namespace tv4
{
    public class TV4Item
    {
        public string title;
        public string description;
        public string url;
        public string imageUrl;
        public string date;
        public bool selected;
        public Dictionary<string,object> meta; 
        public string Title
        {
            get
            {
                string a = title;

                return a;
            }
            set
            {
                this.title = value;
            }
        }

        public string Description
        {
            get
            {
                string a = this.description;

                return a;
            }
            set
            {
                this.description = value;
            }
        }

        public string Url
        {
            get
            {
                string a = this.url;

                return a;
            }
            set
            {
                this.url = value;
            }
        }

        public string ImageUrl
        {
            get
            {
                string a = this.imageUrl;

                return a;
            }
            set
            {
                this.imageUrl = value;
            }
        }

        public override string ToString()
        {
            string a = this.Title;

            return a;
        }
        public TV4Item(string Title, string Url)
        {
            this.title = Title;
            this.url = Url;

        }
        public TV4Item(string Title)
        {
            this.title = Title;
        }

        public TV4Item()
        {



        }

    }
    public partial class TV4Page
    {
        public List<TV4Item> Items;
        public List<TV4Item> TabLinks;
        public List<TV4Item> Series;
        public int pageLoaded;
        public string pagelinktemplate;
        public int numpages;
        public string header;
        /// <summary>
        /// Holds the last fully resolved URL, which fixUrl uses as the base for query-only links
        /// while lasturl is still null.
        /// </summary>
        public string urlnull;
        public string lasturl;
        public string url;

        public TV4Page()
        {
            this.Items = new List<TV4Item>();
            this.TabLinks = new List<TV4Item>();
            this.Series = new List<TV4Item>();
            this.header = "";
            this.pageLoaded = 1;
            this.pagelinktemplate = "";
            this.numpages = -1;
            this.urlnull = "";
        }
        /// <summary>
        /// Replaces every "PageNumber" in the template with the index, so a template ending in
        /// "p=PageNumber" with index 3 gives "p=3"; an empty template gives an empty string.
        /// </summary>
        public string page(int index)
        {
            string a = this.pagelinktemplate.Replace("PageNumber", index.ToString());

            return a;
        }

        public string fixUrl(string Url)
        {
            if (Url.StartsWith("http://"))
            {
                // Nothing to fix
            }
            else if (Url.StartsWith("?"))
            {
                // On the first Navigate lasturl is null, so the last resolved URL serves as the
                // base instead.
                if (this.lasturl == null)
                {
                    this.lasturl = this.urlnull;
                }
                if (this.lasturl.Contains("?"))
                {
                    Url = this.lasturl.Remove(this.lasturl.IndexOf("?")) + Url;
                }
                else
                {
                    Url = this.lasturl + Url;
                }
            }
            else if (Url.StartsWith("/"))
            {
                // A root-relative path gets the fixed host over plain http.
                Url = "http://tv4play.se" + Url;
            }
            else
            {
                Url = this.lasturl.Remove(this.lasturl.LastIndexOf("/") + 1) + Url;
            }
            string a = Url;

            return a;
        }

        public void Navigate(string Url)
        {
            WebClient wc = null;
            UriBuilder uribuilder;
            string text;
            Uri uri = null;
            string start = null;
            uri = null;
            uribuilder = null;
            text = null;
            try
            {
                // The current URL becomes the base before resolving, so relative links resolve
                // against the page being left.
                this.lasturl = this.url;
                this.url = this.fixUrl(Url);
                this.urlnull = this.url;
                wc = new WebClient();
                wc.Encoding = Encoding.UTF8;
                this.Items.Clear();
                this.TabLinks.Clear();
                start = this.url.Contains("?") ? this.url.Substring(this.url.IndexOf('?') + 1) : "";
                if (this.url.Contains("?"))
                {
                    this.url = this.url.Remove(this.url.IndexOf('?'));
                }
                uri = new Uri(this.url);
                uribuilder = new UriBuilder(uri);
                uribuilder.Query = start;
                text = wc.DownloadString(uribuilder.Uri);
                this.parse(text);
            }
            catch (Exception)
            {
            }
        }
    }
}
