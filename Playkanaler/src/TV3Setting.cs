/*
 * Base settings, built as usual, then with channel set to TV3.
 */
namespace Playkanaler
{
    public class TV3Setting : ViasatSetting {

        public TV3Setting() : base()
        {
            channel = ViasatChannel.TV3;
        }
    }
}
