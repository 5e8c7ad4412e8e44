/*
 * Reads an optional first command-line argument before normal startup: "/lm:on" or "/lm:off" sets
 * the LimitMemoryUsage user setting, and any other value or any later argument is ignored.
 */
using System.Windows;
using System.Windows.Controls;

namespace AeroTimerPlus
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		protected override void OnStartup(StartupEventArgs e)
		{
			if (e.Args.Length > 0)
			{
				if (e.Args[0] == "/lm:on")
				{
					AeroTimerPlus.Properties.Settings.Default.LimitMemoryUsage = true;
				}
				else if (e.Args[0] == "/lm:off")
				{
					AeroTimerPlus.Properties.Settings.Default.LimitMemoryUsage = false;
				}
			}
			base.OnStartup(e);
		}
	}
}
