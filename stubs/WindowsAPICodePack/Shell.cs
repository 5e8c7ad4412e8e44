/*
 * Stand-in for the Windows API Code Pack's shell types (Microsoft.WindowsAPICodePack.Shell), which
 * no registry here serves. GlassWindow is a plain window: there is no glass, so
 * AeroGlassCompositionEnabled is false and callers take their solid-background branch.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class IconReference
    {
        public IconReference(string moduleName, int resourceId)
        {
            ModuleName = moduleName;
            ResourceId = resourceId;
        }

        public string ModuleName { get; private set; }
        public int ResourceId { get; private set; }
    }

    public class AeroGlassCompositionChangedEventArgs : EventArgs
    {
        public AeroGlassCompositionChangedEventArgs(bool available)
        {
            GlassAvailable = available;
        }

        public bool GlassAvailable { get; private set; }
    }

    public class GlassWindow : Window
    {
#pragma warning disable 67 // no glass here, so composition never changes
        public event EventHandler<AeroGlassCompositionChangedEventArgs> AeroGlassCompositionChanged;
#pragma warning restore 67

        public bool AeroGlassCompositionEnabled
        {
            get { return false; }
        }

        public void SetAeroGlassTransparency()
        {
            Background = Brushes.Transparent;
        }

        public void ResetAeroGlass()
        {
        }
    }
}
