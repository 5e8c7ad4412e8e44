/*
 * YUpdater's example: checks the update-info URLs in turn and prints what it finds; with
 * --install and an update needed, starts the downloader to install it into this folder.
 *   mono UpdateCheck.exe [--install] URL...
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using YUpdater;

/// <summary>
/// Runs one update check over the URLs given on the command line, waits for the updater's Completed
/// or OnError event, and prints the update information; with --install and an update needed, it
/// starts the downloader found beside the executable. The exit code is 0 after a completed check
/// and 1 after an error.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        // --install counts only as the first argument, so "--install a b" hands the updater the
        // URLs a and b.
        bool install = args.Length > 0 && args[0] == "--install";
        Updater updater = new Updater(args.Skip(install ? 1 : 0).ToArray());
        ManualResetEvent done = new ManualResetEvent(false);
        // Only the Completed handler sets this to 0, so an error leaves the exit code at 1.
        int result = 1;
        updater.Completed += (sender, e) =>
        {
            UpdateInformation info = updater.UpdateInfo;
            Console.WriteLine("NeedUpdate:   " + info.NeedUpdate);
            Console.WriteLine("Version:      " + info.Version);
            // The labels are 14 characters wide, so each later WhatsNew line is indented 14 spaces
            // to line up under the first.
            Console.WriteLine("WhatsNew:     " + info.WhatsNew.Replace("\n", "\n              "));
            Console.WriteLine("DownloadURL:  " + info.DownloadURL);
            Console.WriteLine("GetURL:       " + info.GetURL);
            Console.WriteLine("ZipInnerPath: " + info.ZipInnerPath);
            result = 0;
            done.Set();
        };
        updater.OnError += (sender, e) =>
        {
            Console.WriteLine("Error: " + e.GetException().Message);
            done.Set();
        };
        updater.CheckUpdate();
        // Blocks until either handler signals, so UpdateInfo is read below only after the check
        // has finished.
        done.WaitOne();
        if (result == 0 && install && updater.UpdateInfo.NeedUpdate)
        {
            string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            updater.InstallUpdate(Path.Combine(folder, "YUpdateDownloader.exe"), Path.Combine(folder, "unzip.exe"));
            Console.WriteLine("Downloader started.");
        }
        return result;
    }
}
