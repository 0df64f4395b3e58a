/*
 * Loads a tab that splits a set of items into one titled Group for each distinct value of a chosen
 * attribute, with items that have an empty value placed under "Okänt". Load does the work once, on
 * the calling thread, and numbers each item's Index in one run across all groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.MediaCenter.UI;

namespace Playkanaler
{
    public class GroupTab : Tab
    {
        public GroupTab(string title, Item[] filmer, string groupby, bool reverse)
        {
            Title = title;
            this.filmer = filmer.ToList();
            this.groupby = groupby;
            this.reverse = reverse;
        }
        string groupby = "";
        List<Item> filmer;
        bool reverse = false;

        public override void Load()
        {
            if (!IsLoaded)
            {
                var genres = filmer.OrderBy(film => film.Attributes[groupby]).GroupBy(film => film.Attributes[groupby].ToString()).Select(g => new { genre = g.Key, Movies = g });
                if (reverse)
                    genres = genres.Reverse();
                int i = 1;
                // genres is already sorted ascending and is reversed again here. Groups therefore
                // appear in descending order by default and in ascending order when reverse is
                // set; for values "A" and "B", the default shows "B" first.
                foreach (var group in genres.Reverse())
                {
                    Group movies;
                    if (group.genre != "")
                        movies = new Group(group.genre);
                    else movies = new Group("Okänt");
                    foreach (Item item in group.Movies)
                    {
                        // Numbering starts at 1 and continues across groups: two items in the
                        // first group and one in the second get 1, 2 and 3. This changes the Item
                        // objects passed in.
                        item.Index = i;
                        movies.Add(item);
                        i++;
                    }
                    Add(movies);
                }
                IsLoaded = true;
            }
        }

        
        }
    }
