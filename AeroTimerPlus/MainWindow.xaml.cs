/*
 * Hosts six timer display controls in a glass window and keeps their state in application settings
 * across restarts, suspends and session locks. Window_Loaded is the entry point: it registers the
 * displays in order, subscribes to their events, restores saved state, applies taskbar or fallback
 * setup, sets the panel height, hooks system power and session events and may start an update
 * check. saveAllTimerStatus and loadAllTimerStatus write and read one entry per display under keys
 * "T0" to "T5". The needWakeup flag ties a suspend to exactly one later reload, by either resume
 * or unlock. Each option checkbox saves its setting as soon as it is clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.Windows.Media.Imaging;

using System.Diagnostics;
using System.Windows.Media.Animation;
using System.Threading;
using System.IO;


using Microsoft.WindowsAPICodePack.Taskbar;
using Microsoft.WindowsAPICodePack.Shell;

using AeroTimerDisplayControl;

using System.Reflection;

using MemoryFlush;

using YUpdater;

using IWshRuntimeLibrary;

using File = System.IO.File;

namespace AeroTimerPlus
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : GlassWindow
    {
        public static String HomePageURL = "http://timer-home.example/aero-timer-plus";

        /// <summary>
        /// Order matters: index i maps to settings key "T"+i and to defaultindex[i] in
        /// loadDefaultColorScheme. The list is filled in Window_Loaded, so it is empty before then.
        /// </summary>
        List<AeroTimerDisplay> timerDisplayArray = new List<AeroTimerDisplay>();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backing field; read it directly to avoid the side effects of the property setter.
        /// </summary>
        bool _isAutoSelectDisplayInTaskbar = false;
        /// <summary>
        /// Setting true re-runs the earliest-timer selection even when the flag is already true, so
        /// it also serves as a refresh; setting false only dims the button. Every assignment saves
        /// all settings.
        /// </summary>
        private bool isAutoSelectDisplayInTaskbar
        {
            get
            {
                return _isAutoSelectDisplayInTaskbar;
            }

            set
            {
                if (value)
                {
                    image_btn_autoSelect.Opacity = 1;
                    autoSelectTimerToDisplayInTaskbar();
                }
                else
                {
                    image_btn_autoSelect.Opacity = 0.4;
                }
                _isAutoSelectDisplayInTaskbar = value;
                Properties.Settings.Default.IsAutoSelectDisplay = isAutoSelectDisplayInTaskbar;
                Properties.Settings.Default.Save();
            }
        }


        /// <summary>
        /// loadAllTimerStatus writes this field straight from settings, bypassing the animated
        /// setter. Window_Loaded then applies it with slideSlidePanel(_isSlidePanelOpen, false).
        /// </summary>
        bool _isSlidePanelOpen = false;

        private bool isSlidePanelOpen
        {
            get
            {
                return _isSlidePanelOpen;
            }

            set
            {
                // Acts only on a real change, so assigning the current value does not restart the
                // animation. The animation is skipped when HideMainWindowAnimation is set.
                if (value != _isSlidePanelOpen)
                {
                    if (value)
                    {
                        slideSlidePanel(true, !Properties.Settings.Default.HideMainWindowAnimation);
                        _isSlidePanelOpen = true;
                    }
                    else
                    {
                        slideSlidePanel(false, !Properties.Settings.Default.HideMainWindowAnimation);
                        _isSlidePanelOpen = false;
                    }
                }
            }
        }

#region 面板滑动
        /// <summary>
        /// Created once by initSlidePanelAnimation, which must run before slideSlidePanel is called
        /// with doAnimation true.
        /// </summary>
        private Storyboard slideStoryboard;
        private DoubleAnimation slideAnimation;
        private BitmapImage slideUpIcon;
        private BitmapImage slideDownIcon;
        private void initSlidePanelAnimation()
        {
            slideStoryboard = new Storyboard();

            slideAnimation = new DoubleAnimation();
            slideUpIcon = new BitmapImage();
            slideDownIcon = new BitmapImage();


            slideAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.15));
            slideStoryboard.Children.Add(slideAnimation);
            // The target is the element whose name equals the window's own Name; it is resolved
            // when the storyboard begins with this window as its scope.
            Storyboard.SetTargetName(slideAnimation, Name);
            // Path "(0)" resolves to the given HeightProperty, so the storyboard animates the
            // window's Height.
            Storyboard.SetTargetProperty(slideAnimation, new PropertyPath("(0)", new object[] { FrameworkElement.HeightProperty }));

            slideUpIcon.BeginInit();
            slideUpIcon.UriSource = new Uri("pack://application:,,,/AeroTimerPlus;component/Images/slide_up.png");
            slideUpIcon.EndInit();

            slideDownIcon.BeginInit();
            slideDownIcon.UriSource = new Uri("pack://application:,,,/AeroTimerPlus;component/Images/slide_down.png");
            slideDownIcon.EndInit();

        }
        /// <summary>
        /// Switches the window between a collapsed height of 325 and an open height of 455 and
        /// swaps the arrow icon to match. For example, opening with animation runs Height from 325
        /// to 455 over 0.15 s.
        /// </summary>
        private void slideSlidePanel(bool open, bool doAnimation)
        {
            int minHeight = 325;
            int maxHeight = 455;

            if (doAnimation)
            {
                if (open)
                {
                    image_btn_slide.Source = this.slideUpIcon;
                    slideAnimation.From = minHeight;
                    slideAnimation.To = maxHeight;
                }
                else
                {
                    image_btn_slide.Source = this.slideDownIcon;
                    slideAnimation.From = maxHeight;
                    slideAnimation.To = minHeight;
                }
                slideStoryboard.Begin(this);//this有一些要求，见MSDN或http://blog.c-sharpcorner.com/UploadFile/esthers/StoryBoardAnimation11102005005909AM/StoryBoardAnimation.aspx
            }
            else
            {
                // A finished storyboard keeps holding its end value, which would mask a plain
                // Height assignment, so both clears are needed before setting Height directly.
                this.BeginAnimation(FrameworkElement.HeightProperty, null);//清除上一个Animation的作用(效果)，见MSDN

                this.ApplyAnimationClock(FrameworkElement.HeightProperty, null);//清除上一个Animation在单帧的作用，见MSDN

                if (open)
                {
                    image_btn_slide.Source = this.slideUpIcon;
                    this.Height = maxHeight;
                }
                else
                {
                    image_btn_slide.Source = this.slideDownIcon;
                    this.Height = minHeight;
                }
            }
        }
#endregion


        /// <summary>
        /// Registered in Window_Loaded. Runs on every shutdown path, including the exit buttons and
        /// closing without minimize, so timer state is saved once here.
        /// </summary>
        private void CurrentApp_Exit(object sender, ExitEventArgs e)
        {
            AeroTimerTrayIcon.Instance.Dispose();

            saveAllTimerStatus();
        }

        #region 初始化窗口内容
        /// <summary>
        /// The shortcut in the user's Startup folder is the only record of auto-start: its presence
        /// sets checkBox_autoStart.
        /// </summary>
        string shortCutPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + @"\AeroTimerPlus.lnk";

        /// <summary>
        /// Set only when base initialization throws; Window_Loaded then uses a solid background
        /// instead of glass.
        /// </summary>
        bool isWinXP;
        bool needWakeup;//受系统睡眠/休眠状态改变的影响的话，需要WakeUp.mark the state of softkey after wake up from the sleep/hibernate

        /// <summary>
        /// Replaced by each checkUpdate call; notifyWhenNoUpdate records whether that check was
        /// started by the user.
        /// </summary>
        Updater updater;
        bool notifyWhenNoUpdate;

        /// <summary>
        /// The whole array is passed to every new Updater.
        /// </summary>
        public static string[] updateXMLURL = new string[]
        {
            "http://updates.example/files/documents/AeroTimerPlusUpdate.xml",
            "http://mirror.example/files/AeroTimerPlusUpdate.xml"
        };


        protected override void OnSourceInitialized(EventArgs e)
        {

            // Any exception from base initialization is swallowed, and the window is treated as
            // lacking glass.
            try
            {
                base.OnSourceInitialized(e);
            }
            catch
            {
                //纯色的XP
                isWinXP = true;
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            

            // Glass is used only when initialization succeeded and composition is on; otherwise
            // the window falls back to the system gradient caption brush.
            if (!isWinXP)
            {
                if (this.AeroGlassCompositionEnabled)
                    this.SetAeroGlassTransparency();
                else
                    this.Background = SystemColors.GradientActiveCaptionBrush;
            }
            else
            { this.Background = SystemColors.GradientActiveCaptionBrush; }

            

            Application.Current.Exit += new ExitEventHandler(CurrentApp_Exit);

            // Shows the executing assembly's four-part version number.
            label_verNum.Content = "版本：" + Assembly.GetExecutingAssembly().GetName().Version.ToString();


            timerDisplayArray.Add(aeroTimerDisplay1);
            timerDisplayArray.Add(aeroTimerDisplay2);
            timerDisplayArray.Add(aeroTimerDisplay3);
            timerDisplayArray.Add(aeroTimerDisplay4);
            timerDisplayArray.Add(aeroTimerDisplay5);
            timerDisplayArray.Add(aeroTimerDisplay6);

            // Handlers are attached before loadAllTimerStatus restores and resumes the timers.
            foreach (var timerDisplay in timerDisplayArray)
            {
                timerDisplay.DisplayInTaskbarClick += this.displayInTaskbarClick;
                timerDisplay.FindTimerToDisplayProgress += this.aeroTimerDisplay_FindTimerToDisplayProgress;
                timerDisplay.NewTimerActived += this.aeroTimerDisplay_NewTimerActived;
                timerDisplay.CanceledShutdown += this.aeroTimerDisplay_CanceledShutdown;
                timerDisplay.CanceledTiming += this.aeroTimerDisplay_CanceledTiming;
            }


            
            loadAllTimerStatus();

            // Without the taskbar API, minimizing to the tray is forced on (the setting is not
            // saved here), and the per-display taskbar buttons and the auto-select control are
            // hidden.
            if (TaskbarManager.IsPlatformSupported)
            {
                initJumpList();
            }
            else  //e.g. win xp
            {
                Properties.Settings.Default.MiniToTray = true;
                checkBox_MiniToTray.IsChecked = true;
                checkBox_MiniToTray.IsEnabled = false;

                foreach (AeroTimerDisplay timerDisplay in timerDisplayArray)
                    timerDisplay.ShowDisplayInTaskbarButton = false;

                border_autoSelectTimer.Visibility = Visibility.Hidden;
            }

            // Must come before slideSlidePanel; the saved panel state is applied without
            // animation.
            initSlidePanelAnimation();
            slideSlidePanel(_isSlidePanelOpen, false);

            // These are static system events, so the handlers stay subscribed for the life of the
            // process.
            Microsoft.Win32.SystemEvents.SessionSwitch += this.SystemEvents_SessionSwitch;
            Microsoft.Win32.SystemEvents.PowerModeChanged += this.SystemEvents_PowerModeChanged;

            autoCheckUpdate();
        }
        /// <summary>
        /// Builds a jump list with two user tasks, this executable and a sibling executable in the
        /// startup directory, each using its first icon. Nothing is built while the window is
        /// hidden, for example when it is minimized to the tray.
        /// </summary>
        private void initJumpList()
        {

            // Create the Jump List.
            if (this.IsVisible)
            {
                JumpList jumpList = JumpList.CreateJumpList();
                jumpList.AddUserTasks(
                    new JumpListLink(System.Windows.Forms.Application.ExecutablePath, "Aero Timer Plus")
                    {
                        IconReference = new IconReference(System.Windows.Forms.Application.ExecutablePath, 0)
                    }
                );

                jumpList.AddUserTasks(
                    new JumpListLink(System.Windows.Forms.Application.StartupPath + @"\AeroTimerOne.exe", "Aero Timer One")
                    {
                        IconReference = new IconReference(System.Windows.Forms.Application.StartupPath + @"\AeroTimerOne.exe", 0)
                    }
                );

                // Refresh commits the added tasks to the taskbar.
                jumpList.Refresh();
            }
        }

        /// <summary>
        /// On suspend, state is saved first so the stored entries still describe the running
        /// timers. needWakeup is set before the timers are cancelled, so the CanceledTiming events
        /// raised by the cancel loop do not overwrite that saved state.
        /// </summary>
        void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                saveAllTimerStatus();
                needWakeup = true;
                foreach (AeroTimerDisplay timerDisplay in timerDisplayArray)
                    timerDisplay.CancelTiming();
            }
            // A wake-up without a password brings no unlock, so the timers are reloaded here.
            else if (e.Mode == Microsoft.Win32.PowerModes.Resume && needWakeup)
            {
                loadAllTimerStatus();
                needWakeup = false;
            }
        }

        /// <summary>
        /// Lock hides the window. Unlock shows it from a worker thread after a delay, so this
        /// handler returns at once.
        /// </summary>
        void SystemEvents_SessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e)
        {
            if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionUnlock)
            {
                Thread aThread = new Thread(this.doAtSessionUnlock);
                aThread.Start();

            }
            else if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionLock)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Runs on a worker thread. Dispatcher.Invoke moves the show and reload onto the UI thread.
        /// The reload happens only if resume has not already cleared needWakeup.
        /// </summary>
        private void doAtSessionUnlock()
        {
            Thread.Sleep(1000);//虽然可以用while{sleep}，但是应该没必要，返回桌面后才点显示窗口的几率很低

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                   new Action(
                    () =>
                    {
                        this.Show();
                        if (needWakeup)
                        {
                            loadAllTimerStatus();
                            needWakeup = false;
                        }

                    }
                   ));
        }

        /// <summary>
        /// Saving is suppressed during a suspend so the cancellations do not replace the
        /// pre-suspend state.
        /// </summary>
        void aeroTimerDisplay_CanceledTiming(object sender, EventArgs e)
        {
            if (!needWakeup)
                saveAllTimerStatus();
        }

        /// <summary>
        /// Shows the notice from a new thread so the display raising the event is not blocked while
        /// the box is open.
        /// </summary>
        void aeroTimerDisplay_CanceledShutdown(object sender, EventArgs e)
        {
            Thread aThread = new Thread(this.cancelShutdownAlert);
            aThread.Start();
        }

        private void cancelShutdownAlert()
        {
            MessageBox.Show("在上次设定的定时关机（睡眠/休眠）应该被执行时， Aero Timer Plus 正处于关闭状态。\n\n 因此没能执行定时关机。", "定时关机被取消", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// With close-as-minimize on, the close is cancelled and the window is minimized, which can
        /// send it to the tray via main_window_StateChanged. Otherwise Shutdown raises Exit, and
        /// CurrentApp_Exit saves.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (checkBox_XAsMini.IsChecked.Value)
            {
                this.WindowState = WindowState.Minimized;
                e.Cancel = true;
            }
            else
            {
                Application.Current.Shutdown();
            }
        }



        private void loadDefaultColorScheme()
        {
            // Display i gets ColorScheme.SchemesList[defaultindex[i]]: display 0 gets scheme 1,
            // and display 5 gets scheme 2. The six entries match the six displays.
            int[] defaultindex = { 1, 10, 8, 11, 4, 2 };

            for (int i = 0; i < timerDisplayArray.Count; i++)
            {
                timerDisplayArray[i].ApplyColorScheme(ColorScheme.SchemesList[defaultindex[i]]);
            }
        }


        /// <summary>
        /// Each display is captured into a new TimerSetting under "T0" to "T5", and all entries are
        /// written with a single Save.
        /// </summary>
        private void saveAllTimerStatus()
        {
            for (int i = 0; i < timerDisplayArray.Count; i++)
            {
                Properties.Settings.Default["T" + i.ToString()] = new TimerSetting().Store(timerDisplayArray[i]);
            }

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Also called after suspend or unlock, so it must tolerate running more than once. It
        /// applies the timer state first and then the UI options, some of which save settings
        /// again.
        /// </summary>
        private void loadAllTimerStatus()
        {
            // Upgrade migrates stored user settings. Clearing NeedUpdate and saving makes this
            // happen only once.
            if (Properties.Settings.Default.NeedUpdate)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.NeedUpdate = false;
                Properties.Settings.Default.Save();
            }//更新设置

            // On first use, the welcome window and default colors replace any restore. IsFirstUse
            // is cleared and saved so this happens once.
            if (Properties.Settings.Default.IsFirstUse)
            {
                WelcomeWindow welcomeWindow = new WelcomeWindow();
                welcomeWindow.Show();

                loadDefaultColorScheme();

                Properties.Settings.Default.IsFirstUse = false;

                Properties.Settings.Default.Save();
            }
            else
            {
                try
                {
                    // A missing or wrong-typed entry makes the as-cast yield null, which throws
                    // and jumps to the catch. Displays restored before the failing one keep their
                    // restored state.
                    for (int i = 0; i < timerDisplayArray.Count; i++)
                    {
                        (Properties.Settings.Default["T" + i.ToString()] as TimerSetting).Restore(timerDisplayArray[i]);

                        if (timerDisplayArray[i].TimerEnabled)
                            timerDisplayArray[i].ResumeTiming();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(
                        "非常抱歉，载入计时器状态时出错，你上次设定的计时可能无法继续。\n" +
                        "错误信息:\n" +
                        e.Message,
                        "载入计时器状态时出错"
                    );
                    // Reset clears all user settings. The two flags are set false so the next load
                    // neither shows the welcome window nor upgrades. The
                    // isAutoSelectDisplayInTaskbar assignment below saves them.
                    Properties.Settings.Default.Reset();//清空用户数据
                    Properties.Settings.Default.IsFirstUse = false;
                    Properties.Settings.Default.NeedUpdate = false;

                    loadDefaultColorScheme();
                }

            }

            checkBox_hideMainWindowAnimation.IsChecked = Properties.Settings.Default.HideMainWindowAnimation;

            // Goes through the property, so it updates the button opacity, may reselect the
            // taskbar timer and saves.
            isAutoSelectDisplayInTaskbar = Properties.Settings.Default.IsAutoSelectDisplay;

            _isSlidePanelOpen = Properties.Settings.Default.IsSlidePanelOpen;


            checkBox_MiniToTray.IsChecked = Properties.Settings.Default.MiniToTray;

            checkBox_XAsMini.IsChecked = Properties.Settings.Default.CloseAsMini;

            checkBox_startupAsMini.IsChecked = Properties.Settings.Default.StartAsMini;
            // The window is restored to Normal only on a plain start-up without start-minimized.
            // Otherwise, including every reload after a wake-up, the tray icon is shown if tray
            // minimizing is on.
            if (!Properties.Settings.Default.StartAsMini && !needWakeup)
                this.WindowState = WindowState.Normal;
            else
                if (Properties.Settings.Default.MiniToTray)
                    AeroTimerTrayIcon.Instance.Show();


            // If the existing shortcut points somewhere other than this assembly's location, for
            // example after the program has moved, it is rewritten.
            if (File.Exists(shortCutPath))
            {
                checkBox_autoStart.IsChecked = true;

                WshShell shell = new WshShellClass();
                IWshShortcut shortCut = (IWshShortcut)shell.CreateShortcut(shortCutPath);
                if (shortCut.TargetPath != Assembly.GetExecutingAssembly().Location)
                {
                    createShortCut();
                }
            }
            else
                checkBox_autoStart.IsChecked = false;


            if (Properties.Settings.Default.LimitMemoryUsage)
            {
                RAMFlush.Flush(10000);
            }
        }

        /// <summary>
        /// Creates or overwrites the Startup shortcut, pointing it at this assembly with icon index
        /// 0. WindowStyle 1 is the normal-window style in the script host.
        /// </summary>
        private void createShortCut()
        {
            WshShell shell = new WshShellClass();
            IWshShortcut shortCut = (IWshShortcut)shell.CreateShortcut(shortCutPath);

            shortCut.TargetPath = Assembly.GetExecutingAssembly().Location;
            shortCut.WorkingDirectory = Environment.CurrentDirectory;
            shortCut.WindowStyle = 1;
            shortCut.Description = "启动 Aero Timer Plus";
            shortCut.IconLocation = Assembly.GetExecutingAssembly().Location + ", 0";
            shortCut.Save();
        }

        /// <summary>
        /// Clears the taskbar flag on every display and turns auto-select off, without selecting a
        /// new display, then saves.
        /// </summary>
        private void displayInTaskbarClick(object sender, EventArgs e)
        {
            foreach (AeroTimerDisplay timer in timerDisplayArray)
            {
                timer.DisplayInTaskbar = false;
            }
            isAutoSelectDisplayInTaskbar = false;

            saveAllTimerStatus();
        }

        /// <summary>
        /// Shows only the enabled timer with the earliest TimeUpTime in the taskbar. The start
        /// bound lies 1000 years ahead, so any enabled timer beats it. The comparison is strict, so
        /// on a tie the lower index wins. For example, with display 1 due at 10:05 and display 3 at
        /// 10:02, index 3 is chosen. With no enabled timer, index stays -1 and all flags remain
        /// cleared.
        /// </summary>
        private void autoSelectTimerToDisplayInTaskbar()
        {
            int index = 0;
            int earliestIndex = -1;
            DateTime earliestTimeUpTime = DateTime.Now.AddYears(1000);

            foreach (AeroTimerDisplay timer in timerDisplayArray)
            {
                if (timer.TimerEnabled)
                {
                    if ((earliestTimeUpTime - timer.TimeUpTime).TotalSeconds > 0)
                    {
                        earliestTimeUpTime = timer.TimeUpTime;
                        earliestIndex = index;
                    }
                }

                timer.DisplayInTaskbar = false;
                index++;
            }

            if (earliestIndex != -1)
            {
                timerDisplayArray[earliestIndex].DisplayInTaskbar = true;
            }

        }
#endregion

		#region signals from AeroTimerDisplay

        /// <summary>
        /// Turning auto-select on through the property runs the selection at once.
        /// </summary>
        private void aeroTimerDisplay_FindTimerToDisplayProgress(object sender, EventArgs e)
        {
            isAutoSelectDisplayInTaskbar = true;
        }

        /// <summary>
        /// Reselects only when auto-select is on; the save then records the new timer.
        /// </summary>
        private void aeroTimerDisplay_NewTimerActived(object sender, EventArgs e)
        {
            if (isAutoSelectDisplayInTaskbar)
                autoSelectTimerToDisplayInTaskbar();

            saveAllTimerStatus();
        }

#endregion

		#region signals from the control

        /// <summary>
        /// When glass returns, transparency is reapplied and the glass frame is reset; otherwise
        /// the solid brush is used.
        /// </summary>
        private void GlassWindow_AeroGlassCompositionChanged(object sender, AeroGlassCompositionChangedEventArgs e)
        {
            if (e.GlassAvailable)
            {
                this.SetAeroGlassTransparency();
                this.ResetAeroGlass();
            }
            else
            {
                this.Background = SystemColors.GradientActiveCaptionBrush;
            }
        }

        /// <summary>
        /// Opens the home page with the shell's default handler.
        /// </summary>
        private void button_aboutMore_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(HomePageURL);
        }

        /// <summary>
        /// Toggles through the property, which animates, then persists the resulting field value.
        /// </summary>
        private void image_btn_slide_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isSlidePanelOpen = !isSlidePanelOpen;

            Properties.Settings.Default.IsSlidePanelOpen = _isSlidePanelOpen;
            Properties.Settings.Default.Save();
        }

        private void image_btn_exitApp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Cancels every timer before shutting down, so the Exit handler saves them as cancelled.
        /// </summary>
        private void image_btn_exit_cancelTiming_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            foreach (AeroTimerDisplay timerDisplay in timerDisplayArray)
                timerDisplay.CancelTiming();

            Application.Current.Shutdown();
        }

        /// <summary>
        /// A failed delete is silently ignored, so the checkbox can show unchecked while the
        /// shortcut still exists.
        /// </summary>
        private void checkBox_autoStart_Click(object sender, RoutedEventArgs e)
        {
            if (checkBox_autoStart.IsChecked.Value)
                createShortCut();
            else
                try
                {
                    File.Delete(shortCutPath);
                }
                catch { }
        }

        private void image_btn_autoSelect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isAutoSelectDisplayInTaskbar = true;
        }

        private void button_checkUpdate_Click(object sender, RoutedEventArgs e)
        {
            checkUpdate(true);
        }

        /// <summary>
        /// Disables the button until a result arrives. The handlers reset it through
        /// Dispatcher.Invoke, so they work even when the Updater raises events off the UI thread.
        /// </summary>
        private void checkUpdate(bool notify)
        {
            notifyWhenNoUpdate = notify;

            button_checkUpdate.Content = "检查中...";
            button_checkUpdate.IsEnabled = false;
            updater = new Updater(updateXMLURL);

            updater.Completed += new EventHandler(updater_Completed);
            updater.OnError += new System.IO.ErrorEventHandler(updater_OnError);
            updater.CheckUpdate();
        }

        /// <summary>
        /// The button is always restored, but the error box appears only for checks the user
        /// started.
        /// </summary>
        void updater_OnError(object sender, System.IO.ErrorEventArgs e)
        {

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                   new Action(
                    () =>
                    {
                        button_checkUpdate.Content = "检查更新";
                        button_checkUpdate.IsEnabled = true;
                    }
                   ));

            if (notifyWhenNoUpdate)
                MessageBox.Show("获取更新信息失败... \n\n" + e.GetException().Message, "出错了...");
        }

        /// <summary>
        /// The flag lets MessageUpdateInfo stay quiet about "no update" for automatic checks. The
        /// names are passed as one comma-separated string.
        /// </summary>
        private void updater_Completed(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                   new Action(
                    () =>
                    {
                        button_checkUpdate.Content = "检查更新";
                        button_checkUpdate.IsEnabled = true;
                    }
                   ));

            updater.MessageUpdateInfo(notifyWhenNoUpdate, "AeroTimerPlus,AeroTimerOne");
        }

        /// <summary>
        /// TimeSpan.Days counts whole days, so 7 days 23 hours does not trigger a check, but 8 days
        /// does. The timestamp is saved when the check starts, so a failed check still waits
        /// another week.
        /// </summary>
        private void autoCheckUpdate()
        {
            if ((DateTime.Now - Properties.Settings.Default.LastCheckUpdate).Days > 7)
            {
                checkUpdate(false);
                Properties.Settings.Default.LastCheckUpdate = DateTime.Now;
                Properties.Settings.Default.Save();
            }

        }

        private void checkBox_hideMainWindowAnimation_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.HideMainWindowAnimation = checkBox_hideMainWindowAnimation.IsChecked.Value;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Where the taskbar API is supported, the help file opens with its default handler;
        /// otherwise it is passed to iexplore.exe. Any failure shows a message.
        /// </summary>
        private void button_help_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (TaskbarManager.IsPlatformSupported)
                    Process.Start(AppDomain.CurrentDomain.BaseDirectory + "Help.xps");
                else
                    Process.Start("iexplore.exe", AppDomain.CurrentDomain.BaseDirectory + "Help.xps");
            }
            catch
            {
                MessageBox.Show("打开帮助文档失败...", "出错了...");
            }

        }

        /// <summary>
        /// Each display recalculates its peek offset after the window is resized.
        /// </summary>
        private void main_window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            foreach (AeroTimerDisplay timer in timerDisplayArray)
            {
                timer.RefreshPeekOffset();
            }
        }

        /// <summary>
        /// Shows the tray icon whenever the window is minimized and tray minimizing is on.
        /// </summary>
        private void main_window_StateChanged(object sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Minimized)
                if (Properties.Settings.Default.MiniToTray)
                    AeroTimerTrayIcon.Instance.Show();
        }

        /// <summary>
        /// This and the next two handlers copy their checkbox into settings and save at once.
        /// </summary>
        private void checkBox_MiniToTray_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.MiniToTray = this.checkBox_MiniToTray.IsChecked.Value;
            Properties.Settings.Default.Save();
        }

        private void checkBox_startupAsMini_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.StartAsMini = checkBox_startupAsMini.IsChecked.Value;
            Properties.Settings.Default.Save();
        }

        private void checkBox_XAsMini_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.CloseAsMini = checkBox_XAsMini.IsChecked.Value;
            Properties.Settings.Default.Save();
        }

		#endregion
      
	}
}
