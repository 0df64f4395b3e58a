/*
 * Downloads one SVT Play page and turns its HTML into lists that the settings page can show.
 * Navigate resolves the address against the previous one, downloads it as UTF-8 and hands it to
 * parse. parse rebuilds the results: the page title, each content column as a ContentList with tab
 * links, page links and items, the header links, and, when the page has a player, the media title,
 * description and stream address. parseContentList turns nested ul/li markup into SvtItem entries,
 * recursing into each li. The results stay in public fields that are read after Navigate returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlDocForm;
using System.Text.RegularExpressions;
using System.Net;

namespace Playkanaler
{
    public class SvtPage
    {
        /// <summary>
        /// Every resolved address is appended before the download, so a failed download is still
        /// recorded.
        /// </summary>
        public List<string> history = new List<string>();
        public string title;
        public string mediatitle;
        public string mediadesc;
        /// <summary>
        /// parse resets mediapath, wm and hasPlayer before filling them. wm is set when the address
        /// comes from the set-wma link or a mediaplayer object.
        /// </summary>
        public string mediapath = "";
        /// <summary>
        /// Static: the last address resolved by any SvtPage. fixUrl uses it as the base for a
        /// query-only or relative link when this page has no previous address.
        /// </summary>
        static string lastResolvedUrl = "";
        /// <summary>
        /// The address that relative links resolve against; once a download succeeds, Navigate
        /// stores it without its query string.
        /// </summary>
        public string lasturl;
        public string url;
        public List<SvtItem> HeaderLinks = new List<SvtItem>();
        public List<ContentList> Lists = new List<ContentList>();
        public string s = "";
        public bool wm = false;
        public bool hasPlayer = false;
        private ContentList col;
        private SvtPage p;

        public SvtPage()
        {
        }

        public string fixUrl(string Url)
        {
            if (!Url.StartsWith("http://") && !Url.StartsWith("https://"))
            {
                if (lasturl == null)
                    lasturl = lastResolvedUrl;
                if (Url.StartsWith("?"))
                {
                    if (lasturl.Contains("?"))
                        Url = lasturl.Remove(lasturl.IndexOf("?")) + Url;
                    else
                        Url = lasturl + Url;
                }

                else if (Url.StartsWith("/"))
                    Url = "http://svtplay.se" + Url;
                else
                    Url = lasturl.Remove(lasturl.LastIndexOf("/") + 1) + Url;
            }
            return Url;
        }

        /// <summary>
        /// lasturl takes the previous address before the new one is resolved, and the new one
        /// before the page is parsed, so the page's relative image addresses resolve against it.
        /// Any failure is swallowed. A failed download leaves earlier results in place, and on a
        /// new page Lists stays empty, which loadingDone treats as the end.
        /// </summary>
        public void Navigate(string Url)
        {
            try
            {
                lasturl = url;
                url = fixUrl(Url);
                lastResolvedUrl = url;
                

                //Streama hela sidan till en variabel
                history.Add(url);
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                client.Headers.Add("User-Agent", "Mozilla/4.0+"); 
                // The query is split off and set on a UriBuilder, which assembles the request
                // address. From here on, url holds only the part before '?'.
                string query = url.Contains("?") ? url.Substring(url.IndexOf('?') + 1) : "";
                if (url.Contains("?"))
                    url = url.Remove(url.IndexOf('?'));
                Uri uri = new Uri(url);
                UriBuilder Urlbuilder = new UriBuilder(uri);
                Urlbuilder.Query = query;
                // A download error throws here and is swallowed below, so parse is not reached.
                string html = client.DownloadString(Urlbuilder.Uri);
                lasturl = url;
                parse(html);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears every earlier result first, so a reused page shows nothing stale. Vertical tabs
        /// and line breaks are removed before HtmlDoc parses the text, and Objects[0] of the
        /// document is used as the root for every path lookup.
        /// </summary>
        public void parse(string str)
        {
            s = "";
            Lists.Clear();
            hasPlayer = false;
            wm = false;
            mediapath = "";
            HeaderLinks.Clear();
            str = str.Replace("\v", "").Replace("\n", "").Replace("\r", "");

            //Starta till att söka igenom sidan
            HtmlDoc doc = new HtmlDoc();
            doc.parse(str);
            doc.assignLevel();
            doc.treeSortTags();

            //Hämta titel
            title = doc.Navigate("html/head/title", ((Tag)doc.Objects[0])).String;
            // Keeps only the part before the first '|': "Nyheter | Start" becomes "Nyheter ",
            // trailing space included.
            if (title.Contains("|"))
                title = title.Remove(title.IndexOf('|'));

            Tag wrapper = doc.Navigate("html/body/div(id=wrapper)", ((Tag)doc.Objects[0]));
            List<Tag> tempcontents = new List<Tag>();
            Tag player = null;
            foreach (var item in wrapper.Objects)
            {
                if (item.Name == "div")
                {
                    // Columns are divs whose class contains "browser", except exactly "browser
                    // clip-browser". The first such div directly inside a column is taken as a
                    // column of its own as well.
                    if (item.Attributes.ContainsKey("class") && item.Attributes["class"].Contains("browser") && item.Attributes["class"] != "browser clip-browser")//Alla typer av kolumn-valet har denna dixxen
                    {
                        tempcontents.Add(item);
                        foreach (var item2 in item.Objects)
                        {
                            if (item2.Name == "div" && item2.Attributes.ContainsKey("class") && item2.Attributes["class"].Contains("browser") && item2.Attributes["class"] != "browser clip-browser")
                            {
                                tempcontents.Add(item2);
                                break;
                            }
                        }
                    }
                    // A div with id "player" marks a media page; if there are several, the last
                    // one wins.
                    if (item.Attributes.ContainsKey("id") && item.Attributes["id"] == "player")
                    {
                        player = item;
                        hasPlayer = true;
                    }
                }
            }
            if (hasPlayer)
            {
                Tag InfoTag = doc.Navigate("div(class=layer)/div(class=info)/ul", player);
                mediatitle = doc.Navigate("li/h2", InfoTag).String;
                mediadesc = doc.Navigate("li(class=episode)/div(id=description-episode)", InfoTag).String;
                mediapath = "";
                player = doc.Navigate("div(class=layer)/div(class=video)/object", player);
                if (player.Attributes.ContainsKey("id"))
                {
                    if (player.Attributes["id"] == "playerSwf")
                    {
                        // The address is the flashvars value after its first '=', cut at the first
                        // '$' and then at the first '&'. For example, "a=b$c&d" gives "b".
                        mediapath = doc.Navigate("param(name=flashvars)", player).Attributes["value"];
                        mediapath = mediapath.Substring(mediapath.IndexOf("=") + 1);
                        if (mediapath.Contains("$"))
                            mediapath = mediapath.Remove(mediapath.IndexOf('$'));
                        if (mediapath.Contains("&"))
                            mediapath = mediapath.Remove(mediapath.IndexOf('&'));
                        Tag tempPlayer = doc.Navigate("object/div", player);
                        // An external-player link under set-wma in alternative-format replaces
                        // that address with its first child's href and sets wm.
                        foreach (var item in tempPlayer.Objects)
                        {
                            if (item.Name == "div" && item.Attributes.ContainsKey("id") && item.Attributes["id"] == "alternative-format")
                            {
                                foreach (var item1 in item.Objects)
                                {
                                    if (item1.Attributes.ContainsKey("class") && item1.Attributes["class"] == "set-wma")
                                    {
                                        foreach (var item2 in item1.Objects)
                                        {
                                            if (item2.Name == "div" && item2.Attributes.ContainsKey("class") && item2.Attributes["class"] == "external-player")
                                            {
                                                mediapath = item2.Objects[0].Attributes["href"];
                                                wm = true;

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (player.Attributes["id"] == "mediaplayer")
                    {
                        // Here the src parameter is used as is, apart from the same '$' and '&'
                        // cuts.
                        mediapath = doc.Navigate("param(name=src)", player).Attributes["value"];
                        wm = true;
                        if (mediapath.Contains("$"))
                            mediapath = mediapath.Remove(mediapath.IndexOf('$'));
                        if (mediapath.Contains("&"))
                            mediapath = mediapath.Remove(mediapath.IndexOf('&'));
                    }
                }
                else
                {
                    // When the video object has no id, the address is read from the URL parameter
                    // of an object under a div of class "video asf", looked up from that object.
                    player = doc.Navigate("div(class=video asf)/object", player);
                    if (player.Attributes.ContainsKey("id") && player.Attributes["id"] == "mediaplayer")
                    {
                        mediapath = doc.Navigate("param(name=URL)", player).Attributes["value"];
                        wm = true;
                        if (mediapath.Contains("$"))
                            mediapath = mediapath.Remove(mediapath.IndexOf('$'));
                        if (mediapath.Contains("&"))
                            mediapath = mediapath.Remove(mediapath.IndexOf('&'));
                    }
                }
            }

            //Gå igenom alla kolumer och gör kategoriserat
            foreach (var content in tempcontents)
            {
                ContentList nyttInnehall = new ContentList(this);
                // A column without an id throws KeyNotFoundException here, which ends parse;
                // Navigate swallows the exception.
                nyttInnehall.tagid = content.Attributes["id"];

                //Hämta flikar
                foreach (var innehallIndelning in content.Objects)
                {
                    if (innehallIndelning.Name == "div" && innehallIndelning.Attributes.ContainsKey("class"))
                    {
                        if (innehallIndelning.Attributes["class"].StartsWith("navigation") || innehallIndelning.Attributes["class"] == "headline")
                        {
                            bool found = false;
                            foreach (var ul in doc.Navigate("ul", innehallIndelning).Objects)
                            {
                                SvtItem it = new SvtItem();
                                if (ul.Attributes.ContainsKey("class") && ul.Attributes["class"] == "selected")
                                    it.selected = true;
                                // The tab's anchor may be the li's first child or up to two levels
                                // below it, always following first children.
                                Tag tabAhref = ul.Objects[0];
                                if (tabAhref.Name != "a")
                                    tabAhref = tabAhref.Objects[0];
                                if (tabAhref.Name != "a")
                                    tabAhref = tabAhref.Objects[0];
                                it.Title = tabAhref.String;
                                if (tabAhref.Attributes.ContainsKey("href"))
                                    it.Url = tabAhref.Attributes["href"];
                                nyttInnehall.tabLinks.Add(it);
                                found = true;
                            }
                            if (found)
                            {
                                // Once its tabs are read, the navigation div is taken out of the
                                // column. The break right after is required, because the foreach
                                // over content.Objects cannot go on after the list changes.
                                content.Objects.Remove(innehallIndelning);
                                break;
                            }
                        }
                    }
                }

                //Hämta all innehåll
                Tag contentlist = doc.Navigate("div(class=content)/div(class=margin)/div/div(class=tab active)", content);

                //hämta toppens nummer.
                
                Tag tempContentForPages = new Tag();
                {
                    // The pagination div is looked for in footer divs directly under the column,
                    // and the last match is kept. With no match, the empty Tag yields no page
                    // links.
                    foreach (var item in content.Objects)
                    {
                        if (item.Name == "div" && item.Attributes.ContainsKey("class") && item.Attributes["class"] == "footer")
                        {
                            foreach (var item2 in item.Objects)
                            {
                                if (item2.Name == "div" && item2.Attributes.ContainsKey("class") && item2.Attributes["class"] == "pagination")
                                {
                                    tempContentForPages = item2;
                                }
                            }
                        }
                    }
                }
                // Page links are parsed into a separate list so they do not mix with the column's
                // items.
                ContentList listForPages = new ContentList(this);
                parseContentList(tempContentForPages, ref listForPages);
                nyttInnehall.pageLinks = listForPages.items;
                nyttInnehall.PageCheck();

                parseContentList(contentlist, ref nyttInnehall);



                //Lägg till indeling i matchande "kolumn"
                if (nyttInnehall.tabLinks.Count > 0 && nyttInnehall.items.Count == 0)
                    HeaderLinks = nyttInnehall.tabLinks;
                else if (contentlist.Attributes["class"] != "tab active" && nyttInnehall.tabLinks.Count == 0)
                    HeaderLinks = nyttInnehall.items;
                else
                {
                    // A column reaches Lists unless one of two cases applies. If it has tabs but
                    // no items, its tabs become HeaderLinks. If it has no tabs and its content div
                    // is not of class "tab active", its items become HeaderLinks. A later such
                    // column replaces an earlier column's header links.
                    Lists.Add(nyttInnehall);
                }
            }
        }

        /// <summary>
        /// Adds one SvtItem to cl for each li of every ul directly under tag, skipping ul elements
        /// of class "view". An li of class "error" ends the rest of its ul, and one whose class
        /// contains "hidden" or "ellipsis" is skipped. Lists nested in an li are parsed by
        /// recursion, and their items are added before the li's own item.
        /// </summary>
        private void parseContentList(Tag tag, ref ContentList cl)
        {
         foreach (var item in tag.Objects)
                {
                    if (item.Name == "ul")
                    {
                        if (!item.Attributes.ContainsKey("class") || item.Attributes["class"] != "view")
                            foreach (var item2 in item.Objects)
                            {
                                SvtItem thisItem = new SvtItem();
                                if (item2.Attributes.ContainsKey("class"))
                                {
                                    if (item2.Attributes["class"] == "error")
                                        break;
                                    if (item2.Attributes["class"].Contains("hidden") || item2.Attributes["class"].Contains("ellipsis"))
                                        continue;
                                }
                                // The li's first child supplies the link, description and text;
                                // when that child is not an anchor and has children, its own first
                                // child is used instead.
                                Tag tempTag = item2.Objects[0];
                                if (tempTag.Name != "a" && tempTag.Objects.Count > 0)
                                {
                                    tempTag = tempTag.Objects[0];
                                }
                                if (tempTag.Attributes.ContainsKey("href"))
                                    thisItem.Url = tempTag.Attributes["href"];
                                if (tempTag.Attributes.ContainsKey("title"))
                                    thisItem.Description = tempTag.Attributes["title"];
                                thisItem.Title += tempTag.String;
                                string tab = "";
                                // When the anchor has children, Title is overwritten after each
                                // child with the span text gathered so far, with whitespace runs
                                // collapsed. Spans "Rapport  " and " 19.30" give "Rapport 19.30".
                                // Image sources are resolved through fixUrl against lasturl.
                                foreach (var item3 in tempTag.Objects)
                                {
                                    if (item3.Name == "img")
                                        thisItem.ImageUrl = fixUrl(item3.Attributes["src"]);
                                    if (item3.Name == "span")
                                        tab += item3.String;

                                    Regex r = new Regex(@"\s+");
                                    tab = r.Replace(tab, " ");
                                    thisItem.Title = tab;
                                }

                                ContentList NestedList = new ContentList(this);
                                parseContentList(item2, ref NestedList);
                                foreach (var item3 in NestedList.items)
                                {
                                    cl.items.Add(item3);
                                }
                                cl.items.Add(thisItem);
                            }
                    }
                }
            
        }
    }
}
