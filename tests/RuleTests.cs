/*
 * Checks the rules under the jobs one part at a time: the HTML parser and its path navigation, the
 * Structure parser, page counting, the ways Play sends an address, the SVT click rules, the filter
 * and group tabs, the popup, tab selection and the file helper. Most tests build the class
 * directly from made-up input. Those that need the host and the web pages go through Start and
 * Open, then check Requests, Page and the lasturl registry value.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HtmlDocForm;
using Microsoft.MediaCenter.Hosting;
using PlayPrima;
using Xunit;

namespace Playkanaler.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : Host
    {
        public RuleTests(Web web) : base(web)
        {
        }

        /// <summary>
        /// Levels must be assigned before treeSortTags nests the flat list by them; the next test
        /// stops after assignLevel to see that flat list.
        /// </summary>
        static HtmlDoc Doc(string html)
        {
            HtmlDoc doc = new HtmlDoc();
            doc.parse(html);
            doc.assignLevel();
            doc.treeSortTags();
            return doc;
        }

        [Fact]
        public void HtmlDocReadsQuotedAndBareAttributesAndSelfClosedTags()
        {
            // Bare, double quoted and single quoted values all read; img and br take no children,
            // so all four tags are direct children of div, and p with a closing slash is an ended
            // start tag.
            Tag div = (Tag)Doc("<div id=main class=\"a b\"><img src='x.jpg'><br><p /><span>text</span></div>").Objects[0];
            Assert.Equal("main", div.Attributes["id"]);
            Assert.Equal("a b", div.Attributes["class"]);
            Assert.Equal(new[] { "img", "br", "p", "span" }, div.Objects.Select(t => t.Name));
            Assert.Equal("x.jpg", div.Objects[0].Attributes["src"]);
            Assert.Equal(Type.EndedStartTag, div.Objects[2].Type);
            Assert.Equal("text", div.Objects[3].String);
        }

        [Fact]
        public void HtmlDocClosesOpenTagsAndDropsStrayEndTags()
        {
            HtmlDoc doc = new HtmlDoc();
            doc.parse("<div><p>x</div></span><b>y</b>");
            doc.assignLevel();
            // The unclosed p gets an end tag at level 1 ahead of /div, the stray /span vanishes,
            // and b after it starts again at level 0.
            Assert.Equal(new[] { "0 div", "1 p", "2 x", "1 /p", "0 /div", "0 b", "1 y", "0 /b" },
                doc.Objects.Select(o => o is Tag ? ((Tag)o).Level + (((Tag)o).Type == Type.EndTag ? " /" : " ") + ((Tag)o).Name : ((Text)o).Level + " " + o));
        }

        [Fact]
        public void HtmlDocSkipsScriptsAndComments()
        {
            // The comment leaves nothing behind and the script keeps empty text, so the b tags
            // inside it never become tags.
            Tag html = (Tag)Doc("<html><!-- <b>no</b> --><script>if (a<b) x='</b>';</script><i>ja</i></html>").Objects[0];
            Assert.Equal(new[] { "script", "i" }, html.Objects.Select(t => t.Name));
            Assert.Equal("", html.Objects[0].String);
            Assert.Equal("ja", html.Objects[1].String);
            // A comment first in the document, and a script in capitals.
            html = (Tag)Doc("<!-- sida --><HTML><SCRIPT>x='<b>';</SCRIPT><i>ja</i></HTML>").Objects[0];
            Assert.Equal(new[] { "SCRIPT", "i" }, html.Objects.Select(t => t.Name));
        }

        [Fact]
        public void HtmlDocNavigateFollowsAPath()
        {
            HtmlDoc doc = Doc("<html><body><div class=a>1</div><div class=b>2</div><div class=b>3</div></body></html>");
            Tag html = (Tag)doc.Objects[0];
            // Without a filter the first match, with one the last, and a step that finds nothing
            // stays where it is.
            Assert.Equal("1", doc.Navigate("body/div", html).String);
            // div(class=b) matches the second and third div, and the last gives 3; in the next
            // path table finds nothing under body, so div is looked for there and the first gives
            // 1.
            Assert.Equal("3", doc.Navigate("body/div(class=b)", html).String);
            Assert.Equal("1", doc.Navigate("body/table/div", html).String);
        }

        [Fact]
        public void StructureParsesNestedObjectsArraysAndQuotedSeparators()
        {
            Structure st = new Structure();
            // Commas and colons inside quotes stay in the value, braces give a nested Structure,
            // brackets a List, and bare numbers such as 2 and 7 come back as strings.
            st.Parse("\"a\":\"x, y: z\",\"b\":{\"c\":\"1\",\"d\":{\"e\":2}},\"f\":[{\"g\":\"3\"},{\"g\":\"4\"}],\"h\":\"5\",\"n\":[\"6\",7]");
            Assert.Equal("x, y: z", st.Members["a"]);
            Structure b = (Structure)st.Members["b"];
            Assert.Equal("1", b.Members["c"]);
            Assert.Equal("2", ((Structure)b.Members["d"]).Members["e"]);
            Assert.Equal(new[] { "3", "4" }, ((List<object>)st.Members["f"]).Select(s => ((Structure)s).Members["g"]));
            Assert.Equal("5", st.Members["h"]);
            Assert.Equal(new[] { "6", "7" }, (List<object>)st.Members["n"]);
        }

        [Fact]
        public void PageCheckTakesTheHighestNumberedLink()
        {
            ContentList list = new ContentList(new SvtPage());
            // With no page links the count stays 0 and the template keeps its old value.
            list.PageCheck();
            Assert.Equal(0, list.numpages);
            // Nästa has no number and is skipped; 12 wins over 1 and 3, and the 12 after p= in its
            // address becomes PageNumber.
            list.pageLinks = new List<SvtItem> { new SvtItem("1", "?s=3&p=1"), new SvtItem("12", "?s=3&p=12"), new SvtItem("Nästa", "?s=3&p=2"), new SvtItem("3", "?s=3&p=3") };
            list.PageCheck();
            Assert.Equal(12, list.numpages);
            Assert.Equal("?s=3&p=PageNumber", list.pagelinktemplate);
        }

        [Fact]
        public void PlayGoesThroughThePlayerPageForRtmpAndFlv()
        {
            Start();
            Setting setting = new Setting();
            // An rtmp address and an flv address both go to a player page in the add-in folder,
            // player43 unless IsWidescreen is set, then player169; lasturl keeps the last one.
            setting.Play("rtmp://fl.svt.se/a.mp4");
            setting.IsWidescreen = true;
            setting.Play("http://svt.se/b.flv");
            Assert.Equal(new[] {
                "NavigateToPage ExtensibilityUrl file://" + Settings.Path + "player43.html?rtmp://fl.svt.se/a.mp4",
                "NavigateToPage ExtensibilityUrl file://" + Settings.Path + "player169.html?http://svt.se/b.flv" }, Requests);
            Assert.Equal("http://svt.se/b.flv", Settings.ReadReg("lasturl"));
        }

        [Fact]
        public void PlayIsRefusedOnAnExtender()
        {
            Start();
            AddInHost.Current.MediaCenterEnvironment.Capabilities["console"] = false;
            // Play shows the refusal dialog yet still stores the address in lasturl.
            new Setting().Play("rtmp://fl.svt.se/a.mp4");
            Assert.Equal(new[] { "Dialog Kan inte spela upp: Detta klippet kan inte spelas upp på en Extender." }, Requests);
            Assert.Equal("rtmp://fl.svt.se/a.mp4", Settings.ReadReg("lasturl"));
        }

        [Fact]
        public void PlayPlaysOtherAddressesInFullScreen()
        {
            Start();
            new Setting().Play("http://wm.svt.se/a.wmv");
            // Any other address is played by Media Center itself, and then the view goes full
            // screen.
            Assert.Equal(new[] { "PlayMedia Audio, Video http://wm.svt.se/a.wmv", "GoToFullScreen" }, Requests);
        }

        static Item Link(string title, string url)
        {
            Item item = new Item(title, 0);
            item.Attributes["Url"] = url;
            return item;
        }

        [Fact]
        public void SvtClickSendsUrlStreamsToTheFlashPlayer()
        {
            Setting svt = Open(Start(), 0);
            svt.ClickItem(Link("Rapport 19.30", "/v/rapport-1930"));
            // A page with several streams sends the SVT Flash player straight to NavigateToPage,
            // each stream and its bitrate URL-encoded in dynamicStreams, instead of going through
            // the local player page.
            string player = "http://svt.se/svt/road/Classic/shared/flash/VideoPlayer/svtplayer-2010.2.swf?dynamicStreams=url%3Artmp%3A%2F%2Ffl11.c90909.cdn.qbrick.com%2F90909%2Frapport_1930_hi.mp4%2Cbitrate%3A2400%7Curl%3Artmp%3A%2F%2Ffl11.c90909.cdn.qbrick.com%2F90909%2Frapport_1930_lo.mp4%2Cbitrate%3A850&autostart=true";
            Assert.Equal(new[] { "NavigateToPage ExtensibilityUrl " + player }, Requests);
            Assert.Equal(player, Settings.ReadReg("lasturl"));
        }

        [Fact]
        public void SvtClickMatchesATitleCutWithDots()
        {
            Setting svt = Open(Start(), 0);
            // A title cut with three dots matches a media title that starts with the part before
            // them, so the clip plays.
            svt.ClickItem(Link("Vetenskapens v...", "/v/vetenskapens-varld"));
            Assert.Equal(new[] { "NavigateToPage ExtensibilityUrl file://" + Settings.Path + "player43.html?rtmp://fl11.c90909.cdn.qbrick.com/90909/vetenskapens_varld.mp4" }, Requests);
            // A title that merely starts with the media title does not match, so the page opens
            // under that heading.
            svt.ClickItem(Link("Vetenskapens värld igen", "/v/vetenskapens-varld"));
            Assert.Equal("Vetenskapens värld igen", Page.Heading);
            // Dots past the end of the media title: no match, so the page opens.
            svt.ClickItem(Link("Senaste: Vetenskapens värld...", "/v/vetenskapens-varld"));
            Assert.Equal("Senaste: Vetenskapens värld...", Page.Heading);
            // Only the first of the three clicks sent a request.
            Assert.Single(Requests);
        }

        [Fact]
        public void SvtClickOnPlayprimaDoesNothing()
        {
            Setting svt = Open(Start(), 0);
            int pages = PageSession.Current.Pages.Count;
            // Item 4 is Sommarkväll i HD on the Populärt tab; clicking it neither opens a page nor
            // sends a request.
            svt.ClickItem(Items(svt)[4]);
            Assert.Equal(pages, PageSession.Current.Pages.Count);
            Assert.Empty(Requests);
        }

        [Fact]
        public void SvtPageReadsEachPlayerAfresh()
        {
            SvtPage page = new SvtPage();
            page.Navigate("http://svtplay.se/v/mastarnas-mastare");
            Assert.True(page.wm);
            page.Navigate("/v/vetenskapens-varld");
            Assert.Equal("rtmp://fl11.c90909.cdn.qbrick.com/90909/vetenskapens_varld.mp4", page.mediapath);
            // The Windows Media flag set by the first page is cleared by the second, and a bare
            // path is taken as an address.
            Assert.False(page.wm);
        }

        [Fact]
        public void SvtPageThatCannotBeHadGivesNoTabs()
        {
            Setting svt = Open(Start(), 0);
            svt.ClickItem(Link("Finns inte", "/finns-inte"));
            Assert.Equal("Finns inte", Page.Heading);
            // The link's title still becomes the heading, with no tabs under it.
            Assert.Empty(Page.Tabs);
        }

        static List<Item> Films(params string[] values)
        {
            // Each film is titled by its position and carries one genre value.
            return values.Select((v, n) => { Item i = new Item("film " + n, 0); i.Attributes["genre"] = v; return i; }).ToList();
        }

        [Fact]
        public void FilterTabListsEachValueOnceInOrder()
        {
            List<Item> films = Films("Drama,Komedi", "Komedi|Skräck", "", "Drama", "Action|Drama,Skräck");
            // Each value shows once, sorted, with Okänt for the empty value first; Index counts
            // from 0, Equal holds the value to filter on, and true reverses the order.
            FilterTab tab = new FilterTab("Genre", films, "genre", false);
            Assert.Equal(new[] { "Okänt", "Action|Drama", "Drama", "Komedi", "Skräck" }, Titles(tab));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Items(tab).Select(i => i.Index));
            Assert.Equal("Action|Drama", ((FilterItem)Items(tab)[1]).Equal);
            Assert.Equal(new[] { "Skräck", "Komedi", "Drama", "Action|Drama", "Okänt" }, Titles(new FilterTab("Genre", films, "genre", true)));
        }

        [Fact]
        public void GroupTabGroupsByValueHighestFirstNumberedAcrossGroups()
        {
            // Groups come highest value first with Okänt last, items keep their input order inside
            // a group, and Index counts on from 1 across groups; true reverses the group order.
            GroupTab tab = new GroupTab("Genre", Films("b", "a", "", "b").ToArray(), "genre", false);
            tab.Load();
            Assert.Equal(new[] { "b", "a", "Okänt" }, tab.Cast<Group>().Select(g => g.Title));
            Assert.Equal(new[] { "film 0", "film 3", "film 1", "film 2" }, Titles(tab));
            Assert.Equal(new[] { 1, 2, 3, 4 }, Items(tab).Select(i => i.Index));
            GroupTab reversed = new GroupTab("Genre", Films("b", "a", "", "b").ToArray(), "genre", true);
            reversed.Load();
            Assert.Equal(new[] { "Okänt", "a", "b" }, reversed.Cast<Group>().Select(g => g.Title));
        }

        [Fact]
        public void PopupWrapsAroundAndRunsItsCommands()
        {
            Popup popup = new Popup();
            popup.Pages.Add(new PopupPage());
            // With three pages, left 2 and right 1 mean the first page is selected and left wraps
            // round to the last.
            Assert.Equal(2, popup.LeftIndex);
            Assert.Equal(1, popup.RightIndex);
            popup.SelectedPageIndex = 2;
            Assert.Equal(1, popup.LeftIndex);
            // Right of the last page, 2, wraps to 0.
            Assert.Equal(0, popup.RightIndex);
            bool ran = false;
            new PopCommand { Function = () => ran = true }.Invoke();
            Assert.True(ran);
        }

        [Fact]
        public void SelectedTabIndexKeepsTheDirectionAndTheLastTab()
        {
            Setting setting = new Setting();
            setting.SelectedTabIndex = 0;
            // Dir is the step from the previous index: the first selection gives 1, 0 to 2 gives
            // 2, and 2 to 0 gives -2.
            Assert.Equal(1, setting.Dir);
            setting.SelectedTabIndex = 2;
            Assert.Equal(2, setting.Dir);
            // Last keeps the index that was left, and LastTab stores the new index.
            Assert.Equal(0, setting.Last);
            Assert.Equal(2, Settings.LastTab);
            Settings.LastTab = 7;
            // Selecting the tab already selected changes nothing: Dir, Last and the stored 7 all
            // stay.
            setting.SelectedTabIndex = 2;
            Assert.Equal(2, setting.Dir);
            Assert.Equal(0, setting.Last);
            Assert.Equal(7, Settings.LastTab);
            setting.SelectedTabIndex = 0;
            Assert.Equal(-2, setting.Dir);
        }

        [Fact]
        public void FileXhelpKeepsOneBlockAColumnAndListsFoldersFirst()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, "b"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "");
            fileXhelp files = new fileXhelp();
            // The folders need not exist; the third block, again for column 0, leaves two blocks
            // with x3 second.
            files.AddBlock(new DirectoryInfo("/x1"), 0);
            files.AddBlock(new DirectoryInfo("/x2"), 1);
            files.AddBlock(new DirectoryInfo("/x3"), 0);
            Assert.Equal(2, files.Blocks.Count);
            Assert.Equal("x3", ((DirectoryInfo)files.Blocks[1]).Name);
            // The folder b is listed before the file a.txt, and a missing folder gives an empty
            // list rather than an exception.
            Assert.Equal(new[] { "b", "a.txt" }, files.GetAll(new DirectoryInfo(dir)).Cast<FileSystemInfo>().Select(f => f.Name));
            Assert.Empty(files.GetAll(new DirectoryInfo(Path.Combine(dir, "saknas"))));
            Directory.Delete(dir, true);
        }
    }
}
