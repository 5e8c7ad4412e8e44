/*
 * Stand-in for Windows Script Host's COM library IWshRuntimeLibrary, which does not exist here (no
 * COM). A real .lnk file is the Windows shell's binary format; this stand-in keeps a shortcut's
 * fields in its own plain text format instead, one "Name=Value" line each.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        int WindowStyle { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShell
    {
        /// <summary>Opens the shortcut at path if there is one, else starts a new one; nothing is written until Save.</summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public class WshShellClass : WshShell
    {
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string path;

        public WshShortcut(string path)
        {
            this.path = path;
            WindowStyle = 1;
            if (!File.Exists(path))
                return;
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    fields[line.Substring(0, split)] = line.Substring(split + 1);
            }
            string value;
            if (fields.TryGetValue("TargetPath", out value)) TargetPath = value;
            if (fields.TryGetValue("WorkingDirectory", out value)) WorkingDirectory = value;
            if (fields.TryGetValue("WindowStyle", out value)) WindowStyle = int.Parse(value);
            if (fields.TryGetValue("Description", out value)) Description = value;
            if (fields.TryGetValue("IconLocation", out value)) IconLocation = value;
        }

        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public int WindowStyle { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }

        public void Save()
        {
            File.WriteAllLines(path, new string[]
            {
                "TargetPath=" + TargetPath,
                "WorkingDirectory=" + WorkingDirectory,
                "WindowStyle=" + WindowStyle,
                "Description=" + Description,
                "IconLocation=" + IconLocation
            });
        }
    }
}
