/*
 * Acts as the Media Center add-in entry point and as the bindable model behind the add-in's
 * Default markup page. Initialize and Uninitialize wrap the add-in's lifetime with the ScreenSaver
 * Disable and Enable calls. Launch and Navigate both open the Default page and hand it this object
 * under the "Setting" key. Each notifying setter calls FirePropertyChanged so the bound markup
 * refreshes. Tab selection records the previous index and the move direction, and Play sends a URL
 * either to an HTML player page or to the built-in player.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter.Hosting;
using System.IO;



namespace Playkanaler
{
    public class Setting : ModelItem, IAddInModule, IAddInEntryPoint
    {
        // Session used to navigate to the primary UI.
        private static HistoryOrientedPageSession s_session;

        // Initialize function of the module resource entry point.
        public void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo)
        {
            // Paired with the Enable call in Uninitialize, so whatever Disable changes is reverted
            // when the add-in is unloaded.
            ScreenSaver.Disable();
        }

        // Uninitialize function of the module resource entry point.
        public void Uninitialize()
        {
            ScreenSaver.Enable();
        }

        // Launch of the application.
        public void Launch(AddInHost host)
        {
            // A fresh session is created on every launch and kept in the static field.
            s_session = new HistoryOrientedPageSession();
            Dictionary<string, object> allprops = new Dictionary<string, object>();
            allprops.Add("Setting", this);
            // The "Setting" key must match the property name the markup expects for this model.
            s_session.GoToPage("resx://Playkanaler/Playkanaler.Resources/Default#Default", allprops);
        }

        View view;
        public View View
        {
            get { return view; }
            set { view = value; FirePropertyChanged("View"); }
        }

        Popup popup;
        public Popup Popup
        {
            get { return popup; }
            set { popup = value; FirePropertyChanged("Popup"); }
        }

        ArrayListDataSet views = new ArrayListDataSet();
        public ArrayListDataSet e { get { return new ArrayListDataSet(); } }
        public Setting() 
        {
            // Starting at -1 means the first assignment of any real index counts as a change. For
            // example, setting 0 gives Last -1 and Dir 1.
            selectedTabIndex = -1;
            Popup = new Popup();
        }

        bool showPopup;
        public bool ShowPopup
        {
            get { return showPopup; }
            set { showPopup = value; FirePropertyChanged("ShowPopup"); }
        }
        public bool Loaded = false;
        public virtual void Load()
        {
        }

        private string qs;
        public string Qs
        {
            set { qs = value; FirePropertyChanged("Qs"); }
            get { return qs; }
        }

        private bool iswidescreen;
        public bool IsWidescreen
        {
            // This setter raises no change notification; Play reads the value at call time to
            // choose the player page.
            set { iswidescreen = value; }
            get { return iswidescreen; }
        }
        bool press;
        public bool Press
        {
            set { press = value; FirePropertyChanged("Press"); }
            get { return press; }
        }
        FocusArea focusarea;
        public FocusArea FocusArea
        {
            get { return focusarea; }
            set { focusarea = value; FirePropertyChanged("FocusArea"); }
        }


        string heading;
        public string Heading
        {
            get { return heading; }
            set { heading = value; FirePropertyChanged("Heading"); }
        }

        public int LastSelectedTabIndex { get { return last; } }

        int selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set 
            { 
                // Assigning the current index is ignored, leaving Last, Dir and the notifications
                // untouched.
                if (selectedTabIndex != value)
                {
                    last = selectedTabIndex;
                    selectedTabIndex = value;
                    FirePropertyChanged("SelectedTabIndex");
                    // SelectedTab has no backing field, so its change has to be announced here.
                    FirePropertyChanged("SelectedTab");
                    // The sign gives the direction of the move. Going from tab 3 to tab 1 gives
                    // -2.
                    Dir = selectedTabIndex - last;
                    Settings.LastTab = SelectedTabIndex;
                }
            }
        }

        Item selectedItem;
        public Item SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; FirePropertyChanged("SelectedItem"); }
        }

        public Tab SelectedTab
        {
            get 
            { 
                // The getter calls Load on every read, so it runs each time a binding fetches
                // SelectedTab.
                Tab t = (Tab)Tabs[selectedTabIndex];
                t.Load();
                return t;
            }
        }

        int last;
        public int Last
        {
            get { return last; }
            set { last = value; }
        }

        int dir;
        public int Dir
        {
            get { return dir; }
            set { dir = value; FirePropertyChanged("Dir"); }
        }

        public virtual void Play(string url)
        {
            // The URL is saved before any checks, so a clip refused on an Extender is still
            // recorded.
            Settings.WriteReg("lasturl", url);
            if (url.StartsWith("rtmp://") || url.StartsWith("rtmpe://") || url.EndsWith(".flv"))
            {
                // If the environment does not report the "console" capability, the user gets a
                // dialog saying the clip cannot play on an Extender, and nothing plays.
                if (!(bool)AddInHost.Current.MediaCenterEnvironment.Capabilities["console"])
                {
                    AddInHost.Current.MediaCenterEnvironment.Dialog("Detta klippet kan inte spelas upp på en Extender.", "Kan inte spela upp", DialogButtons.Ok, 0, true);
                    return;
                } 

                string link = "file://" + Settings.Path + "player43.html?";
                if (IsWidescreen)
                {
                    link = "file://" + Settings.Path + "player169.html?";
                }


                link += url;
                try
                {
                    // Any exception from setting the play rate to zero is ignored, so navigation
                    // to the player page still happens.
                    AddInHost.Current.MediaCenterEnvironment.MediaExperience.Transport.PlayRate = 0f;
                }
                catch (Exception) { }

                AddInHost.Current.MediaCenterEnvironment.NavigateToPage(PageId.ExtensibilityUrl, link);
            }
            else
            {
                // Passing false plays the URL directly instead of adding it to the queue, and the
                // next line switches to full screen.
                AddInHost.Current.MediaCenterEnvironment.PlayMedia(MediaType.Audio | MediaType.Video, url, false);
                AddInHost.Current.MediaCenterEnvironment.MediaExperience.GoToFullScreen();
            }
        }

        /// <summary>
        /// Uses the current page session rather than s_session, but opens the same page with the
        /// same key as Launch.
        /// </summary>
        public static void Navigate(Setting set)
        {
            Dictionary<string, object> allprops;
            allprops = new Dictionary<string, object>();
            allprops.Add("Setting", set);
            PageSession.Current.GoToPage("resx://Playkanaler/Playkanaler.Resources/Default#Default", allprops);
        }

        bool barActive;
        public bool BarActive
        {
            get { return barActive; }
            set { barActive = value; FirePropertyChanged("BarActive"); }
        }

        ArrayListDataSet tabs;
        public ArrayListDataSet Tabs
        {
            get
            {
                // The list is created on first read, so the getter never returns null, even after
                // null has been assigned.
                if (tabs == null) { tabs = new ArrayListDataSet(); }
                return tabs;
            }
            set
            {
                tabs = value;
                FirePropertyChanged("Tabs");
            }
        }

        /// <summary>
        /// Has an empty body, so clicks do nothing unless a subclass overrides it.
        /// </summary>
        public virtual void ClickItem(Item item)
        {
        }
    }
}
