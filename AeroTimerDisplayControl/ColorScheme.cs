/*
 * A timer display's colours, and the list of schemes the programs pick from by index.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace AeroTimerDisplayControl
{
    /// <summary>
    /// A background and a foreground colour. Both are fixed at construction, because the setters
    /// are private.
    /// </summary>
    public class ColorScheme
    {
        public ColorScheme(Color background, Color foreground)
        {
            Background = background;
            Foreground = foreground;
        }

        public Color Background { get; private set; }
        public Color Foreground { get; private set; }

        /// <summary>
        /// Positions in this list are stored as ColorSchemeIndex in the saved settings, and the
        /// hosts choose their defaults by index. Reordering or removing entries therefore changes
        /// the colours that are restored. There are 12 entries, at indexes 0 to 11.
        /// </summary>
        public static readonly List<ColorScheme> SchemesList = new List<ColorScheme>
        {
            new ColorScheme(Color.FromRgb(0x2B, 0x57, 0x9A), Colors.White),
            new ColorScheme(Color.FromRgb(0x00, 0x8A, 0x00), Colors.White),
            new ColorScheme(Color.FromRgb(0xE5, 0x14, 0x00), Colors.White),
            new ColorScheme(Color.FromRgb(0xF0, 0xA3, 0x0A), Colors.Black),
            new ColorScheme(Color.FromRgb(0x6A, 0x00, 0xFF), Colors.White),
            new ColorScheme(Color.FromRgb(0x1B, 0xA1, 0xE2), Colors.White),
            new ColorScheme(Color.FromRgb(0xD8, 0x00, 0x73), Colors.White),
            new ColorScheme(Color.FromRgb(0x82, 0x5A, 0x2C), Colors.White),
            new ColorScheme(Color.FromRgb(0x00, 0xAB, 0xA9), Colors.White),
            new ColorScheme(Color.FromRgb(0xA2, 0xC1, 0x39), Colors.Black),
            new ColorScheme(Color.FromRgb(0xFA, 0x68, 0x00), Colors.White),
            new ColorScheme(Color.FromRgb(0x33, 0x33, 0x33), Colors.White)
        };
    }
}
