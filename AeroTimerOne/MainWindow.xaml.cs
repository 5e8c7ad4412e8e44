/*
 * Hosts the timer display control in a window that snaps to screen edges, and saves and restores
 * the control's state through the user settings. Window_Loaded drives startup: settings load, the
 * tray icon appears, taskbar features are set up and a weekly update check may start. On suspend
 * the state is saved and the timer cancelled, and on resume (or about one second after the next
 * unlock) the settings are reloaded; needWakeup carries that pending reload between the system
 * event handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;

using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Taskbar;

using AeroTimerDisplayControl;

namespace AeroTimerOne
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any press on the window body starts a drag; DragMove throws when the left button is no
        /// longer down, and that case is ignored.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch { }
        }

        /// <summary>
        /// Clamps the window to the work area when it comes within snapMargin of an edge. With
        /// margin 10, width 300 and a 1920-wide work area starting at 0, Left 1615 gives
        /// 1615+300+10 = 1925 &gt; 1920, so Left becomes 1620 and the buttons move to the left
        /// side; Left 5 becomes 0.
        /// </summary>
        private void snapToBorder(int snapMargin)
        {
            if (this.WindowState != WindowState.Normal) return;

            double workingAreaLeft, workingAreaTop, workingAreaWidth, workingAreaHeight;

            workingAreaLeft = System.Windows.SystemParameters.WorkArea.Left;
            workingAreaTop = System.Windows.SystemParameters.WorkArea.Top;
            workingAreaWidth = System.Windows.SystemParameters.WorkArea.Width;
            workingAreaHeight = System.Windows.SystemParameters.WorkArea.Height;

            if (this.Left < workingAreaLeft + snapMargin) this.Left = workingAreaLeft;
            if (this.Top < workingAreaTop + snapMargin) this.Top = workingAreaTop;
            if (workingAreaLeft + workingAreaWidth < this.Left + this.Width + snapMargin)
            {
                this.Left = workingAreaLeft + workingAreaWidth - this.Width;
                // At the right edge the button column is switched to the window's left side;
                // anywhere else it sits on the right.
                moveToolButtons(false);
            }
            else
                moveToolButtons(true);

            if (workingAreaTop + workingAreaHeight < this.Top + this.Height + snapMargin)
                this.Top = workingAreaTop + workingAreaHeight - this.Height;
        }

        private void moveToolButtons(bool onRight)
        {
            // The two layouts mirror each other: the display border keeps a 26-unit gap on the
            // side where the buttons sit, and the button panel leaves 212 units on the side the
            // display fills.
            Thickness displayMargin, buttonsMargin;
            if (onRight)
            {
                displayMargin = new Thickness(8, 8, 26, 8);
                buttonsMargin = new Thickness(212, 7, 1, 6);
            }
            else
            {
                displayMargin = new Thickness(26, 8, 8, 8);
                buttonsMargin = new Thickness(1, 7, 212, 6);
            }

            this.border_aeroTimerDisplay.Margin = displayMargin;
            this.stackPanel_buttons.Margin = buttonsMargin;
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            snapToBorder(10);
        }

        /// <summary>
        /// Window-side copy of the control's DisplayInTaskbar choice; its setter also decides
        /// whether the window has a taskbar button.
        /// </summary>
        private bool _displayProgressInTaskbar = true;

        private bool displayProgressInTaskbar
        {
            get { return _displayProgressInTaskbar; }
            set
            {
                _displayProgressInTaskbar = value;
                if (value)
                    this.ShowInTaskbar = true;
                else
                    this.ShowInTaskbar = false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed first so every later exit path, including the tray menu, saves the timer
            // state.
            Application.Current.Exit += new ExitEventHandler(App_Exit);
            aeroTimerDisplay.ApplyColorScheme(11);
            //Load settings stored previously
            loadSettings();

            //Show notify icon in system tray
            AeroTimerOneTrayIcon.Instance.Show();

            if (TaskbarManager.IsPlatformSupported) 
                initJumpList();
            else
            {
                displayProgressInTaskbar = false;
                aeroTimerDisplay.ShowDisplayInTaskbarButton = false;
            }

            // Listen to windows session and power change event.
            // 当操作系统超过待机权力时触发，定时操作运行中时，休眠可能导致定时器Invalidated 或 Interrupted。
            // 如果存在这种情况，我们需要用代码修正这种不足。
            // 在操作系统解除休眠状态（唤醒，或其后的“操作系统解除锁定”）时，我们引发修正操作。
            Microsoft.Win32.SystemEvents.SessionSwitch +=
                new Microsoft.Win32.SessionSwitchEventHandler(
                    SystemEvents_SessionSwitch);
            Microsoft.Win32.SystemEvents.PowerModeChanged +=
                new Microsoft.Win32.PowerModeChangedEventHandler(
                    SystemEvents_PowerModeChanged);

            AeroTimerOneTrayIcon.Instance.AutoCheckUpdate();
        }

        private void initJumpList()
        {
            // Jump list entries are written only when the window is visible at this point;
            // loadSettings may already have hidden it when starting minimised.
            if (IsVisible)
            {
                JumpList jumplist = JumpList.CreateJumpList();
                jumplist.AddUserTasks(
                    new JumpListLink(System.Windows.Forms.Application.StartupPath + @"\AeroTimerPlus.exe", "Aero Timer Plus")
                    {
                        IconReference = new Microsoft.WindowsAPICodePack.Shell.IconReference(System.Windows.Forms.Application.StartupPath + @"\AeroTimerPlus.exe", 0)
                    },
                    new JumpListLink(System.Windows.Forms.Application.StartupPath + @"\AeroTimerOne.exe", "Aero Timer One")
                    {
                        IconReference = new Microsoft.WindowsAPICodePack.Shell.IconReference(System.Windows.Forms.Application.StartupPath + @"\AeroTimerOne.exe", 0)
                    }
                );
                jumplist.Refresh();
            }
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
            AeroTimerOneTrayIcon.Instance.Dispose();
            saveSettings();
        }

        private void saveSettings() 
        {
            // Copies the window flag into the control so the stored TimerSetting carries it.
            aeroTimerDisplay.DisplayInTaskbar = displayProgressInTaskbar;
            TimerSetting timerSetting = new TimerSetting();
            timerSetting.Store(this.aeroTimerDisplay);
          
            Properties.Settings.Default.AeroTimer = timerSetting;
            Properties.Settings.Default.Save();
        }

        private void loadSettings() 
        {
            // SettingsNeedUpgrade defaults to true in a new settings file, so Upgrade pulls values
            // from an earlier settings version once, and the flag is then saved as false.
            if (Properties.Settings.Default.SettingsNeedUpgrade)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.SettingsNeedUpgrade = false;
                Properties.Settings.Default.Save();
            }

            if (Properties.Settings.Default.AeroTimer != null)
            {
                TimerSetting timerSetting = Properties.Settings.Default.AeroTimer;
                timerSetting.Restore(this.aeroTimerDisplay);

                // A timer that was running when saved continues; otherwise ShowActiveTimerWindow
                // is called, the same as when nothing was stored.
                if (aeroTimerDisplay.TimerEnabled)
                    aeroTimerDisplay.ResumeTiming();
                else // Show Main Interface
                    aeroTimerDisplay.ShowActiveTimerWindow();

                displayProgressInTaskbar = aeroTimerDisplay.DisplayInTaskbar;

            }
            else
                aeroTimerDisplay.ShowActiveTimerWindow();

            // Skipped during a reload after sleep, so that reload does not minimise the window
            // (after unlock, doAtSessionUnlock has just shown it).
            if (Properties.Settings.Default.StartAsMini && !needWakeup)
            {
                this.WindowState = WindowState.Minimized;
                // Without a taskbar button a minimised window could not be restored from the
                // taskbar, so it is hidden and left to the tray icon.
                if (!displayProgressInTaskbar)
                    this.Hide();
            }

            if (Properties.Settings.Default.LimitMemoryUsage)
                MemoryFlush.RAMFlush.Flush(10000);
        }

        /// <summary>
        /// Set on suspend and cleared after the reload on resume or unlock; while set,
        /// CanceledTiming skips saving and loadSettings skips starting minimised.
        /// </summary>
        private bool needWakeup = false;

        // Listening to windows power mode change event.
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            // Order matters: saving first stores the timer as still running, and setting
            // needWakeup before CancelTiming stops aeroTimerDisplay_CanceledTiming from
            // overwriting that with the cancelled state.
            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                saveSettings();
                needWakeup = true;
                aeroTimerDisplay.CancelTiming(); // In case 睡眠/唤醒 issue
            }
            // A wake-up without a password brings no unlock, so the saved state is reloaded here.
            else if (e.Mode == Microsoft.Win32.PowerModes.Resume && needWakeup)
            {
                loadSettings();
                needWakeup = false;
            }
        }

        // Listening to windows session switch event.
        private void SystemEvents_SessionSwitch(object sender,
             Microsoft.Win32.SessionSwitchEventArgs e)
        {
            // 会话锁定/解锁
            // 当操作系统在唤醒后解除锁定时，重新载入设置
            if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionUnlock)
            {
                System.Threading.Thread t = new System.Threading.Thread(
                    new System.Threading.ThreadStart(doAtSessionUnlock));
                t.Start();
            }
            else if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionLock)
            {
                this.Hide();
            }
        }

        private void doAtSessionUnlock()
        {
            // 操作系统解除锁定后需要等待大约1s，UI才能正常显示，作用自动加载主窗体。
            // 因此需要等待1s
            System.Threading.Thread.Sleep(1000);
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    this.Show();
                    // 待机唤醒，重新加载设置，因为可能在此期间设置被修改了
                    if (needWakeup)
                    {
                        // Restoring the saved state resumes the timer cancelled at suspend, since
                        // it was stored while still enabled.
                        loadSettings();
                        needWakeup = false;
                    }
                }));
        }

        private void aeroTimerDisplay_CanceledTiming(object sender, EventArgs e)
        {
            // During the sleep cycle the cancellation is not saved, keeping the pre-suspend state
            // for the reload.
            if(!needWakeup)
                saveSettings();
        }

        private void aeroTimerDisplay_DisplayInTaskbarClick(object sender, EventArgs e)
        {
            if (aeroTimerDisplay.DisplayInTaskbar)
                displayProgressInTaskbar = false;
            else
                displayProgressInTaskbar = true;
        }

        private void aeroTimerDisplay_NewTimerActived(object sender, EventArgs e)
        {
            aeroTimerDisplay.DisplayInTaskbar = displayProgressInTaskbar;
            saveSettings();
        }

        private void aeroTimerDisplay_CanceledShutdown(object sender, EventArgs e)
        {
            // The warning runs on its own thread so the blocking MessageBox does not stall the
            // control's event.
            System.Threading.Thread t = new System.Threading.Thread(
                    new System.Threading.ThreadStart(cancelShutdownAlert));
            t.Start();
        }

        private void cancelShutdownAlert()
        {
            MessageBox.Show("在上次设定的定时关机（睡眠/休眠）应该被执行时， Aero Timer Plus 正处于关闭状态。\n\n 因此没能执行定时关机。", "定时关机被取消",
                MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void image_btn_mini_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
            if (!displayProgressInTaskbar)
                this.Hide();
        }

        private void image_btn_Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        private void aeroTimerDisplay_PreviewCancelTiming(object sender, EventArgs e)
        {
            displayProgressInTaskbar = aeroTimerDisplay.DisplayInTaskbar;
        }

        private void image_btn_settings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AeroTimerOneTrayIcon.Instance.ShowMenu();
        }
    }
}
