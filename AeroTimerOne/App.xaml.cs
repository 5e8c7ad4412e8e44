/*
 * Applies a memory-limit switch from the command line before the main window opens.
 */
using System.Windows;

namespace AeroTimerOne
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            if (e.Args.Length > 0)
            {
                // Only the first argument is read; the value is persisted with the next settings
                // save.
                if (e.Args[0] == @"/lm:on")
                    AeroTimerOne.Properties.Settings.Default.LimitMemoryUsage = true;
                else if (e.Args[0] == "/lm:off")
                    AeroTimerOne.Properties.Settings.Default.LimitMemoryUsage = false;
            }

            base.OnStartup(e);
        }
    }
}
