/*
 * Switches the Windows screen saver off and on with SystemParametersInfo, whose uiParam gives the
 * new state: 0 off, 1 on.
 */
using System;
using System.Runtime.InteropServices;

namespace Playkanaler
{
    /// <summary>
    /// Turns the Windows screen saver off and on again.
    /// </summary>
    public class ScreenSaver
    {
        const uint SPI_SETSCREENSAVEACTIVE = 0x0011;

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SystemParametersInfo(uint uiAction, uint uiParam, IntPtr pvParam, uint fWinIni);

        public static void Disable()
        {
            // fWinIni 0 leaves the user profile unwritten and sends no change broadcast.
            SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 0, IntPtr.Zero, 0);
        }

        public static void Enable()
        {
            SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 1, IntPtr.Zero, 0);
        }
    }
}
