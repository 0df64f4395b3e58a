/*
 * A View preset for large channel items: 255 wide, 250 high, focus shown, 450 end padding.
 */
using Microsoft.MediaCenter.UI;

namespace Playkanaler
{
    public class ChannelView : View
    {
        public ChannelView()
        {
            ContentName = "LargeChannelItem";
            Name = "Large";
            ShowFocus = true;
            Height = 250;
            Width = 255;
            EndPadding = 450;
        }
    }
}
