/*
 * The timer display both programs host: the time left, the time the timer ends and its action,
 * with buttons to set a new timer, cancel it and show its progress on the taskbar. A
 * DispatcherTimer ticks once a second; at the end time timing ends as CancelTiming ends it, then
 * the action runs. The host window's TaskbarItemInfo carries the progress while DisplayInTaskbar
 * is on.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using System.Windows.Threading;

namespace AeroTimerDisplayControl
{
    /// <summary>What happens when a timer ends: a reminder, shutdown, sleep or hibernate.</summary>
    public enum TimerAction { Remind, Shutdown, Sleep, Hibernate }

    public partial class AeroTimerDisplay : UserControl
    {
        /// <summary>The actions' names, in the order of TimerAction.</summary>
        public static readonly string[] ActionNames = { "提醒", "关机", "睡眠", "休眠" };

        /// <summary>
        /// Raised last in StartTiming, after the times, text and taskbar are updated; both hosts
        /// save settings here, and the host window sets DisplayInTaskbar.
        /// </summary>
        public event EventHandler NewTimerActived;
        /// <summary>
        /// Raised before anything is stopped, so handlers still read the old TimerEnabled and
        /// DisplayInTaskbar.
        /// </summary>
        public event EventHandler PreviewCancelTiming;
        /// <summary>
        /// Raised last in CancelTiming; when a tick reaches the end time, this comes before the
        /// action runs, so a handler that saves settings stores the stopped timer first.
        /// </summary>
        public event EventHandler CanceledTiming;
        /// <summary>
        /// Raised only by ResumeTiming, for a missed action other than Remind.
        /// </summary>
        public event EventHandler CanceledShutdown;
        /// <summary>
        /// Raised before the flag flips, so a handler that sets DisplayInTaskbar false on every
        /// display leaves this one switched on by the toggle that follows.
        /// </summary>
        public event EventHandler DisplayInTaskbarClick;
        /// <summary>
        /// Raised only from CancelTiming, and only when this display had been showing taskbar
        /// progress.
        /// </summary>
        public event EventHandler FindTimerToDisplayProgress;

        private readonly DispatcherTimer ticker = new DispatcherTimer();
        private bool displayInTaskbar;

        public AeroTimerDisplay()
        {
            InitializeComponent();
            // Each tick recomputes everything from DateTime.Now, so a late tick does not make the
            // countdown drift.
            ticker.Interval = TimeSpan.FromSeconds(1);
            ticker.Tick += ticker_Tick;
            // TimerEnabled is still false here, so this shows the unset state and disables the
            // cancel button.
            refreshDisplay();
        }

        public bool TimerEnabled { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime TimeUpTime { get; private set; }
        public TimerAction Action { get; private set; }
        public int ColorSchemeIndex { get; private set; }

        public bool ShowDisplayInTaskbarButton
        {
            get { return button_taskbar.Visibility == Visibility.Visible; }
            set { button_taskbar.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>While true and timing, the host window's taskbar button shows this timer's progress. Setting it raises nothing.</summary>
        public bool DisplayInTaskbar
        {
            get { return displayInTaskbar; }
            set
            {
                // The old value lets refreshTaskbar clear the shared progress once when the flag
                // is turned off; if the flag was off and stays off, the taskbar is not touched, so
                // another display's progress survives.
                bool wasShown = displayInTaskbar;
                displayInTaskbar = value;
                if (value)
                    RefreshPeekOffset();
                if (value || wasShown)
                    refreshTaskbar(wasShown);
            }
        }

        public void ShowActiveTimerWindow()
        {
            // Not modal: several windows can be open for one display, and each OK restarts timing.
            new ActiveTimerWindow(this).Show();
        }

        internal void StartTiming(TimeSpan duration, TimerAction action)
        {
            StartTime = DateTime.Now;
            // For example, 1 h 30 min set at 10:00:00 ends at 11:30:00.
            TimeUpTime = StartTime + duration;
            Action = action;
            TimerEnabled = true;
            ticker.Start();
            refreshDisplay();
            refreshTaskbar();
            if (NewTimerActived != null)
                NewTimerActived(this, EventArgs.Empty);
        }

        internal void Restore(bool enabled, DateTime startTime, DateTime timeUpTime, TimerAction action)
        {
            // The ticker is stopped and the taskbar is left alone; nothing ticks until
            // ResumeTiming.
            ticker.Stop();
            TimerEnabled = enabled;
            StartTime = startTime;
            TimeUpTime = timeUpTime;
            Action = action;
            refreshDisplay();
        }

        /// <summary>
        /// Continues a restored timer. One whose end passed while the program was closed ends
        /// without its action and without the cancel events; a missed shutdown, sleep or
        /// hibernate raises CanceledShutdown.
        /// </summary>
        public void ResumeTiming()
        {
            if (!TimerEnabled)
                return;
            // An end time equal to now counts as passed.
            if (DateTime.Now >= TimeUpTime)
            {
                // stopTiming rather than CancelTiming, so no cancel events fire and the restored
                // DisplayInTaskbar is kept.
                stopTiming();
                if (Action != TimerAction.Remind && CanceledShutdown != null)
                    CanceledShutdown(this, EventArgs.Empty);
                return;
            }
            ticker.Start();
            refreshDisplay();
            RefreshPeekOffset();
            refreshTaskbar();
        }

        public void CancelTiming()
        {
            if (PreviewCancelTiming != null)
                PreviewCancelTiming(this, EventArgs.Empty);
            stopTiming();
            // Clearing the flag through the setter, with the old value true, resets the progress
            // and the thumbnail clip.
            bool wasShown = displayInTaskbar;
            DisplayInTaskbar = false;
            // By now stopTiming has disabled this timer, so a host choosing the earliest enabled
            // timer does not pick it again.
            if (wasShown && FindTimerToDisplayProgress != null)
                FindTimerToDisplayProgress(this, EventArgs.Empty);
            if (CanceledTiming != null)
                CanceledTiming(this, EventArgs.Empty);
        }

        private void stopTiming()
        {
            ticker.Stop();
            TimerEnabled = false;
            refreshDisplay();
            // With the flag still on, this hides the progress but keeps the thumbnail clip.
            refreshTaskbar();
        }

        private void ticker_Tick(object sender, EventArgs e)
        {
            if (DateTime.Now < TimeUpTime)
            {
                refreshDisplay();
                refreshTaskbar();
                return;
            }
            // The state is stopped and the events are raised before the action, which may end the
            // session.
            CancelTiming();
            switch (Action)
            {
                case TimerAction.Remind:
                    MessageBox.Show("计时结束，时间到了！", "Aero Timer");
                    break;
                case TimerAction.Shutdown:
                    // shutdown with /s /t 0 powers off with no delay.
                    Process.Start("shutdown", "/s /t 0");
                    break;
                case TimerAction.Sleep:
                    System.Windows.Forms.Application.SetSuspendState(System.Windows.Forms.PowerState.Suspend, false, false);
                    break;
                case TimerAction.Hibernate:
                    System.Windows.Forms.Application.SetSuspendState(System.Windows.Forms.PowerState.Hibernate, false, false);
                    break;
            }
        }

        private void refreshDisplay()
        {
            if (TimerEnabled)
            {
                // Ceiling rounds a partial second up, so 4.2 s left shows 00:00:05. Max keeps an
                // overdue time at zero. (int)TotalHours lets the hours pass 23, so 25 hours shows
                // 25:00:00.
                TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling((TimeUpTime - DateTime.Now).TotalSeconds)));
                textBlock_timeLeft.Text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
                // Clock time only; an end on a later day shows no date.
                textBlock_timeUp.Text = TimeUpTime.ToString("HH:mm:ss");
                // Relies on ActionNames following the order of TimerAction.
                textBlock_action.Text = ActionNames[(int)Action];
            }
            else
            {
                textBlock_timeLeft.Text = "00:00:00";
                textBlock_timeUp.Text = "未设定计时";
                textBlock_action.Text = "";
            }
            button_cancel.IsEnabled = TimerEnabled;
        }

        private TaskbarItemInfo taskbarItemInfo()
        {
            Window window = Window.GetWindow(this);
            // Null while the control is not in a window; callers then skip taskbar work.
            if (window == null)
                return null;
            if (window.TaskbarItemInfo == null)
                window.TaskbarItemInfo = new TaskbarItemInfo();
            return window.TaskbarItemInfo;
        }

        /// <summary>Only the shown display writes the shared TaskbarItemInfo; one that was shown clears it once.</summary>
        private void refreshTaskbar(bool wasShown = false)
        {
            TaskbarItemInfo info = displayInTaskbar || wasShown ? taskbarItemInfo() : null;
            if (info == null)
                return;
            if (displayInTaskbar && TimerEnabled)
            {
                // For example, a whole of 600 s with 150 s elapsed gives 0.25. Min caps an overdue
                // timer at 1, and a zero-length whole shows 1.
                double whole = (TimeUpTime - StartTime).TotalSeconds;
                info.ProgressState = TaskbarItemProgressState.Normal;
                info.ProgressValue = whole > 0 ? Math.Min(1, (DateTime.Now - StartTime).TotalSeconds / whole) : 1;
            }
            else
            {
                info.ProgressState = TaskbarItemProgressState.None;
                // A shown display that is not timing keeps its clip. Only turning the flag off
                // resets the clip to the whole window.
                if (!displayInTaskbar)
                    info.ThumbnailClipMargin = new Thickness();
            }
        }

        /// <summary>While DisplayInTaskbar, clips the window's taskbar thumbnail to this display.</summary>
        public void RefreshPeekOffset()
        {
            if (!displayInTaskbar)
                return;
            Window window = Window.GetWindow(this);
            FrameworkElement root = window == null ? null : window.Content as FrameworkElement;
            // Margins are measured against the window's content root, so the display must lie
            // inside it.
            if (root == null || !root.IsAncestorOf(this))
                return;
            Point place = TransformToAncestor(root).Transform(new Point(0, 0));
            // Each margin is the distance from the root's edge to the display. A root of 400x300
            // with a 200x100 display at (8,8) gives 8, 8, 192, 192. Max stops negative margins
            // when the display overflows the root.
            taskbarItemInfo().ThumbnailClipMargin = new Thickness(place.X, place.Y,
                Math.Max(0, root.ActualWidth - place.X - ActualWidth), Math.Max(0, root.ActualHeight - place.Y - ActualHeight));
        }

        public void ApplyColorScheme(ColorScheme scheme)
        {
            // IndexOf compares references, because ColorScheme does not override Equals. A scheme
            // not in SchemesList gives -1.
            ColorSchemeIndex = ColorScheme.SchemesList.IndexOf(scheme);
            border_background.Background = new SolidColorBrush(scheme.Background);
            Foreground = new SolidColorBrush(scheme.Foreground);
        }

        public void ApplyColorScheme(int index)
        {
            // The index must lie within SchemesList; otherwise the List indexer throws
            // ArgumentOutOfRangeException.
            ApplyColorScheme(ColorScheme.SchemesList[index]);
        }

        private void button_new_Click(object sender, RoutedEventArgs e)
        {
            ShowActiveTimerWindow();
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            CancelTiming();
        }

        private void button_taskbar_Click(object sender, RoutedEventArgs e)
        {
            if (DisplayInTaskbarClick != null)
                DisplayInTaskbarClick(this, EventArgs.Empty);
            DisplayInTaskbar = !DisplayInTaskbar;
        }
    }
}
