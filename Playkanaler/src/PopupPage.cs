/*
 * One page of a popup: its position index, a title and the PopItem entries shown on it, starting
 * empty.
 */
using System;
using System.Collections.Generic;
namespace Playkanaler
{
    public class PopupPage
    {
        int index;
        string title;
        List<PopItem> items = new List<PopItem>();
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
        public List<PopItem> Items
        {
            get { return items; }
            set { items = value; }
        }
    }
}
