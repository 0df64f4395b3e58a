// Stand-in for Internet Explorer's automation class: no browser opens here. Each Navigate writes
// one line on standard output with the address and the window's size.
using System;

namespace SHDocVw
{
    public class InternetExplorer
    {
        public int ToolBar { get; set; }
        public bool StatusBar { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Visible { get; set; }

        public void Navigate(string url)
        {
            Console.WriteLine("Internet Explorer: " + url + " (" + Width + "x" + Height + ")");
        }
    }
}
