/*
 * Stand-in for the Windows shell's COM library Shell32, which does not exist here (no COM). A
 * file's verbs are "open" and the taskbar pin verb; pinning puts a shortcut to the file, in the
 * IWshRuntimeLibrary stand-in's format, into the user's pinned-taskbar folder.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Shell32
{
    public class Shell
    {
        /// <summary>
        /// The shell gives null for a missing folder; this stub wraps any value, and ParseName then
        /// gives null.
        /// </summary>
        public Folder NameSpace(object vDir)
        {
            return new Folder(vDir.ToString());
        }
    }

    public class Folder
    {
        private readonly string path;

        internal Folder(string path)
        {
            this.path = path;
        }

        public FolderItem ParseName(string bName)
        {
            string file = Path.Combine(path, bName);
            return File.Exists(file) ? new FolderItem(file) : null;
        }
    }

    public class FolderItem
    {
        private readonly string path;

        internal FolderItem(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The shell lists the item's own context-menu verbs; this stub always gives just these
        /// two, under these fixed names.
        /// </summary>
        public FolderItemVerbs Verbs()
        {
            return new FolderItemVerbs(new FolderItemVerb[]
            {
                new FolderItemVerb("打开(&O)", () => Process.Start(path)),
                new FolderItemVerb("锁定到任务栏(&K)", pinToTaskbar)
            });
        }

        private void pinToTaskbar()
        {
            string pinned = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Microsoft", "Internet Explorer", "Quick Launch", "User Pinned", "TaskBar");
            Directory.CreateDirectory(pinned);
            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)new IWshRuntimeLibrary.WshShell()
                .CreateShortcut(Path.Combine(pinned, Path.GetFileNameWithoutExtension(path) + ".lnk"));
            shortcut.TargetPath = path;
            shortcut.WorkingDirectory = Path.GetDirectoryName(path);
            shortcut.Save();
        }
    }

    public class FolderItemVerbs
    {
        private readonly FolderItemVerb[] verbs;

        internal FolderItemVerbs(FolderItemVerb[] verbs)
        {
            this.verbs = verbs;
        }

        public int Count
        {
            get { return verbs.Length; }
        }

        public FolderItemVerb Item(object index)
        {
            return verbs[Convert.ToInt32(index)];
        }
    }

    public class FolderItemVerb
    {
        private readonly Action action;

        internal FolderItemVerb(string name, Action action)
        {
            Name = name;
            this.action = action;
        }

        public string Name { get; private set; }

        public void DoIt()
        {
            action();
        }
    }
}
