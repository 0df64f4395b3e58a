/*
 * Describes one filter choice in a list: the value to match, shown as its title, with the
 * attribute it applies to and, optionally, a position index. FilterTab creates one for each
 * distinct attribute value, and the settable properties serve the parameterless constructor.
 */
using System;
using Microsoft.MediaCenter.UI;

namespace Playkanaler
{
    public class FilterItem : Item
    {
        string attribute;
        string where;
        string equals;
        public char split = ',';

        public FilterItem()
        {
        }

        public FilterItem(string attribute, string where, string equal)
        {
            Title = equal;
            this.attribute = attribute;
            this.where = where;
            this.equals = equal;
        }

        public FilterItem(string attribute, string where, string equal, int indx)
        {
            Title = equal;
            this.attribute = attribute;
            this.where = where;
            this.equals = equal;
            Index = indx;
        }

        public string Attribute 
        { 
            get { return attribute; }
            set { attribute = value; }
        }
        public string Where
        {
            get { return where; }
            set { where = value; }
        }
        public string Equal
        {
            get { return equals; }
            set { equals = value; }
        }
    }
}
