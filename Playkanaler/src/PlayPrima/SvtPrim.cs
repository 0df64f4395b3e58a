/*
 * Downloads a JSON channel listing and turns it into categories, each with a thumbnail URL and its
 * clips. Load cuts the first and last characters from the text and hands the rest to
 * Structure.Parse. Parse is a hand-written scanner that fills Members with string values, nested
 * Structure objects and List<object> arrays. Load then walks categoryList and each category's
 * clipList, converting the string ids with int.Parse. The categories list is only ever appended
 * to, so each Load call adds the whole listing again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Linq;
using System.Windows.Forms;
namespace PlayPrima
{
    public class SvtPrima
    {
        List<SPCategory> categories = new List<SPCategory>();
        public List<SPCategory> Categories
        {
            get { return categories; }
            set { categories = value; }
        }
        string str;
        public void Load()
        {
            string url = "http://cms009.dc2.movenetworks.com/cms/publish/vod2/vodchannel/svtinteraktiv/4/listing.json";
            using (WebClient w = new WebClient())
                str = w.DownloadString(url);
            // Parse takes an object's members without the enclosing characters, the same form in
            // which nested objects reach it. That is why the outermost character at each end is
            // cut off before parsing.
            str = str.Substring(1);
            str = str.Remove(str.Length - 1);
            Structure st = new Structure();
            st.Parse(str);
            // Every lookup below assumes its key exists with the expected shape. A missing key
            // throws KeyNotFoundException and a wrong shape throws InvalidCastException; Load
            // catches neither.
            foreach (Structure s in (List<object>)st.Members["categoryList"])
            {
                // Parse stores plain values as strings with quotes removed, so numeric ids are
                // converted back here.
                int id = int.Parse(s.Members["id"].ToString());
                SPCategory c = new SPCategory();
                c.Title= s.Members["name"].ToString();
                c.id = id;
                c.ImageUrl = ((Structure)s.Members["thumbnail"]).Members["thumb_url"].ToString();
                foreach (Structure cl in (List<object>)s.Members["clipList"])
                {
                    int cid = int.Parse(cl.Members["id"].ToString());
                    SPClip clip = new SPClip();
                    clip.Title = cl.Members["name"].ToString();
                    clip.Desc = cl.Members["description"].ToString();
                    clip.id = cid;
                    c.Clip.Add(clip);
                }
                categories.Add(c);
            }
        }
    }
    /// <summary>
    /// A clip from the listing: its name, description and numeric id.
    /// </summary>
    public class SPClip
    {
        public string Title;
        public string Desc;
        public int id;
        public override string ToString()
        {
            return Title;
        }
    }
    /// <summary>
    /// A listing category with its thumbnail URL and its clips, in listing order.
    /// </summary>
    public class SPCategory
    {
        public string Title = "";
        public string ImageUrl;

        public List<SPClip> Clip = new List<SPClip>();
        public int id;
        public override string ToString()
        {
            return Title;
        }
    }

    /// <summary>
    /// A parsed JSON object in which each key maps to a string, a nested Structure or a
    /// List&lt;object&gt; of those.
    /// </summary>
    public class Structure
    {
        public Dictionary<string, object> Members =
            new Dictionary<string, object>();
        /// <summary>
        /// Lists each pair as "key : value, " inside "{ }", keeping the trailing separator; nested
        /// values use their own ToString.
        /// </summary>
        public override string ToString()
        {
            string t = "";
            foreach (KeyValuePair<string, object> kv in Members)
            {
                t = t + kv.Key + " : " + kv.Value.ToString() + ", ";
            }
            return "{ " + t + " }";
        }
        /// <summary>
        /// Scans once, char by char, collecting text in tempstr. A colon makes the text the key, a
        /// comma or the end of input turns it into a value, and brackets open and close an array
        /// stored under the current key. Members.Add throws ArgumentException on a duplicate key.
        /// Example: a:"x",b:[1,2] gives a → "x" and b → a list of "1" and "2".
        /// </summary>
        public void Parse(string str)
        {
            bool skip = false;
            string key="";
            string valueraw="";
            bool isbranch = false;
            bool isarray = false;
            List<object> valuearray = new List<object>();
            int depth = 0;
            string tempstr = "";
            for (int x = 0; x < str.Length; x++)
            {
                char chr = str[x];
                // A quote toggles skip, so commas, colons and brackets inside a string are copied
                // instead of acted on. The quote itself is kept and stripped only when a key or
                // value is stored.
                if (chr == '"')
                {
                    skip = !skip;
                    tempstr = tempstr + chr;
                }
                else if (!skip)
                {
                    // depth counts the open braces. Only at depth 0 do the separators act; deeper
                    // text is collected raw for a recursive Parse.
                    if (depth == 0)
                    {
                        // The opening brace of a nested object is not kept. Its contents are
                        // gathered raw until the matching brace and then parsed recursively as a
                        // branch.
                        if (chr == '{')
                        {
                            depth++;
                            isbranch = true;
                        }
                        else if (chr == '[')
                        {
                            isarray = true;
                        }
                        else if (chr == ']')
                        {
                            // A pending element, object or plain value, is parsed and added,
                            // then the whole list is stored under the key and all state is reset.
                            if (isbranch || tempstr.Trim() != "")
                            {
                                // When the pending text or the key is blank, continue skips the
                                // rest of this branch, so nothing is stored for the array at this
                                // point.
                                if (tempstr.Trim() == "" || key.Trim() == "")
                                {
                                    continue;
                                }
                                valueraw = tempstr;
                                object value;
                                if (isbranch)
                                {
                                    Structure t = new Structure();
                                    t.Parse(valueraw);
                                    value = t;
                                    isbranch = false;
                                }
                                else
                                {
                                    value = valueraw.Trim().Replace("\"", "");
                                }
                                valuearray.Add(value);
                            }
                            tempstr = "";
                            isarray = false;
                            Members.Add(key.Trim().Replace("\"", ""), valuearray);
                            valuearray = new List<object>();
                            tempstr = "";
                            key = "";
                            isbranch = false;
                        }
                        else if (chr == ',')
                        {
                            // A comma with nothing collected, such as one right after a closing
                            // bracket, or with no key yet, is ignored.
                            if (tempstr.Trim() == "" || key.Trim() == "")
                            {
                                continue;
                            }
                            valueraw = tempstr;
                            object value;
                            if (isbranch)
                            {
                                Structure t = new Structure();
                                t.Parse(valueraw);
                                value = t;
                                isbranch = false;
                            }
                            else
                            {
                                value = valueraw.Trim().Replace("\"", "");
                            }
                            // Inside brackets the value becomes an array element; otherwise it is
                            // stored under the key. The key is kept until the next colon replaces
                            // it.
                            if (isarray)
                            {
                                valuearray.Add(value);
                            }
                            else
                            {
                                Members.Add(key.Trim().Replace("\"", ""), value);
                            }
                            tempstr = "";
                        }
                        else if (chr == ':')
                        {
                            // Everything collected since the last separator, quotes included,
                            // becomes the key; the quotes are removed when it is stored.
                            key = tempstr;
                            tempstr = "";
                        }
                        else
                        {
                            tempstr = tempstr + chr;
                        }
                    }
                    else if (chr == '{')
                    {
                        depth++;
                        tempstr = tempstr + chr;
                    }
                    else if (chr == '}')
                    {
                        // A closing brace that brings depth back to 0 is dropped, so the recursive
                        // Parse gets only the object's inner text.
                        depth--;
                        if (depth > 0)
                        {
                            tempstr = tempstr + chr;
                        }
                    }
                    else
                    {
                        tempstr = tempstr + chr;
                    }
                }
                else
                {
                    tempstr = tempstr + chr;
                }
            }
            // Stores the last value, which has no comma after it, for example the final member of
            // an object.
            if (tempstr.Trim() != "")
            {
                valueraw = tempstr;
                object value;
                if (isbranch)
                {
                    Structure t = new Structure();
                    t.Parse(valueraw);
                    value = t;
                    isbranch = false;
                }
                else
                {
                    value = valueraw.Trim().Replace("\"", "");
                }
                if (isarray)
                {
                    valuearray.Add(value);
                }
                else
                {
                    Members.Add(key.Trim().Replace("\"", ""), value);
                }
                tempstr = "";
            }

        }
    }
}
