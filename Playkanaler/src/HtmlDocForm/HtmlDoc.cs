/*
 * Turns an HTML string into a flat list of Tag and Text items, and then into a tree that can be
 * searched by path. parse scans the string character by character and appends to tags. assignLevel
 * rebuilds that list, giving each item a nesting depth and closing tags left open. treeSortTags
 * uses those depths to give each tag its child tags and its text. Navigate then walks those child
 * lists from a given tag. Each step reads what the one before it wrote, so they must run in that
 * order, and all of them share tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HtmlDocForm
{
    public class HtmlDoc
    {
        private string text = "";
        /// <summary>
        /// Flat list of Tag and Text items in document order; parse only appends, so a second call
        /// adds to the earlier results.
        /// </summary>
        private List<Object> tags = new List<Object>();
        /// <summary>
        /// Names of elements without content: fixString removes their lowercase end tags, and parse
        /// marks them as ended start tags in any case.
        /// </summary>
        private string[] nocon = {"img", "br", "hr", "meta", "input", "link" };

        #region HTMLenc/dec
        /// <summary>
        /// Entities replaced before parsing. Quote entities are removed rather than decoded,
        /// because a literal quote would be read by parse as the start of a quoted field.
        /// "&amp;" comes last, so an escaped "&amp;quot;" becomes "&quot;" and is not decoded a
        /// second time.
        /// </summary>
        public static string[,] replace = 
        {
        { "&#034;",""},
        { "&quot;",""},
        { "&#039;","-"},
        { "&amp;","&"}
        };

        public List<Object> Objects
        {
            get
            {
                return tags;
            }
            set
            {
                tags = value;
            }
        }

        /// <summary>
        /// Applies the replace table row by row in order, then deletes end tags for the nocon
        /// names; only lowercase forms match, so "&lt;br&gt;&lt;/br&gt;" becomes "&lt;br&gt;" but
        /// "&lt;/BR&gt;" stays.
        /// </summary>
        public string fixString(string str)
        {
            for (int i = 0; i < replace.GetLength(0); i++)
            {
                str = str.Replace(replace[i,0], replace[i, 1]);    
            }
            foreach (string s in nocon)
            {
                string rep = "</" + s + ">";
                str = str.Replace(rep, "");
            }
            return str;
        }

        /// <summary>
        /// Uses a stack of open start tags: a start tag takes the current depth and raises it, text
        /// and ended start tags take the current depth, and an end tag takes its opener's depth.
        /// For &lt;div&gt;&lt;p&gt;x&lt;/div&gt;, div is 0, p is 1 and x is 2; at &lt;/div&gt; a
        /// made-up &lt;/p&gt; at 1 is emitted, then &lt;/div&gt; at 0. Items of any other type,
        /// such as declarations, are not copied.
        /// </summary>
        public void assignLevel()
        {
            List<Tag> taglist = new List<Tag>();
            List<Object> temp = new List<object>();
            int level = 0;

            for (int i = 0; i < tags.Count; i++)
            {
                
                if (tags[i].GetType() == typeof(Tag)) {
                    Tag t = (Tag)tags[i];
                    if (t.Type == Type.EndTag)
                    {
                        // Pops each open tag whose name differs from the end tag's, compared
                        // case-sensitively, and emits an end tag for it so the element still
                        // closes.
                        while (taglist.Count > 0)
                        {
                            if (t.Name != taglist.Last<Tag>().Name)
                            {
                                Tag tx = new Tag();
                                tx.Name = taglist.Last<Tag>().Name;
                                tx.Level = taglist.Last<Tag>().Level;
                                tx.Type = Type.EndTag;
                                temp.Add(tx);
                                taglist.RemoveAt(taglist.Count - 1);
                                level--;
                            }
                            else
                                break;
                        }
                        // The stack is empty here or has the matching opener on top; an end tag
                        // with nothing left to close is not copied.
                        if (taglist.Count > 0)
                        {
                            temp.Add(t);
                            taglist.RemoveAt(taglist.Count - 1);
                            level--;
                        }
                    }
                    // Set after the decrements above, so an end tag sits at the same depth as its
                    // start tag.
                    t.Level = level;
                    if (t.Type == Type.StartTag)
                    {
                        level++;
                        taglist.Add(t);
                        temp.Add(t);
                    }
                    if (t.Type == Type.EndedStartTag)
                    {
                        t.Level = level;
                        temp.Add(t);
                    }

                }
                else if (tags[i].GetType() == typeof(Text))
                {
                    Text tt = (Text)tags[i];
                    tt.Level = level;
                    temp.Add(tt);
                }
            }

            tags = temp;
        }

        /// <summary>
        /// Largest Level among items whose runtime type is exactly Tag or Text; 0 for an empty
        /// list.
        /// </summary>
        private int highestLevel()
        {
            int high = 0;

            foreach (Object o in tags)
            {
                if (o.GetType() == typeof(Tag))
                {
                    Tag t = (Tag)o;
                    if (t.Level > high)
                        high = t.Level;
                }
                if (o.GetType() == typeof(Text))
                {
                    Text tt = (Text)o;
                    if (tt.Level > high)
                        high = tt.Level;
                }
            }
            return high;
        }


        #endregion
        #region parsing
        /// <summary>
        /// Input goes through fixString first. In comment and script modes, characters are
        /// swallowed until the closing marker. textfield stops a quoted attribute from ending the
        /// tag. skrift means the scan is inside a tag, whose characters go to tag rather than
        /// htmltext.
        /// </summary>
        public void parse(string strg)
        {
            Tag t = new Tag();
            bool skrift = false;
            string js = "";
            bool script = false;
            bool comment = false;
            bool textfield = false;
            string txtdeclar = "";

            string str = fixString(strg);
            string tag = "";
            string htmltext = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (!comment)
                {
                    if (!script)
                    {
                        if (!textfield)
                        {
                            #region startendtag
                            // A '/' right after '<' marks an end tag and is not copied into the
                            // tag text; '<' always sets skrift and continues, so i - 1 is valid
                            // here.
                            if (skrift && str[i] == '/' && str[i - 1] == '<')
                            {
                                t.Type = Type.EndTag;
                            }
                            #endregion 

                            #region textfield
                            else if (str[i] == '"' || str[i] == '\'')
                            {
                                // A quote opens a quoted field only inside a tag; outside one it
                                // is plain text.
                                if (skrift)
                                {
                                    txtdeclar = str[i].ToString();
                                    textfield = true;
                                }
                                if (skrift)
                                {
                                    tag += str[i];
                                }
                                else
                                {
                                    htmltext += str[i];
                                }
                            }
                            #endregion

                            #region skrift
                            else if (str[i] == '<')
                            {
                                // Each '<' starts a new Tag; "<?", and "<!" not followed by '-',
                                // mark a declaration.
                                t = new Tag();

                                if (i + 1 < str.Length && str[i + 1] == '?')
                                {
                                    t.Type = Type.Declaration;
                                }
                                if (i + 2 < str.Length && str[i + 1] == '!' && str[i + 2] != '-')
                                {
                                    t.Type = Type.Declaration;
                                }

                                // Text between tags is kept trimmed, and runs of only whitespace
                                // are dropped; text is added only when a '<' follows it.
                                if (htmltext.Trim() != "")
                                {
                                    tags.Add(new Text(htmltext.Trim()));
                                }
                                htmltext = "";
                                skrift = true;

                                // "<!-" turns on comment mode with skrift off, so this Tag is
                                // never added and everything up to "-->" is skipped.
                                if (i + 2 < str.Length && str[i + 1] == '!' && str[i + 2] == '-')
                                {
                                    t.Type = Type.Comment;
                                    skrift = false;
                                    comment = true;
                                }
                                continue;
                            }
                            #endregion

                            #region tag record
                            else if (skrift && str[i] == '>')
                            {
                                // Without a space, the whole tag text is the name, less a trailing
                                // '/'. With a space, attributes are read from the first space on
                                // and the name is the part before it: "img src='a.png'/" gives
                                // name "img" with src = a.png.
                                t.Name = tag.TrimEnd('/');

                                if (tag.IndexOf(" ") != -1)
                                {
                                    t.Attributes = parseAttributes(tag.Substring(tag.IndexOf(" ")));
                                    t.Name = tag.Remove(tag.IndexOf(" "));
                                }

                                // Until "</script>", the script branch takes every character, so a
                                // '<' inside script code starts no tag.
                                if (t.Name.ToLower() == "script")
                                {
                                    script = true;
                                }

                                // A tag closed by "/>" or named in nocon is marked ended, so
                                // assignLevel opens no nesting level for it.
                                if (str[i - 1] == '/')
                                {
                                    t.Type = Type.EndedStartTag;
                                }
                                if (nocon.Contains(t.Name.ToLower()))
                                    t.Type = Type.EndedStartTag;

                                tags.Add(t);
                                tag = "";
                                skrift = false;
                            }
                            #endregion

                            else
                            {
                                if (skrift)
                                {
                                    tag += str[i];
                                }
                                else
                                {
                                    htmltext += str[i];
                                }
                            }
                        }
                        else
                        {
                            // Only the quote character that opened the field closes it, so
                            // title="it's" keeps the apostrophe as text.
                            if (txtdeclar == str[i].ToString())
                            {
                                textfield = false;
                            }
                            if (skrift)
                            {
                                tag += str[i];
                            }
                            else
                            {
                                htmltext += str[i];
                            }
                        }
                    }
                    #region script
                    else
                    {
                        // Compares the last nine characters with "</script>", ignoring case.
                        if (str.Substring(i - 8, 9).ToLower() == "</script>")
                        {
                            t = new Tag();
                            // Named as written, like any other end tag.
                            t.Name = str.Substring(i - 6, 6);
                            t.Type = Type.EndTag;
                            tags.Add(t);

                            script = false;
                            // The collected script text is thrown away; no Text item is made from
                            // it.
                            js = "";
                        }
                        else
                        {
                            js += str[i];
                        }
                    }
                    #endregion
                }
                else
                {
                    #region comment 
                    if (i >= 2 && str.Substring(i - 2, 3) == "-->")
                    {
                        comment = false;
                    }
                    #endregion 
                }
            }
        }
        #region parseattributes 
        /// <summary>
        /// Names skip spaces and end at '='. A quoted value runs to the matching quote and may hold
        /// spaces or '&gt;'; an unquoted value ends at a space. For " href='a b' id=x" the result
        /// is href = "a b" and id = "x". A repeated name keeps its last value.
        /// </summary>
        public Dictionary<String,String> parseAttributes(string str)
        {
            bool enclosed = false;
            string q = "";
            Dictionary<string, string> dict = new Dictionary<string, string>();
            bool atinp = false;
            string atname = "";
            string atvalue = "";

            for (int i = 0; i < str.Length; i++)
            {
                if (!enclosed && str[i] == '>')
                    break;

                if (!atinp)
                {
                    if (str[i] == '=')
                        atinp = true;
                    else
                    {
                        if(str[i] != ' ')
                            atname += str[i];     
                    }
                }
                else
                {
                    if (!enclosed)
                    {
                        if (str[i] == '"' || str[i] == '\'')
                        {
                            q = str[i].ToString();

                            enclosed = true;
                        }
                        else if (str[i] == ' ' || str[i] == '>')
                        {
                            // The pair is stored and the fields reset for the next name.
                            dict[atname] = atvalue;
                            atname = "";
                            atvalue = "";
                            atinp = false;
                        }
                        else
                        {
                            atvalue += str[i];
                        }
                    }
                    else
                    {
                        if (str[i].ToString() == q)
                        {
                            enclosed = false;
                            dict[atname] = atvalue;
                            atname = "";
                            atvalue = "";
                            atinp = false;
                        }
                        else
                        {
                            atvalue += str[i];
                        }
                    }
                }

            }

            // Stores a last unquoted value that ran to the end of the text; a name with no value
            // is not stored.
            if (atname != "" && atvalue != "")
                dict[atname] = atvalue;

            return dict;
        }
        #endregion 
        #endregion 

        #region parse TREE
        /// <summary>
        /// Runs one pass per depth, from highestLevel down to 1. Each pass scans backwards, so
        /// children are met before the item that comes before them. Tags at that depth that are not
        /// end tags are gathered in document order, and text at that depth goes into tempStr. Both
        /// go to the nearest earlier item with a lower depth, the tags as its Objects and the text
        /// appended to its String. For &lt;ul&gt;&lt;li/&gt;&lt;li/&gt;&lt;/ul&gt;, the depth-1
        /// pass gives ul both li tags. Items at depth 0 are never given to a parent.
        /// </summary>
        public void treeSortTags()
        {
            int level = highestLevel();
            string tempStr = "";
            while (level > 0)
            {
                List<Tag> objects = new List<Tag>();
                for (int i = tags.Count-1; i >= 0; i--)
                {
                    if(((Text)tags[i]).Level == level) {
                        if (tags[i].GetType() == typeof(Text))
                        {
                            tempStr += ((Text)tags[i]).String;
                        }
                        else
                        {
                            // End tags are skipped, so only opening and self-contained tags become
                            // children.
                            if (((Tag)tags[i]).Type == Type.EndTag)
                                continue;
                            objects.Insert(0,(Tag)tags[i]);
                    
                        }
                    }

                    // The nearest earlier item with a lower depth takes what was gathered, and
                    // gathering starts again for the next parent.
                    if (((Text)tags[i]).Level < level)
                    {
                        if (objects.Count > 0)
                        {
                            ((Tag)tags[i]).Objects = objects;
                            objects = new List<Tag>();
                        }

                        ((Text)tags[i]).String += tempStr;
                        tempStr = "";
                    }
                }
                level--;
            }
        }

        

        /// <summary>
        /// Takes a path such as "body/div(class=main)/a", lowercased and split on '/'. Each segment
        /// picks a child, by name ignoring case, from the current tag's Objects. A "(key=value)"
        /// filter also needs an attribute whose key equals the lowercased key exactly and whose
        /// value matches ignoring case. If no child matches, the current tag is kept for the next
        /// segment. The last tag reached is returned.
        /// </summary>
        public Tag Navigate(string str, Tag tagg)
        {
            Tag tg = tagg;
            string[] commands = str.ToLower().Split('/');

            for(int i = 0; i < commands.Length; i++)
                {
                    KeyValuePair<string, string> attrFind = new KeyValuePair<string, string>("", "");
                    if (commands[i].Contains("("))
                    {
                        string str2 = commands[i].Substring(commands[i].IndexOf("(")+1);
                        str2 = str2.Remove(str2.IndexOf(")"));
                        string[] filter = str2.Split('=');
                        attrFind = new KeyValuePair<string,string>(filter[0], filter[1]);
                        commands[i] = commands[i].Remove(commands[i].IndexOf("("));
                    }

                    // Without a filter, the first match ends the scan. With a filter, the break
                    // leaves only the attribute loop, so a later matching child replaces an
                    // earlier one. Reassigning tg does not change the list being scanned.
                    foreach (Tag t in tg.Objects)
                    {
                        if(t.Name.ToLower() == commands[i])
                        {
                            if(attrFind.Key != "")
                            {
                                foreach (KeyValuePair<string,string> kvp in t.Attributes)
                                {
                                    if(kvp.Key == attrFind.Key && kvp.Value.ToLower() == attrFind.Value.ToLower())
                                    {
                                        tg = t;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                tg = t;
                                break;
                            }
                        }
                       
                    }
                }

            return tg;
            
        }

        #endregion

    }
}
