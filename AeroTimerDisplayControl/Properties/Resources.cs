/*
 * The library's resources: the tray icon both programs show (a blank 16x16 placeholder icon).
 */
using System.Drawing;

namespace AeroTimerDisplayControl.Properties
{
    public static class Resources
    {
        private static Icon clock16;

        public static Icon Clock16
        {
            get
            {
                if (clock16 == null)
                    clock16 = new Icon(typeof(Resources).Assembly.GetManifestResourceStream("AeroTimerDisplayControl.Properties.Clock16.ico"), 16, 16);
                return clock16;
            }
        }
    }
}
