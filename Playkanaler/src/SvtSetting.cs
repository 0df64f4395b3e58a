/*
 * Drives an SVT Play browsing page. Load runs doLoading on a worker thread to download one or more
 * SvtPage objects. loadingDone then runs on the UI thread: it turns each page's first content list
 * into SvtCLTab tabs, adds a "Mer" tab for header links, and copies the page's media fields into
 * properties that raise change notifications. ClickItem opens an item by building and loading a
 * new SvtSetting for its address, then either plays its media directly or shows it as a new page.
 * The url "0" selects the start view of categories plus the front page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.MediaCenter.UI;
using System.Text.RegularExpressions;

namespace Playkanaler
{
    public class SvtSetting : Setting
    {
        public SvtSetting()
        {
            View = new EpView();
            SelectedTabIndex = -1;
            Heading = "SvtPlay";
        }

        bool wm = false;
        bool hasplayer = false;
        string mediaurl = "";
        string mediatitle = "";
        string mediadesc = "";
        /// <summary>
        /// Static, so the title of the last clicked item is shared with the new SvtSetting and with
        /// every other instance.
        /// </summary>
        static string playtitle = "";
        private List<SvtPage> pages = new List<SvtPage>();
        public string url = "0";

        public static string PlayTitle
        {
            get { return playtitle; }
            set { playtitle = value; }
        }

        public string MediaTitle
        {
            get { return mediatitle; }
            set
            {
                mediatitle = value;
                FirePropertyChanged("MediaTitle");
            }
        }

        public string MediaDesc
        {
            get { return mediadesc; }
            set
            {
                mediadesc = value;
                FirePropertyChanged("MediaDesc");
            }
        }

        public string MediaUrl
        {
            get { return mediaurl; }
            set
            {
                mediaurl = value;
                FirePropertyChanged("MediaUrl");
            }
        }


        public bool HasPlayer
        {
            get { return hasplayer; }
            set
            {
                hasplayer = value;
                FirePropertyChanged("HasPlayer");
            }
        }

        public bool HasWM
        {
            get { return wm; }
            set
            {
                wm = value;
                FirePropertyChanged("HasWM");
            }
        }


        public static string CategoryUrl
        {
            get { return "http://svtplay.se/kategorier"; }
        }
        public static string AZUrl
        {
            get { return "http://svtplay.se/alfabetisk"; }
        }

        /// <summary>
        /// Clicks in a PrimaTab go to that tab. For any other item whose address contains
        /// "playprima.se", only PlayTitle is set. Otherwise the new setting is downloaded and built
        /// synchronously on the calling thread, not through Load.
        /// </summary>
        public override void ClickItem(Item item)
        {
            if (SelectedTab.GetType() == typeof(PrimaTab))
            {
                ((PrimaTab)SelectedTab).Click(item);
                return;
            }
            PlayTitle = item.Title;
            if (!item.Attributes["Url"].ToString().Contains("playprima.se"))
            {
                SvtSetting s = new SvtSetting();
                s.url = item.Attributes["Url"].ToString();
                s.doLoading(s.url);
                s.loadingDone(s.url);
                s.Loaded = true;
                s.Heading = item.Title;
                if (s.MediaTitle != null && s.MediaUrl != null && s.MediaUrl != "")
                {
                    string title = s.MediaTitle;
                    // List titles may be cut off with "...". The media title is cut at the same
                    // position so EndsWith can match. For example, "Rapport 19..." has "..." at
                    // index 10, so "Rapport 19.30" becomes "Rapport 19...". A media title shorter
                    // than that position is left whole and does not match.
                    if (PlayTitle.Contains("...") && PlayTitle.IndexOf("...") <= title.Length)
                        title = title.Remove(PlayTitle.IndexOf("...")) + "...";
                    // The media plays directly only when the clicked title ends with the page's
                    // media title; otherwise the new setting is opened as a page.
                    if (PlayTitle.EndsWith(title))
                    {

                        if (s.MediaUrl.StartsWith("url:"))
                        {
                            // '|' is encoded first, then ':', '/' and ',', so "url:a/b|c" becomes
                            // "url%3Aa%2Fb%7Cc". The result goes into the player address, which is
                            // opened through the Media Center environment and stored under
                            // "lasturl" with Settings.WriteReg.
                            string[] from = { ":", "/", "," };
                            string[] to = { "%3A", "%2F", "%2C" };
                            s.MediaUrl = s.MediaUrl.Replace("|", "%7C");
                            for (int i = 0; i < from.Length; i++)
                                s.MediaUrl = s.MediaUrl.Replace(from[i], to[i]);
                            s.MediaUrl = String.Format("http://svt.se/svt/road/Classic/shared/flash/VideoPlayer/svtplayer-2010.2.swf?dynamicStreams={0}&autostart=true", s.MediaUrl);
                            Microsoft.MediaCenter.Hosting.AddInHost.Current.MediaCenterEnvironment.NavigateToPage(default(Microsoft.MediaCenter.PageId), s.MediaUrl);
                            Settings.WriteReg("lasturl", s.MediaUrl);
                        }
                        else Play(s.MediaUrl);
                        return;
                    }
                }
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Setting", s);
                Microsoft.MediaCenter.Hosting.PageSession.Current.GoToPage(@"resx://Playkanaler/Playkanaler.Resources/Default#Default", param);
            }
        }

        public override void Load()
        {
            if (!Loaded)
            {
                // url is passed as the worker argument, so doLoading and loadingDone both receive
                // it as obj.
                Application.DeferredInvokeOnWorkerThread(doLoading, loadingDone, url);
            }
        }



        /// <summary>
        /// Fills pages with one page for a normal address, or two pages (categories, then the front
        /// page) for "0".
        /// </summary>
        private void doLoading(object obj)
        {
            if ((string)obj != "0")
            {
                pages.Clear();
                pages.Add(new SvtPage());
                pages[0].Navigate((string)obj);
            }
            else
            {
                pages.Clear();
                pages.Add(new SvtPage());
                pages[0].Navigate(CategoryUrl);
                // The title is set after Navigate because parse replaces it with the page's own
                // title.
                pages[0].title = "Kategorier";
                pages.Add(new SvtPage());
                pages[1].Navigate("http://svtplay.se");
            }
        }

        private void loadingDone(object obj)
        {
            View epView = new EpView();
            // Pages are handled in order. The first page without content lists ends the method,
            // which skips later pages and the final PrimaTab.
            for (int i = 0; i < pages.Count; i++)
            {
                if (pages[i].Lists.Count == 0)
                    return;
                ContentList Contents = pages[i].Lists[0];
                // The media fields are overwritten for each page, so the last page handled decides
                // them.
                MediaUrl = pages[i].mediapath;
                HasPlayer = pages[i].hasPlayer;
                HasWM = pages[i].wm;
                MediaTitle = pages[i].mediatitle;
                MediaDesc = pages[i].mediadesc;

                if (Contents.TabLinks.Count > 0)
                {
                    // Each tab link becomes a tab numbered by its position in Tabs. Only the
                    // selected one is filled now, with the list's items and page data, and
                    // SelectedTabIndex points at it.
                    foreach (SvtItem svtItem in Contents.TabLinks)
                    {
                        SvtCLTab katTab = new SvtCLTab(Tabs.Count, svtItem, pages[i], Contents.TagId,"",-1);
                        katTab.View = epView;
                        if (svtItem.selected)
                        {
                            katTab.AddItemFromList(Contents.Items.ToArray(), "");
                            katTab.IsLoaded = true;
                            katTab.pagecount = Contents.numpages;
                            katTab.pagelinktemplate = Contents.pagelinktemplate;
                            SelectedTabIndex = Tabs.Count;
                        }
                        Tabs.Add(katTab);
                    }

                }
                else
                {

                    // Without tab links, the page becomes one tab titled by the page, given the
                    // list's page link template and page count, and selected as tab 0.
                    SvtCLTab katTab = new SvtCLTab(Tabs.Count, new SvtItem(pages[i].title), pages[i], Contents.TagId, Contents.pagelinktemplate, Contents.numpages);
                    katTab.View = epView;   
                    SelectedTabIndex = 0;
                    Tabs.Add(katTab);
                }
                if (pages[i].HeaderLinks.Count > 0)
                {
                    Tab MerTab = new Tab("Mer", Tabs.Count);
                    View v = new View("List", "ListItem");
                    v.EndPadding = 500;
                    v.ShowBackground = true;
                    MerTab.View = v;
                    Group merlist = new Group("");
                    foreach (SvtItem svtItem in pages[i].HeaderLinks)
                    {
                        // Header links without a title are left out of the "Mer" list.
                        if (svtItem.Title != "" && svtItem.Title != null)
                        { Item it = svtItem.ToItem(); it.Index = MerTab.Count; merlist.Add(it); }
                    }
                    MerTab.Add(merlist);
                    Tabs.Add(MerTab);

                }


            }
            // The start view ends with the high-definition listing.
            if ((string)obj == "0")
                Tabs.Add(new PrimaTab());
        }
    }

}
