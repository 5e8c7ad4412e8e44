/*
 * AeroTimerOne's start-with-Windows shortcut, through the Windows Script Host stand-in.
 */
using System.IO;
using AeroTimerOne;
using IWshRuntimeLibrary;
using Xunit;

public class ApplicationShortcutTests
{
    /// <summary>
    /// The assembly that holds ApplicationShortcut is the running program, so the asserts expect
    /// both TargetPath and IconLocation to name this path.
    /// </summary>
    private static readonly string program = typeof(ApplicationShortcut).Assembly.Location;

    private static IWshShortcut read(string path)
    {
        return (IWshShortcut)new WshShell().CreateShortcut(path);
    }

    [Fact]
    public void CreateWritesAShortcutToTheRunningProgram()
    {
        string path = Path.Combine(Path.GetTempPath(), "AeroTimerOne-create.lnk");
        // Deleting first means the asserts read what Create wrote, not a file left by an earlier
        // run.
        System.IO.File.Delete(path);

        new ApplicationShortcut().Create(path, "启动 Aero Timer One", 7);

        IWshShortcut shortcut = read(path);
        Assert.Equal(program, shortcut.TargetPath);
        Assert.Equal("启动 Aero Timer One", shortcut.Description);
        Assert.Equal(7, shortcut.WindowStyle);
        Assert.Equal(program + ", 0", shortcut.IconLocation);
    }

    [Fact]
    public void CheckAndFixRetargetsOnlyAShortcutThatPointsElsewhere()
    {
        string path = Path.Combine(Path.GetTempPath(), "AeroTimerOne-fix.lnk");
        ApplicationShortcut autoStart = new ApplicationShortcut(path, "启动 Aero Timer One", 1);
        autoStart.Create();
        IWshShortcut changed = read(path);
        changed.Description = "changed by the user";
        changed.Save();

        // The shortcut still targets this program, so CheckAndFix must leave it as it is and keep
        // the user's description.
        autoStart.CheckAndFix();
        Assert.Equal("changed by the user", read(path).Description);

        // changed still holds the user's description, so this save alters only the target;
        // CheckAndFix must then rewrite the shortcut, which also restores the description given to
        // the constructor.
        changed.TargetPath = "/old/place/AeroTimerOne.exe";
        changed.Save();
        autoStart.CheckAndFix();
        IWshShortcut fixedShortcut = read(path);
        Assert.Equal(program, fixedShortcut.TargetPath);
        Assert.Equal("启动 Aero Timer One", fixedShortcut.Description);
    }
}
