// Stand-in for Media Center's hosting API (Microsoft.MediaCenter.Hosting): the add-in's entry
// points, the host object, and the page sessions whose pages the host program shows.
using System.Collections.Generic;

namespace Microsoft.MediaCenter.Hosting
{
    public interface IAddInModule
    {
        void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo);
        void Uninitialize();
    }

    public interface IAddInEntryPoint
    {
        void Launch(AddInHost host);
    }

    public class AddInHost
    {
        static AddInHost current;
        MediaCenterEnvironment environment = new MediaCenterEnvironment();

        public AddInHost()
        {
            current = this;
        }

        public static AddInHost Current
        {
            get { return current; }
        }

        public MediaCenterEnvironment MediaCenterEnvironment
        {
            get { return environment; }
        }
    }

    public class PageSession
    {
        static PageSession current;

        // The properties of each page gone to, the current page last.
        public List<IDictionary<string, object>> Pages = new List<IDictionary<string, object>>();

        public PageSession()
        {
            current = this;
        }

        public static PageSession Current
        {
            get { return current; }
        }

        public void GoToPage(string source, IDictionary<string, object> properties)
        {
            Pages.Add(properties);
        }
    }

    public class HistoryOrientedPageSession : PageSession
    {
    }
}
