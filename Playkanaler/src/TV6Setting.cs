/*
 * Base settings, built as usual, then with channel set to TV6.
 */
namespace Playkanaler
{
    public class TV6Setting : ViasatSetting {

        public TV6Setting() : base()
        {
            channel = ViasatChannel.TV6;
        }
    }
}
