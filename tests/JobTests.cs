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
            Settings.LastTab = 3;
            StartSetting start = Start();
            Assert.Same(start, Page);
            Assert.Equal("Play-kanaler", start.Heading);
            Assert.Equal(new[] { "kanaler" }, TabTitles(start));
            Assert.Equal(new[] { "SVT", "TV3", "TV6", "TV8", "Viasat Sport" }, Titles(start));
            Assert.Equal(0, Settings.LastTab);
            start.Uninitialize();
        }
    }
}
