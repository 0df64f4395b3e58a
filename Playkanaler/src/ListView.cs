/*
 * Preset view for list rows: background shown, end padding 500, width and height left at zero.
 */
using System.Collections.Generic;
namespace Playkanaler
{
    public class ListView : View
    {
        public ListView()
        {
            ContentName = "ListItem";
            Name = "List";
            EndPadding = 500;
            ShowBackground = true;
        }
    }
}
