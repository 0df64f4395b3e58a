/*
 * Builds a one-group list tab of the distinct values of one attribute across a set of items, each
 * shown as a FilterItem numbered from zero. The constructor collects the values at once, splitting
 * an attribute on ',' or else on '|'. Load repeats a similar collection on a worker thread and
 * posts each new FilterItem back through Application.DeferredInvoke to additem, which adds it to
 * loadedGroup. An empty value is listed as "Okänt".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.MediaCenter.UI;
using System.Threading;

namespace Playkanaler
{
    public class FilterTab : Tab
    {
        public FilterTab(string title, List<Item> filmer, string attribute, bool reverse)
        {
            Title = title;
            View = new View("List", "ListItem");
            this.filmer = filmer;
            this.attribute = attribute;
            this.reverse = reverse;
            List<object> values = new List<object>();
            foreach (var film in filmer)
            {
                // Each item uses only one separator: a value containing ',' is split on commas
                // alone, so "a|b,c" yields "a|b" and "c".
                if (film.Attributes[attribute].ToString().Contains(","))
                {
                    foreach (var item in film.Attributes[attribute].ToString().Split(','))
                    {
                        values.Add(item);
                    }
                }
                else if (film.Attributes[attribute].ToString().Contains("|"))
                {
                    foreach (var item in film.Attributes[attribute].ToString().Split('|'))
                    {
                        values.Add(item);
                    }
                }
                else
                {
                    values.Add(film.Attributes[attribute].ToString());
                }
            }
            // Sorting before grouping gives the distinct values in ascending order. For example,
            // "Drama", "Action", "Drama" become the groups "Action" and "Drama".
            var clips = values.OrderBy(filters => filters).GroupBy(filters => filters).Select(g => new { genre = g.Key, Movies = g });

            Group filterGroup = new Group("");
            int count = 0;
            // With reverse set, the values run in descending order instead; count still starts at
            // 0 at the first value shown.
            if (reverse)
                clips = clips.Reverse();
            foreach (var group in clips)
            {
                // A split such as "a,,b" yields an empty piece, which is listed as "Okänt".
                if (group.genre.ToString() != "")
                    filterGroup.Add(new FilterItem(attribute, attribute, group.genre.ToString(), count));
                else filterGroup.Add(new FilterItem(attribute, attribute, "Okänt", count));
                count++;
            }
            Add(filterGroup);
        }
        string attribute = "";
        List<Item> filmer;
        bool reverse = false;
        Group loadedGroup = new Group("");

        public override void Load()
        {
            if (!IsLoaded)
            {
                // doloading runs on a worker thread and done runs afterwards on the UI thread.
                // IsLoaded is set at once, so a second Load before the work finishes does not
                // start it again.
                Application.DeferredInvokeOnWorkerThread(new DeferredHandler(doloading), new DeferredHandler(done), null);
                    IsLoaded = true;
            }
        }

        private void doloading(object obj)
        {
            // Lowest priority keeps the collection from competing with the UI thread.
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            List<object> temp = new List<object>();
            foreach (var film in filmer)
            {
                if (film.Attributes[attribute].ToString().Contains(","))
                {
                    foreach (var item in film.Attributes[attribute].ToString().Split(','))
                    {
                        temp.Add(item);
                    }
                }
                else if (film.Attributes[attribute].ToString().Contains("|"))
                {
                    foreach (var item in film.Attributes[attribute].ToString().Split('|'))
                    {
                        temp.Add(item);
                    }
                }
                // This check is separate from the ',' and '|' checks, so a value holding both ','
                // and ';' is added once for each split. A value with none of the three separators
                // adds nothing.
                if (film.Attributes[attribute].ToString().Contains(";"))
                {
                    foreach (var item in film.Attributes[attribute].ToString().Split(';'))
                    {
                        temp.Add(item);
                    }
                }
            }
            var clips = temp.OrderBy(film => film).GroupBy(film => film).Select(g => new { genre = g.Key });

            int count = 0;
            if (reverse)
                clips = clips.Reverse();
            foreach (var group in clips)
            {
                // Each item is posted to the UI thread, which is the only place loadedGroup is
                // changed.
                if (group.genre.ToString() != "")
                    Application.DeferredInvoke(new DeferredHandler(additem), new FilterItem(attribute, attribute, group.genre.ToString(), count));
                else 
                    Application.DeferredInvoke(new DeferredHandler(additem), new FilterItem(attribute, attribute, "Okänt", count));
                count++;
            }
            
          

        }

        private void additem(object obj)
        {
            // Items posted after the tab is disposed are dropped instead of added.
            if (!IsDisposed)
                loadedGroup.Add((Item)obj);
            
        }

        private void done(object obj)
        {
            
        }
        
    }
}
