/*
 * The timers' state as AeroTimerPlus's user settings keep it: T0 to T5, each a TimerSetting
 * serialised by the settings store.
 */
using System;
using AeroTimerDisplayControl;
using Xunit;

public class TimerSettingTests
{
    [Fact]
    public void StoredTimersSurviveASaveAndReload()
    {
        // Saving through the shared Default instance and then reading through a new Settings
        // instance makes the asserts see what Save stored, not the value still held in memory.
        AeroTimerPlus.Properties.Settings settings = AeroTimerPlus.Properties.Settings.Default;
        DateTime start = new DateTime(2026, 12, 18, 9, 30, 0);
        // Each field is set, so each assert below checks that one field survives the round trip.
        settings["T5"] = new TimerSetting
        {
            TimerEnabled = true,
            StartTime = start,
            TimeUpTime = start.AddMinutes(90),
            Action = TimerAction.Hibernate,
            DisplayInTaskbar = true,
            ColorSchemeIndex = 11
        };
        settings.Save();

        // If the stored value is not a TimerSetting, as gives null, and the first assert then
        // fails.
        TimerSetting restored = new AeroTimerPlus.Properties.Settings()["T5"] as TimerSetting;
        Assert.True(restored.TimerEnabled);
        Assert.Equal(start, restored.StartTime);
        Assert.Equal(start.AddMinutes(90), restored.TimeUpTime);
        Assert.Equal(TimerAction.Hibernate, restored.Action);
        Assert.True(restored.DisplayInTaskbar);
        Assert.Equal(11, restored.ColorSchemeIndex);
    }
}
