/*
 * A scraped entry with a title, description, link and image URL, which ToItem converts into an
 * Item for display. ToItem copies Title, Description and ImageUrl and puts the link under the
 * "Url" attribute.
 */
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;
namespace Playkanaler
{
    public class SvtItem
    {
        public string title;
        public string description;
        public string url;
        /// <summary>
        /// Starts empty, so after ToItem, Item.Image falls back to its own image when no URL was
        /// set.
        /// </summary>
        public string imageUrl= "";
        public bool selected;
        public Dictionary<string, object> meta;
        public string Title
        {
            get { return title; }
            set { title = value; }

        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public string Url
        {
            get { return url; }
            set { url = value; }
        }
        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; }
        }
        /// <summary>
        /// Builds a new Image from imageUrl on each read.
        /// </summary>
        public Image Image
        {
            get
            {
                return new Image(imageUrl);
            }
        }
        public SvtItem()
        {
        }
        public SvtItem(string Title)
        {
            title = Title;
        }
        public SvtItem(string Title, string Url)
        {
            title = Title;
            url = Url;
        }
        public Item ToItem()
        {
            Item i = new Item();
            i.Title = Title;
            i.Description = Description;
            i.ImageUrl = ImageUrl;
            i.Attributes["Url"] = Url;
            return i;
        }
    }
}
