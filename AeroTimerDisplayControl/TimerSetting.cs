/*
 * A timer display's state as the programs' user settings store it (serialised as XML).
 */
using System;

namespace AeroTimerDisplayControl
{
    public class TimerSetting
    {
        public bool TimerEnabled { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime TimeUpTime { get; set; }
        public TimerAction Action { get; set; }
        public bool DisplayInTaskbar { get; set; }
        public int ColorSchemeIndex { get; set; }

        public TimerSetting Store(AeroTimerDisplay display)
        {
            TimerEnabled = display.TimerEnabled;
            StartTime = display.StartTime;
            TimeUpTime = display.TimeUpTime;
            Action = display.Action;
            DisplayInTaskbar = display.DisplayInTaskbar;
            ColorSchemeIndex = display.ColorSchemeIndex;
            return this;
        }

        /// <summary>Puts the state back without starting to tick: ResumeTiming does that.</summary>
        public void Restore(AeroTimerDisplay display)
        {
            display.Restore(TimerEnabled, StartTime, TimeUpTime, Action);
            display.DisplayInTaskbar = DisplayInTaskbar;
            display.ApplyColorScheme(ColorSchemeIndex);
        }
    }
}
