using System;
using System.Runtime.InteropServices;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Tells whether the desktop draws windows with glass (DWM composition, Windows Vista and
    /// later).
    /// </summary>
    public static class GlassDetect
    {
        [DllImport("dwmapi.dll")]
        private static extern int DwmIsCompositionEnabled(out bool bEnabled);

        /// <summary>
        /// False on systems without the desktop window manager (older Windows, Mono elsewhere).
        /// </summary>
        public static bool GlassEnabled()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version.Major < 6)
                return false;

            bool bEnabled = false;
            try
            {
                DwmIsCompositionEnabled(out bEnabled);
            }
            catch (DllNotFoundException)
            {
                bEnabled = false;
            }
            return bEnabled;
        }
    }
}
