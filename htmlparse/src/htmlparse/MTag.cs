/*
 * Exposes a native parsed tag to managed code through a raw pointer. The name and text are copied
 * into new managed strings on every read, while the child wrappers are built on first access and
 * then cached.
 */
using System.Collections.Generic;
using std;

namespace htmlparse
{
    public unsafe class MTag
    {
        // struct Tag*
        private Tag* m_Impl;

        // lazy loading -- use only when these getters are accessed
        private List<MTag> children;
        private Dictionary<string, string> attributes;

        /// <summary>
        /// Keeps the pointer as given, so the native tag must stay alive as long as this wrapper is
        /// used.
        /// </summary>
        public MTag(Tag* t)
        {
            m_Impl = t;
        }

        public string Name
        {
            get
            {
                sbyte* namestr = m_Impl->name.c_str();
                // Copies the null-terminated bytes, so later native changes are not seen in this
                // string.
                string name = new string(namestr);
                return name;
            }
        }

        public string Text
        {
            get
            {
                sbyte* textstr = m_Impl->text.c_str();
                string text = new string(textstr);
                return text;
            }
        }

        public List<MTag> Children 
        {
            get
            {
                // Built once; children added natively after the first read won't appear in the
                // cached list.
                if (children == null)
                {
                    children = new List<MTag>();
                    for (uint i = 0; i < m_Impl->childs.size(); ++i)
                    {
                        // at(i) yields a pointer to the stored Tag*, dereferenced to wrap each
                        // child.
                        MTag m = new MTag(*m_Impl->childs.at(i));
                        children.Add(m);
                    }
                }
                return children;
            }
        }
    }
}
