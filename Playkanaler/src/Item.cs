/*
 * Represents one listed entry whose Title, ImageUrl, Path and Year are kept in an Attributes
 * dictionary, while Description, Index and MetaDataLoaded are plain fields. Every constructor runs
 * fill, which seeds those four keys with empty strings. Update merges another item's non-empty
 * attribute values into this one but keeps this item's Index, Path and Added date. Image is built
 * on demand from ImageUrl.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;

namespace Playkanaler
{
    public class Item : ModelItem
    {
        string title = "";
        string path = "";
        Dictionary<string, object> attributes = new Dictionary<string, object>();
        string imageUrl = "";
        string description = "";
        int index;
        Image image;
        private bool metadataloaded;
        /// <summary>
        /// Only keys already present here are taken from item, and values whose ToString is empty
        /// are skipped, so an empty field never blanks a filled one. If this item had no Added
        /// entry, the default DateTime is stored afterwards. The returned Item is given this same
        /// dictionary instance, so later changes show in both.
        /// </summary>
        public Item Update(Item item)
        {
            int ind = this.Index;
            string path = this.Path;
            DateTime added = default(DateTime);
            if (this.Attributes.ContainsKey("Added"))
            {
                added = (DateTime)this.Attributes["Added"];
            }
            foreach (KeyValuePair<string, object> at in item.Attributes)
            {
                if (this.Attributes.ContainsKey(at.Key))
                {
                    if (item.Attributes[at.Key].ToString() != "")
                    {
                        this.Attributes[at.Key] = item.Attributes[at.Key];
                    }
                }
            }
            // The loop can overwrite Added and Path, so the values saved before it are put back
            // here.
            this.Attributes["Added"] = added;
            this.Index = ind;
            this.Path = path;
            return new Item { Attributes = Attributes};
        }

        public string Year
        {
            get
            {
                return (string)Attributes["Year"];
            }
            set
            {
                Attributes["Year"] = value;
            }
        }
        /// <summary>
        /// The getter reads the dictionary, not the title field. If Attributes has been replaced by
        /// a dictionary without "Title", it throws KeyNotFoundException, and the same holds for
        /// ImageUrl, Path and Year.
        /// </summary>
        public string Title
        {
            get
            {
                return (string)attributes["Title"];
            }
            set
            {
                title = value;
                attributes["Title"] = value;
            }
        }
        public string ImageUrl
        {
            get
            {
                return (string)attributes["ImageUrl"];
            }
            set
            {
                try
                {
                    attributes["ImageUrl"] = value;
                }
                catch
                {

                }
            }
        }
        public override string ToString()
        {
            return Title;
        }
        /// <summary>
        /// A non-empty ImageUrl yields a new Image on every read; otherwise the image field is
        /// returned.
        /// </summary>
        public virtual Image Image
        {
            get
            {
                if (ImageUrl != "")
                {
                    return new Image(ImageUrl);
                }
                return image;
            }
        }
        public Dictionary<string, object> Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }
        public string Path
        {
            get
            {
                return (string)attributes["Path"];
            }
            set
            {
                attributes["Path"] = value;
            }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
        /// <summary>
        /// Add throws on an existing key, so this must run only on a dictionary that lacks Title
        /// and ImageUrl, as it does in the constructors.
        /// </summary>
        void fill()
        {
            attributes.Add("Title", "");
            attributes.Add("ImageUrl", "");
            attributes["Path"] = "";
            Attributes["Year"] = "";


        }
        public Item()
        {
            fill();
        }
        public Item(string Title, int indx)
        {
            fill();
            this.Title = Title;
            index = indx;
        }
        public Item(string Title, int indx, string bild)
        {
            fill();
            this.Title = Title;
            this.index = indx;
            ImageUrl = bild;
        }
        public bool MetaDataLoaded
        {
            get { return metadataloaded; }
            set { metadataloaded = value; }
        }
        public virtual void LoadMetaData()
        {
        }
    }
}
