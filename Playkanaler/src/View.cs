/*
 * Describes how a tab lays out its items: the template names, item width and height, start and end
 * padding, and whether focus and background are shown. Every value defaults to zero, false or null
 * unless set, as EpView and ListView do.
 */
using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    public class View
    {
        string name;
        string contentname;
        int height;
        int width;
        int beginpadding;
        int endpadding;
        bool showfocus;
        bool showbg;
        public View()
        { 

        }
        public View(string name,string contentname)
        {
            Name = name;
            ContentName = contentname;
        }
        public bool ShowBackground
        {
            get { return showbg; }
            set { showbg = value; }
        }
        public bool ShowFocus
        {
            get { return showfocus; }
            set { showfocus = value; }
        }
        /// <summary>
        /// Built fresh from Width and Height on each read, e.g. 255 by 190 for EpView.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }
        }
        public int EndPadding
        {
            get { return endpadding; }
            set { endpadding = value; }
        }
        public int BeginPadding
        {
            get { return beginpadding; }
            set { beginpadding = value; }
        }
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string ContentName
        {
            get { return contentname; }
            set { contentname = value; }
        }
    }
}
