/*
 * Base tab: a virtual list of Group objects shown with a View. Load fills it once, putting the
 * items passed to the constructor into a single group, and sets IsLoaded. Derived tabs override
 * Load to fetch content and GetMore to add further pages. IsLoaded and View raise property changes
 * for the bound UI.
 */
using System;
using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    public class Tab : VirtualList
    {
        ArrayListDataSet groups = new ArrayListDataSet();
        Item[] tempItems;
        bool isloaded = false;
        int index = 0;
        string title;
        View view;
        public Tab()
        {

        }
        public Tab(string Title, int indx)
        {
            title = Title;
            index = indx;
        }
        public Tab(string Title)
        {
            title = Title;
        }
        public Tab(string Title, int indx, Item[] itms, View view)
        {
            title = Title;
            index = indx;
            tempItems = itms;
            View = view;
        }
        public virtual void Load()
        {
            if (!IsLoaded)
            {
                // With no items supplied, an empty group is still added, so the tab has exactly
                // one group after this Load.
                if (tempItems == null)
                {
                    tempItems = new Item[0];
                }
                IsLoaded = true;
                Group g = new Group();
                foreach (Item i in tempItems)
                {
                    g.Add(i);
                }
                this.Add(g);
            }
        }
        /// <summary>
        /// Does nothing here; SvtCLTab overrides it to load the next page.
        /// </summary>
        public virtual void GetMore()
        { 

        }
        public virtual void LoadContent()
        {

        }
        public bool IsLoaded
        {
            get { return isloaded; }
            set
            {
                isloaded = value;
                FirePropertyChanged("IsLoaded");
            }
        }
        public View View
        {
            get { return view; }
            set
            {
                view = value;
                FirePropertyChanged("View");
            }
        }
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// Numbers the items in the tab's groups from 0 across groups, e.g. groups of 2 and 3 items
        /// get 0 to 4.
        /// </summary>
        public void setindex()
        {
            int i = 0;
            foreach (Group g in this)
            {
                foreach (Item it in g)
                {
                    it.Index = i;
                    i++;
                }
            }
        }
    }
}
