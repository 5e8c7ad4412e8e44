/*
 * Owns the tray icon and its context menu as a lazily created singleton, and routes menu choices
 * to the main window, the stored settings and the updater. Menu check states start from stored
 * settings, except auto start, which follows whether the startup-folder shortcut exists. The
 * constructor sets Topmost on the application's main window, so Instance must not be touched
 * before that window exists. Manual and automatic update checks share one flag that decides what
 * the callbacks report.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using YUpdater;
using Microsoft.Win32; 

namespace AeroTimerOne
{
    public class AeroTimerOneTrayIcon
    {
        #region Admin
        /// <summary>
        /// Handed together to every Updater as its update-info sources.
        /// </summary>
        public static string[] updateXMLURL = { 
            "http://timer.example/files/documents/AeroTimerPlusUpdate.xml",
            "http://mirror.timer.example/files/AeroTimerPlusUpdate.xml"
        };

        private NotifyIcon notifyIcon;
        private ContextMenu contextMenu;
        private MenuItem exit;
        private MenuItem openMainWindow;
        private MenuItem autoStart;
        private MenuItem about;
        private MenuItem isOnTop;
        private MenuItem startAsMini;
        private MenuItem checkUpdate;
        private MenuItem onlineHelp;
        #endregion

        /// <summary>
        /// Not synchronised; in the shown code it is only reached from UI-thread handlers.
        /// </summary>
        private static AeroTimerOneTrayIcon instance;  
        public static AeroTimerOneTrayIcon Instance {  
            get {  
                if (instance == null) 
                    instance = new AeroTimerOneTrayIcon();
                return instance;   
            }   
        }

        private Updater updater;
        /// <summary>
        /// Set by each doCheckUpdate call and read by the completion and error callbacks; true for
        /// a menu-driven check, false for the weekly automatic one.
        /// </summary>
        private bool notifyWhenNoUpdate;

        public void ShowMenu()
        {
            // ContextMenu.Show needs a created control to position against, so a zero-size visible
            // control is made just for that. The chosen item's command is posted to that control,
            // so its disposal is queued behind it rather than done at once.
            Control c = new Control();
            c.Size = new Size(0, 0);
            c.Visible = true;
            c.CreateControl();
            notifyIcon.ContextMenu.Show(c, Cursor.Position);
            c.BeginInvoke(new MethodInvoker(c.Dispose));
            c = null;
        }

        private AeroTimerOneTrayIcon()
        {
            exit = new MenuItem();
            exit.Text = "退出";
            exit.Click += new EventHandler(exit_Click);
            openMainWindow = new MenuItem();
            openMainWindow.Text = "显示主界面";
            openMainWindow.Click += new EventHandler(openMainWindow_Click);
            about = new MenuItem();
            about.Text = "关于 Aero Timer One";
            about.Click += new EventHandler(about_Click);
            checkUpdate = new MenuItem();
            checkUpdate.Text = "检查更新...";
            checkUpdate.Click += new EventHandler(checkUpdate_Click);
            onlineHelp = new MenuItem();
            onlineHelp.Text = "在线帮助";
            onlineHelp.Click += new EventHandler(onlineHelp_Click);

            isOnTop = new MenuItem();
            isOnTop.Text = "总在顶层";
            isOnTop.Checked = Properties.Settings.Default.TopMost;
            // Applies the stored preference at construction time, which requires MainWindow to be
            // set already.
            System.Windows.Application.Current.MainWindow.Topmost = Properties.Settings.Default.TopMost;
            isOnTop.Click += new EventHandler(isOnTop_Click);

            autoStart = new MenuItem();
            autoStart.Text = "开机自动启动";
            // autoStartShortcut is a field initializer, so it exists before this body runs; an
            // existing shortcut is also retargeted to this executable if it points elsewhere.
            if (File.Exists(autoStartShortcut.ShortcutPath))
            {
                autoStart.Checked = true;
                autoStartShortcut.CheckAndFix();
            }
            else
                autoStart.Checked = false;
            autoStart.Click += new EventHandler(autoStart_Click);

            startAsMini = new MenuItem();
            startAsMini.Text = "启动后最小化";
            startAsMini.Checked = Properties.Settings.Default.StartAsMini;
            startAsMini.Click += new EventHandler(startAsMini_Click);


            contextMenu = new ContextMenu();
            contextMenu.MenuItems.Add(about);
            contextMenu.MenuItems.Add(onlineHelp);
            contextMenu.MenuItems.Add(checkUpdate);
            contextMenu.MenuItems.Add("-");
            contextMenu.MenuItems.Add(autoStart);
            contextMenu.MenuItems.Add(startAsMini);
            contextMenu.MenuItems.Add(isOnTop);
            contextMenu.MenuItems.Add("-");
            contextMenu.MenuItems.Add(openMainWindow);
            contextMenu.MenuItems.Add("-");
            contextMenu.MenuItems.Add(exit);

            notifyIcon = new NotifyIcon();
            notifyIcon.Icon = AeroTimerDisplayControl.Properties.Resources.Clock16;
            notifyIcon.Text = "Aero Timer One";
            notifyIcon.ContextMenu = contextMenu;
            notifyIcon.MouseClick += new MouseEventHandler(notifyIcon_Click);
        }

        private void onlineHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://timer.example/entries/blog/aero-timer-one#faq"); 
        }

        private void checkUpdate_Click(object sender, EventArgs e)
        {
            doCheckUpdate(true);
        }

        private void doCheckUpdate(bool notify)
        {
            // Kept in a field because the callbacks below get no argument telling a manual check
            // from an automatic one.
            notifyWhenNoUpdate = notify;
            if (notifyWhenNoUpdate)
            {
                notifyIcon.BalloonTipText = "正在检查更新...";
                notifyIcon.BalloonTipTitle = "Aero Timer One";
                notifyIcon.ShowBalloonTip(30000);
            }
            updater = new Updater(updateXMLURL);
            updater.Completed += new EventHandler(updater_Completed);
            updater.OnError += new ErrorEventHandler(updater_OnError);
            updater.CheckUpdate();
        }

        void updater_OnError(object sender, ErrorEventArgs e)
        {
            // Errors are shown only for manual checks; automatic checks fail silently.
            if (notifyWhenNoUpdate)
                System.Windows.MessageBox.Show("获取更新信息失败... \n\n" + e.GetException().Message, "出错了...");
        }

        void updater_Completed(object sender, EventArgs e)
        {
            notifyIcon.CloseBalloonTip();
            // Forwards the manual-check flag and the product list string to the updater's own
            // reporting.
            updater.MessageUpdateInfo(notifyWhenNoUpdate, "AeroTimerOne,AeroTimerPlus");
        }

        public void AutoCheckUpdate()
        {
            // TimeSpan.Days counts whole days, so a check starts only after eight: 7 days 23 hours
            // gives 7 and is skipped. The stored default lies years back, so a first run always
            // checks.
            if ((DateTime.Now - Properties.Settings.Default.LastCheckUpdate).Days > 7)
            {
                this.doCheckUpdate(false);

                // The timestamp is written as soon as the check starts, whatever its outcome, so a
                // failed automatic check waits another week.
                Properties.Settings.Default.LastCheckUpdate = DateTime.Now;
                Properties.Settings.Default.Save();
            }
        }

        private void about_Click(object sender, EventArgs e)
        {
            // Instance may hand back the still-open dialog; hiding it first lets ShowDialog run,
            // as WPF rejects ShowDialog on a visible window.
            AboutWindow.Instance.Hide();
            AboutWindow.Instance.ShowDialog();
        }
        public void Dispose()
        {
            notifyIcon.Dispose();
        }

        private ApplicationShortcut autoStartShortcut = new ApplicationShortcut(
            Environment.GetFolderPath(Environment.SpecialFolder.Startup) + 
            @"\AeroTimerOne.lnk", "启动 Aero Timer One", 1);

        void startAsMini_Click(object sender, EventArgs e)
        {
            startAsMini.Checked = !startAsMini.Checked;
            Properties.Settings.Default.StartAsMini = startAsMini.Checked;
            Properties.Settings.Default.Save();
        }
        void autoStart_Click(object sender, EventArgs e)
        {
            // The shortcut file itself is the stored state, so nothing goes to Settings; errors
            // from deleting it are ignored.
            autoStart.Checked = !autoStart.Checked;
            if (autoStart.Checked)
                autoStartShortcut.Create();
            else
            {
                try { File.Delete(autoStartShortcut.ShortcutPath); }
                catch { }
            }
        }

        void isOnTop_Click(object sender, EventArgs e)
        {
            isOnTop.Checked = !isOnTop.Checked;
            System.Windows.Application.Current.MainWindow.Topmost = isOnTop.Checked;
            Properties.Settings.Default.TopMost = isOnTop.Checked;
            Properties.Settings.Default.Save();
        }

        private void exit_Click(object sender, EventArgs e)
        {
            // Shutdown raises Application.Exit, where the main window disposes this icon and saves
            // the timer.
            System.Windows.Application.Current.Shutdown();
        }

        public void Show()
        {
            notifyIcon.Visible = true;
        }

        private void notifyIcon_Click(object sender, MouseEventArgs e)
        {
            // Only a left click restores the window; the right click is left to the attached
            // context menu.
            if (e.Button == MouseButtons.Left)
                bringMainWindowIntoActive();
        }

        void openMainWindow_Click(object sender, EventArgs e)
        {
            bringMainWindowIntoActive();
        }

        void bringMainWindowIntoActive()
        {
            System.Windows.Application.Current.MainWindow.Show();
            System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
            // Toggling Topmost on and then back to the stored value lifts the window above others
            // without changing the user's preference.
            System.Windows.Application.Current.MainWindow.Topmost = true;
            System.Windows.Application.Current.MainWindow.Topmost = Properties.Settings.Default.TopMost;
        }
    }
}
