/*
 * Model behind a popup: two text lines, an image and a list of pages with a selected index.
 * LeftIndex and RightIndex give the neighbouring pages, wrapping around at the ends. The
 * constructor fills in placeholder lines and two sample pages.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    public class Popup : ModelItem
    {
        int selectedPageIndex;
        string line2;
        string line3;
        Image image;
        List<PopupPage> pages = new List<PopupPage>();
        public Popup()
        {
            this.Line2= "line2";
            this.Line3 = "line3";

            PopupPage pp = new PopupPage();
            pp.Title = "Test";
            pp.Index = 0;
            this.Pages.Add(pp);

            pp = new PopupPage();
            pp.Title = "Test2";
            pp.Index = 1;
            this.Pages.Add(pp);
        }
        public string Line2
        {
            get { return line2; }
            set { line2 = value; }
        }
        public string Line3
        {
            get { return line3; }
            set { line3 = value; }
        }
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }
        public int SelectedPageIndex
        {
            get { return selectedPageIndex; }
            // Both notifications are needed because SelectedPage is derived from this index and
            // has no setter to raise its own change. The value is not range-checked.
            set 
            {
                selectedPageIndex = value;
                FirePropertyChanged("SelectedPageIndex");
                FirePropertyChanged("SelectedPage");
            }
        }
        /// <summary>
        /// Wraps from the first page to the last, e.g. with two pages, index 0 gives 1.
        /// </summary>
        public int LeftIndex
        {
            get
            {
                if (SelectedPageIndex == 0)
                    return Pages.Count-1;

                return SelectedPageIndex - 1;
            }
        }
        /// <summary>
        /// Wraps from the last page to the first, e.g. with two pages, index 1 gives 0.
        /// </summary>
        public int RightIndex
        {
            get
            {
                if (SelectedPageIndex == Pages.Count-1)
                    return 0;

                return SelectedPageIndex + 1;
            }
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when the selected index is outside Pages.
        /// </summary>
        public PopupPage SelectedPage
        {
            get
            {
                return Pages[selectedPageIndex];
            }
        }
        public List<PopupPage> Pages
        {
            get { return pages; }
            set { pages = value; }
        }
    }
}
