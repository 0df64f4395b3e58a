/*
 * Defines the node types of a parsed HTML tree. Text holds a string with its nesting level and
 * node kind. Tag adds an element name, an attribute dictionary and a list of child tags in
 * Objects. ToString on a Tag renders the element as one indented line.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace HtmlDocForm
{
    public class Text
    {
        /// <summary>
        /// Depth in the tree; Tag.ToString indents two spaces per level.
        /// </summary>
        protected int level = 0;
        private string text = "";
        private Type type = Type.TextContent;

        public Text()
        {}
        public Text(string txt)
        {
            this.text = txt;
        }
        public string String
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public int Level
        {
            get { return this.level; }
            set { this.level = value; }
        }

        public Type Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public override string ToString()
        {
            return this.text;
        }
    }

    public class Tag : Text
    {
        private Dictionary<string, string> attributes = new Dictionary<string,string>();
        private string name = "";
        public List<Tag> Objects = new List<Tag>();
        /// <summary>
        /// Hides the base field and Type property: code holding a Tag as a Text reads Text.Type
        /// instead, while Tag.ToString uses this one.
        /// </summary>
        Type type;

        public Tag() { }

        /// <summary>
        /// Looks only at direct children and compares names exactly, so "A" does not match "a".
        /// </summary>
        public bool ContainTag(string s)
        {
            foreach (Tag tag in Objects)
            {
                if (tag.Name == s)
                    return true;
            }
            return false;
        }

        public Tag(string Namn)
        {
            this.name = Namn;
        }

        public Dictionary<string, string> Attributes
        {
            get { return this.attributes; }
            set { this.attributes = value; }
        }
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public Type Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// For example, a tag "a" at level 1 with href="x" and a kind other than the two checked
        /// gives "1:   &lt;a href="x"&gt;". As an end tag it gives "1:   &lt;/a&gt;", with no
        /// attributes.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            for (int i = 0; i < level; i++)
            {
                str += "  ";
            }
            str += "<";
            if(type == Type.EndTag)
                str += "/";
            str += this.name;
            if (type != Type.EndTag)
            {
                for (int i = 0; i < this.attributes.Count; i++)
                {
                    str += " " + this.attributes.ElementAt(i).Key + "=\"" + this.attributes.ElementAt(i).Value + "\"";
                }
            }
            if (this.type == Type.EndedStartTag)
                str += "/";
            str += ">";
            return level + ": " + str;
        }
    }
}
