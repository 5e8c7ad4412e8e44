/*
 * Offers the user shortcut choices through checkboxes and acts on them when the window closes: a
 * taskbar pin on a separate thread, and .lnk files in the Start Menu, desktop and Quick Launch
 * folders, each pointing at the running executable. Buttons open the home page or the Help.xps
 * file. Where the taskbar API isn't supported, the taskbar option is swapped for Quick Launch.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace AeroTimerPlus
{
	/// <summary>
	/// WelcomeWindow.xaml 的交互逻辑
	/// </summary>
	public partial class WelcomeWindow : Window
	{
		public WelcomeWindow()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// 创建快捷链接
		/// </summary>
		/// <param name="shortCutPath">快捷链接的保存路径，包括文件名</param>
		private void createShortCut(string shortCutPath)
		{
			// CreateShortcut from the Windows Script Host returns a shortcut object for the given
			// .lnk path, and nothing is written to disk until Save is called.
			IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
			IWshRuntimeLibrary.IWshShortcut shortcut =
				(IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortCutPath);
			shortcut.TargetPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
			shortcut.WorkingDirectory = Environment.CurrentDirectory;
			// A value of 1 selects a normal window.
			shortcut.WindowStyle = 1;
			shortcut.Description = "启动 Aero Timer Plus";
			// The ", 0" suffix selects the first icon embedded in the executable.
			shortcut.IconLocation = System.Reflection.Assembly.GetExecutingAssembly().Location + ", 0";
			shortcut.Save();
		}

		/// <summary>
		/// 把当前程序 “锁定” 在任务栏
		/// </summary>
		private void pinToTaskbar()
		{
			Shell32.Shell shell32 = new Shell32.Shell();
			// Finds the running executable as a shell folder item so that its context-menu verbs
			// can be listed.
			Shell32.Folder f = shell32.NameSpace(AppDomain.CurrentDomain.BaseDirectory);
			Shell32.FolderItem i = f.ParseName(System.IO.Path.GetFileName(this.GetType().Assembly.Location));
			Shell32.FolderItemVerbs v = i.Verbs();
			for(int j = 0;j<v.Count;j++)
			{
				Shell32.FolderItemVerb verb = v.Item(j);
				// Verbs are chosen by the accelerator key in their display name rather than by
				// their full text, and every verb whose name contains &k or &K is invoked, so the
				// result depends on the shell's menu labels.
				if(verb.Name.Contains("&k") || verb.Name.Contains("&K"))
				{
					verb.DoIt();
				}
			}
		}

		private void button_ok_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// IsChecked is a nullable bool, and .Value throws if a checkbox is left in the
			// indeterminate state.
			if (checkBox_taskbarShortcut.IsChecked.Value)
			{
				// Pinning runs on a separate thread, so closing the window doesn't wait for it.
				System.Threading.Thread thread = new System.Threading.Thread(pinToTaskbar);
				thread.Start();
			}
			if (checkBox_startMenuShortcut.IsChecked.Value)
			{
				createShortCut(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\Aero Timer Plus.lnk");
			}
			if (checkBox_desktopShortcut.IsChecked.Value)
			{
				createShortCut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\Aero Timer Plus.lnk");
			}
			if (checkBox_quickLanch.IsChecked.Value)
			{
				// Quick Launch lives under the roaming application data folder, and all shortcuts
				// share one file name, one per location.
				createShortCut(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft\\Internet Explorer\\Quick Launch\\Aero Timer Plus.lnk"));
			}
		}

		private void button_homePage_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start(MainWindow.HomePageURL);
		}

		private void button_getHelp_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// With the taskbar API supported, Help.xps opens in its associated viewer;
				// otherwise Internet Explorer is given the file path. A failure in either start
				// shows an error box.
				if (Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.IsPlatformSupported)
				{
					System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + "Help.xps");
				}
				else
				{
					System.Diagnostics.Process.Start("iexplore.exe", AppDomain.CurrentDomain.BaseDirectory + "Help.xps");
				}
			}
			catch
			{
				MessageBox.Show("打开帮助文档失败...", "出错了...");
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The taskbar option is hidden and also unchecked, so Window_Closing won't attempt a
			// pin on these systems.
			if (!Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.IsPlatformSupported)
			{
				checkBox_taskbarShortcut.Visibility = Visibility.Collapsed;
				checkBox_taskbarShortcut.IsChecked = false;
				checkBox_quickLanch.Visibility = Visibility.Visible;
			}
		}
	}
}
