/*
 * Swaps the WPF main window for a Windows Forms notification-area icon and back, through one
 * lazily created shared instance. Show hides the main window and its taskbar button and makes the
 * icon visible. Any mouse click on the icon calls Hide, which restores the window and removes the
 * icon.
 */
using System;
using AeroTimerDisplayControl.Properties;
using System.Windows.Forms;
using System.Windows;

namespace AeroTimerPlus
{
	class AeroTimerTrayIcon
	{
		private NotifyIcon AppNotifyIcon;

		private static AeroTimerTrayIcon instance;
		public static AeroTimerTrayIcon Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AeroTimerTrayIcon();
				}
				return AeroTimerTrayIcon.instance;
			}
		}

		private AeroTimerTrayIcon()
		{
			AppNotifyIcon = new NotifyIcon();
			AppNotifyIcon.Icon = Resources.Clock16;
			AppNotifyIcon.Text = "Aero Timer Plus";
			AppNotifyIcon.MouseClick += new MouseEventHandler(AppNotifyIcon_Click);
		}

		void AppNotifyIcon_Click(object sender, EventArgs e)
		{
			Hide();
		}

		public void Dispose()
		{
			AppNotifyIcon.Dispose();
		}

		public void Show()
		{
			System.Windows.Application.Current.MainWindow.ShowInTaskbar = false;
			
			System.Windows.Application.Current.MainWindow.Hide();
			AppNotifyIcon.Visible = true;
		}

		public void Hide()
		{
			System.Windows.Application.Current.MainWindow.Show();
			// Resets WindowState so that a window minimized before it was hidden comes back at
			// normal size.
			System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
			System.Windows.Application.Current.MainWindow.ShowInTaskbar = true;
			AppNotifyIcon.Visible = false;
		}
	}
}
