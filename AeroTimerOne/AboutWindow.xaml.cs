/*
 * Shows the About dialog with Aero glass when it is available and a plain caption-gradient
 * background otherwise, along with the entry assembly's version. Instance replaces the window once
 * it has been closed.
 */
using System;
using System.Diagnostics; 
using System.Reflection;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Microsoft.WindowsAPICodePack.Shell; 

namespace AeroTimerOne
{
    /// <summary>
    /// AboutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWindow : GlassWindow
    {
        private static AboutWindow instance;
        private bool isWinXP;

        private AboutWindow()
        {
            InitializeComponent();
        }

        public static AboutWindow Instance
        {
            get
            {
                // A closed window cannot be shown again, and IsLoaded turns false after closing,
                // so that case gets a fresh instance.
                if (instance == null || !instance.IsLoaded)
                   instance = new AboutWindow();
                return instance;
            }
        }

        private void GlassWindow_AeroGlassCompositionChanged(object sender, AeroGlassCompositionChangedEventArgs e)
        {
            // Reacts to glass being switched on or off while the window is open.
            if (e.GlassAvailable)
            {
                SetAeroGlassTransparency();
                ResetAeroGlass();
            }
            else
                Background = SystemColors.GradientActiveCaptionBrush;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // A failure in base initialisation is caught and recorded in isWinXP, which makes
            // Loaded use the plain background.
            try
            {
                base.OnSourceInitialized(e);
            }
            catch { isWinXP = true; }
        }

        private void GlassWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isWinXP && base.AeroGlassCompositionEnabled)
                SetAeroGlassTransparency();
            else
                Background = SystemColors.GradientActiveCaptionBrush;

            label_version.Content = "版本：" + Assembly.GetEntryAssembly().GetName().Version.ToString();
        }

        private void button_learnMore_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://timer.example/entries/blog/aero-timer-one");
        }
    }
}
