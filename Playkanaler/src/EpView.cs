/*
 * Preset view for large episode tiles: 255 wide by 190 high, focus shown, end padding 450.
 */
namespace Playkanaler
{
    public class EpView:View
    {

        public EpView()
        {
            ContentName = "LargeEpisodeItem";
            Name = "Large";
            ShowFocus = true;
            Height = 190;
            Width = 255;
            EndPadding = 450;
        }
    }
}
