/*
 * Base settings, built as usual, then with channel set to TV8.
 */
namespace Playkanaler
{
    public class TV8Setting : ViasatSetting {

        public TV8Setting() : base()
        {
            channel = ViasatChannel.TV8;
        }
    }
}
