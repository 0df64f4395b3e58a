// Stand-in for Media Center as the add-in's host: starts StartSetting as Media Center does, shows
// the current page's Setting as text and hands it the commands typed on standard input, one a
// line: tab N, click N, more, back, quit.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using Playkanaler;

static class Host
{
    static void Main()
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        StartSetting start = new StartSetting();
        start.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
        start.Launch(new AddInHost());
        HashSet<Setting> shown = new HashSet<Setting>();
        string line = "";
        while (line != null && line.Trim() != "quit")
        {
            List<IDictionary<string, object>> pages = PageSession.Current.Pages;
            Setting page = (Setting)pages[pages.Count - 1]["Setting"];
            List<Item> items = new List<Item>();
            // The page's markup loads its Setting the first time the page shows.
            Try(delegate
            {
                if (shown.Add(page))
                    page.Load();
                items = Show(page);
            });
            line = Console.ReadLine();
            string[] words = (line ?? "quit").Trim().Split(' ');
            int n = -1;
            if (words.Length == 2 && !int.TryParse(words[1], out n))
                n = -1;
            Try(delegate
            {
                if (words[0] == "tab" && n >= 0 && n < page.Tabs.Count)
                    page.SelectedTabIndex = n;
                else if (words[0] == "click" && n >= 0 && n < items.Count)
                    page.ClickItem(items[n]);
                else if (words[0] == "more" && items.Count > 0)
                    page.SelectedTab.GetMore();
                else if (words[0] == "back" && pages.Count > 1)
                    pages.RemoveAt(pages.Count - 1);
                else if (words[0] != "quit")
                    Console.WriteLine("not on this page: " + line);
            });
        }
        start.Uninitialize();
    }

    // An error in the add-in is shown, as Media Center shows it, and the host goes on.
    static void Try(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    // Writes the heading, the tabs (the selected one marked) and the selected tab's groups, and
    // returns the items in the order of their numbers.
    static List<Item> Show(Setting page)
    {
        List<Item> items = new List<Item>();
        Console.WriteLine();
        Console.WriteLine("== " + page.Heading);
        for (int t = 0; t < page.Tabs.Count; t++)
            Console.WriteLine((t == page.SelectedTabIndex ? " *" : "  ") + "tab " + t + ": " + ((Tab)page.Tabs[t]).Title);
        if (page.SelectedTabIndex < 0 || page.SelectedTabIndex >= page.Tabs.Count)
            return items;
        foreach (Group g in page.SelectedTab)
        {
            if (g.Title != "")
                Console.WriteLine("  -- " + g.Title);
            foreach (Item i in g)
            {
                Console.WriteLine("    " + items.Count + ": " + i.Title);
                items.Add(i);
            }
        }
        return items;
    }
}
