/*
 * Stand-in for YUpdater's downloader program, which can't be had here. Updater.InstallUpdate
 * copies it beside unzip.exe and starts it with five arguments: the zip's URL, the program's
 * folder, the folder inside the zip to install from, the page to open when a step fails, and the
 * names of the processes to close (comma-separated). It closes those processes, downloads the zip,
 * unpacks it with the unzip.exe beside it (Info-ZIP's unzip) and copies what lies under that inner
 * folder into the program's folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;

namespace YUpdateDownloader
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: Updater.exe ZIP-URL PROGRAM-FOLDER ZIP-INNER-PATH GET-URL PROCESSES");
                return 2;
            }
            try
            {
                closeProcesses(args[4]);
                // The folder this copy was started from; Updater names it with Windows separators.
                string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location.Replace('\\', Path.DirectorySeparatorChar));
                string zip = Path.Combine(folder, "Update.zip");
                string unpacked = Path.Combine(folder, "Update");
                new WebClient().DownloadFile(args[0], zip);
                if (Directory.Exists(unpacked))
                    Directory.Delete(unpacked, true);
                ProcessStartInfo unzip = new ProcessStartInfo(Path.Combine(folder, "unzip.exe"), "-o \"" + zip + "\" -d \"" + unpacked + "\"");
                unzip.UseShellExecute = false;
                using (Process p = Process.Start(unzip))
                {
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                        throw new Exception("unzip failed with exit code " + p.ExitCode);
                }
                copyFolder(Path.Combine(unpacked, args[2]), args[1]);
                Console.WriteLine("Update installed into " + args[1]);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Update failed: " + ex.Message);
                try { Process.Start(args[3]); }
                catch { Console.Error.WriteLine("Get the update from " + args[3]); }
                return 1;
            }
        }

        /// <summary>Asks each named process to close, waits for it, and ends those that stay.</summary>
        private static void closeProcesses(string names)
        {
            int self = Process.GetCurrentProcess().Id;
            foreach (string name in names.Split(','))
            {
                foreach (Process p in Process.GetProcessesByName(name.Trim()))
                {
                    if (p.Id == self)
                        continue;
                    try { p.CloseMainWindow(); }
                    catch { }
                    if (!p.WaitForExit(10000))
                        p.Kill();
                }
            }
        }

        private static void copyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (string folder in Directory.GetDirectories(source))
                copyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
        }
    }
}
