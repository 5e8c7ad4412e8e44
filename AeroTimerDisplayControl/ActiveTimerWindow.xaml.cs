/*
 * The window for activating a timer on a display: hours, minutes, seconds and the action at the
 * end. OK starts timing; a field that is not a whole number, or a total of zero, is refused and
 * the window stays open.
 */
using System;
using System.Windows;

namespace AeroTimerDisplayControl
{
    public partial class ActiveTimerWindow : Window
    {
        private readonly AeroTimerDisplay display;

        internal ActiveTimerWindow(AeroTimerDisplay display)
        {
            InitializeComponent();
            this.display = display;
            comboBox_action.ItemsSource = AeroTimerDisplay.ActionNames;
            comboBox_action.SelectedIndex = (int)TimerAction.Remind;
        }

        private void button_ok_Click(object sender, RoutedEventArgs e)
        {
            uint hours, minutes, seconds;
            if (!uint.TryParse(textBox_hours.Text, out hours) || !uint.TryParse(textBox_minutes.Text, out minutes)
                || !uint.TryParse(textBox_seconds.Text, out seconds))
            {
                MessageBox.Show("时、分、秒都必须是整数。", "设定计时");
                return;
            }
            TimeSpan duration = TimeSpan.FromHours(hours) + TimeSpan.FromMinutes(minutes) + TimeSpan.FromSeconds(seconds);
            if (duration == TimeSpan.Zero)
            {
                MessageBox.Show("计时的总时长不能为零。", "设定计时");
                return;
            }
            display.StartTiming(duration, (TimerAction)comboBox_action.SelectedIndex);
            Close();
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
