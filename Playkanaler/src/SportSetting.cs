/*
 * Base settings, built as usual, then with channel set to Sport.
 */
namespace Playkanaler
{
    public class SportSetting : ViasatSetting {

        public SportSetting() : base()
        {
            channel = ViasatChannel.Sport;
        }
    }
}
