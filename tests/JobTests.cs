/*
 * Walks the add-in from the start page down through each channel, checking headings, tab titles,
 * item titles and what gets sent to Media Center and Internet Explorer. Most tests open pages one
 * click after another and read the current Page and the Requests made along the way. The Viasat
 * Sport test instead runs the host program with typed commands and a scratch folder, and checks
 * its printed output and the title file it leaves.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Playkanaler.Tests
{
    /// <summary>
    /// One test a job of shared/PROJECT.md, through the add-in as the host program joins it.
    /// </summary>
    public class JobTests : Host
    {
        public JobTests(Web web) : base(web)
        {
        }

        [Fact]
        public void StartListsTheChannelsAndStoresTheTab()
        {
            // Set to 3 beforehand, so the check below shows that starting stores 0, the index of
            // the only tab.
            Settings.LastTab = 3;
            StartSetting start = Start();
            Assert.Same(start, Page);
            Assert.Equal("Play-kanaler", start.Heading);
            Assert.Equal(new[] { "kanaler" }, TabTitles(start));
            Assert.Equal(new[] { "SVT", "TV3", "TV6", "TV8", "Viasat Sport" }, Titles(start));
            Assert.Equal(0, Settings.LastTab);
            start.Uninitialize();
        }

        [Fact]
        public void ClickingAChannelOpensItsSetting()
        {
            StartSetting start = Start();
            start.ClickItem(Items(start)[0]);
            Assert.IsType<SvtSetting>(Page);
            // Index 3 is TV8 in the channel list checked above; the start page still takes clicks
            // after a channel page has opened.
            start.ClickItem(Items(start)[3]);
            Assert.Equal(ViasatChannel.TV8, ((ViasatSetting)Page).channel);
        }

        [Fact]
        public void ViasatRootListsTheCategories()
        {
            Setting tv3 = Open(Start(), 1);
            Assert.Equal(new[] { "TV3" }, TabTitles(tv3));
            Assert.Equal(new[] { "Efterlyst", "Mat & Dryck", "Solsidan" }, Titles(tv3));
        }

        [Fact]
        public void ViasatCategoryGetsAProductTabForEachChild()
        {
            Setting tv3 = Open(Start(), 1);
            Setting efterlyst = Open(tv3, 0);
            // A category with children gets one tab for each child, the first one selected; one
            // without children, like Solsidan below, gets a single tab named alla.
            Assert.Equal(new[] { "Säsong 1", "Säsong 2" }, TabTitles(efterlyst));
            Assert.Equal(new[] { "Efterlyst 1:1", "Efterlyst 1:2", "Efterlyst 1:3" }, Titles(efterlyst));
            efterlyst.SelectedTabIndex = 1;
            Assert.Equal(new[] { "Efterlyst 2:1", "Efterlyst 2:2" }, Titles(efterlyst));
            Assert.Equal(10202, Items(efterlyst)[1].Attributes["id"]);

            Setting solsidan = Open(tv3, 2);
            Assert.Equal(new[] { "alla" }, TabTitles(solsidan));
            Assert.Equal(new[] { "Solsidan avsnitt 1", "Solsidan avsnitt 2" }, Titles(solsidan));
        }

        [Fact]
        public void ViasatSportPlaysThroughTheHostProgram()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // click 4 opens Viasat Sport, the fifth channel, and the last click picks the second
            // item, giving id 1002; the later run ends on click 0 and gives 1001.
            string output = Run("click 4\nclick 0\nclick 1\n", dir);
            // The screen saver is off before anything else is printed, and it is back on in the
            // last line.
            Assert.StartsWith("user32: screen saver turned off", output);
            Assert.Contains("0: Allsvenskan: AIK - Djurgården", output);
            Assert.Contains("iexplore: http://flvplayer.viastream.viasat.tv/flvplayer/play/swf/player100324.swf?affiliate=2se&country=se&id=1002&playerVersion=embed\n", output);
            Assert.Contains("Media Center: Dialog IP: ", output);
            Assert.EndsWith("user32: screen saver turned on\n", output);
            // The title file holds the player address followed by Internet Explorer's window title
            // suffix.
            Assert.Equal("http://flvplayer.viastream.viasat.tv/flvplayer/play/swf/player100324.swf?affiliate=2se&country=se&id=1002&playerVersion=embed - Windows Internet Explorer", File.ReadAllText(Path.Combine(dir, @"c:\playstr.txt")));
            // Where the title file cannot be written, the player starts all the same.
            File.Delete(Path.Combine(dir, @"c:\playstr.txt"));
            // A folder under the file's name makes writing the file fail.
            Directory.CreateDirectory(Path.Combine(dir, @"c:\playstr.txt"));
            Assert.Contains("iexplore: http://flvplayer.viastream.viasat.tv/flvplayer/play/swf/player100324.swf?affiliate=2se&country=se&id=1001&playerVersion=embed\n", Run("click 4\nclick 0\nclick 0\n", dir));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SvtStartViewHasTheTabsOfBothPagesMerAndHogupplost()
        {
            Setting svt = Open(Start(), 0);
            // The SVT start page shows the tabs of two SVT pages plus Mer and Högupplöst, with
            // Populärt selected at first.
            Assert.Equal(new[] { "Kategorier", "Populärt", "Senaste", "Mer", "Högupplöst" }, TabTitles(svt));
            Assert.Equal("Populärt", svt.SelectedTab.Title);
            Assert.Equal(new[] { "Rapport 19.30", "Vetenskapens värld", "Mästarnas mästare", "Rapport", "Sommarkväll i HD" }, Titles(svt));
            Assert.Equal("/v/vetenskapens-varld", Items(svt)[1].Attributes["Url"]);
            // The web fixture's log shows that the categories page was fetched.
            Assert.Contains("\"GET http://svtplay.se/kategorier HTTP", web.Log.ToString());
            svt.SelectedTabIndex = 3;
            Assert.Equal(new[] { "Kategorier", "A-Ö" }, Titles(svt));
            Assert.IsType<PrimaTab>(svt.Tabs[4]);
        }

        [Fact]
        public void SvtTabLoadsWhenSelectedAndGetsMorePages()
        {
            Setting svt = Open(Start(), 0);
            // Selecting tab 2 is enough to load it; nothing else is called first.
            svt.SelectedTabIndex = 2;
            Assert.Equal(new[] { "Rapport 19.30", "Agenda" }, Titles(svt));
            svt.SelectedTabIndex = 1;
            // The first GetMore appends the next page's items, Agenda and Sportnytt, after the
            // first five; the second adds none, so the count stays at 7.
            svt.SelectedTab.GetMore();
            Assert.Equal(new[] { "Agenda", "Sportnytt" }, Titles(svt).Skip(5));
            svt.SelectedTab.GetMore();
            Assert.Equal(7, Titles(svt).Length);
        }

        [Fact]
        public void SvtClickPlaysAMatchingEpisodeAndOpensAnyOtherPage()
        {
            Setting svt = Open(Start(), 0);
            // Item 2, Mästarnas mästare, has a Windows Media file, so it plays in full screen and
            // no page opens.
            svt.ClickItem(Items(svt)[2]);
            Assert.Equal(new[] { "PlayMedia Audio, Video http://wm0.c90909.cdn.qbrick.com/90909/mastarnas_mastare.wmv", "GoToFullScreen" }, Requests);
            Assert.Same(svt, Page);

            svt.ClickItem(Items(svt)[3]);
            Setting rapport = Page;
            Assert.Equal("Rapport", rapport.Heading);
            Assert.Equal(new[] { "Rapport 19.30", "Rapport 18.00" }, Titles(rapport));
            // Rapport has no matching media, so it opens as a page and no request is added to the
            // two before.
            Assert.Equal(2, Requests.Count);
        }

        [Fact]
        public void HogupplostListsCategoriesAndOpensAClipInInternetExplorer()
        {
            Setting svt = Open(Start(), 0);
            svt.SelectedTabIndex = 4;
            Assert.Equal(new[] { "Natur", "Kultur" }, Titles(svt));
            svt.ClickItem(Items(svt)[0]);
            Setting natur = Page;
            Assert.IsType<PrimaCat>(natur);
            Assert.Equal("Natur", natur.Heading);
            Assert.Equal(new[] { "Fjällen", "Skärgården" }, Titles(natur));
            Assert.Equal("Sommar i skärgården", Items(natur)[1].Description);
            // The window is 1214 by 712, and the second clip of Natur navigates with id 12.
            Assert.Equal("Internet Explorer: http://playprima.se/?id=12 (1214x712)", Output(() => natur.ClickItem(Items(natur)[1])).Trim());
        }
    }
}
