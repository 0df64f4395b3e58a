// Stand-in for Media Center's environment (Microsoft.MediaCenter): nothing is shown or played
// here. Each request is written as one line on standard output and kept in Requests.
using System;
using System.Collections.Generic;

namespace Microsoft.MediaCenter
{
    public enum DialogButtons { Ok = 1 }

    public enum PageId { ExtensibilityUrl }

    [Flags]
    public enum MediaType { Audio = 1, Video = 2 }

    public class MediaCenterEnvironment
    {
        // "console" is false on an Extender.
        public Dictionary<string, object> Capabilities = new Dictionary<string, object> { { "console", true } };
        public List<string> Requests = new List<string>();
        MediaExperience experience;

        public MediaCenterEnvironment()
        {
            experience = new MediaExperience(this);
        }

        public MediaExperience MediaExperience
        {
            get { return experience; }
        }

        internal void Request(string request)
        {
            Requests.Add(request);
            Console.WriteLine("Media Center: " + request);
        }

        /// <summary>
        /// Only caption and text reach the request line here; buttons, timeout and modal, which
        /// shape and time the dialog in Media Center, are ignored.
        /// </summary>
        public void Dialog(string text, string caption, DialogButtons buttons, int timeout, bool modal)
        {
            Request("Dialog " + caption + ": " + text);
        }

        /// <summary>
        /// addToQueue is ignored here, unlike in Media Center.
        /// </summary>
        public void PlayMedia(MediaType type, object media, bool addToQueue)
        {
            Request("PlayMedia " + type + " " + media);
        }

        public void NavigateToPage(PageId page, object parameters)
        {
            Request("NavigateToPage " + page + " " + parameters);
        }
    }

    public class MediaExperience
    {
        MediaCenterEnvironment environment;
        MediaTransport transport = new MediaTransport();

        internal MediaExperience(MediaCenterEnvironment environment)
        {
            this.environment = environment;
        }

        public MediaTransport Transport
        {
            get { return transport; }
        }

        public void GoToFullScreen()
        {
            environment.Request("GoToFullScreen");
        }
    }

    public class MediaTransport
    {
        public float PlayRate { get; set; }
    }
}
