/*
 * Writes a Windows .lnk file that points at the running assembly through the Windows Script Host
 * shell, and rewrites it when an existing one points elsewhere. ShortcutPath must be set before
 * Create or CheckAndFix is called.
 */
using System;
using System.ComponentModel;
using System.Reflection; 
using IWshRuntimeLibrary; 

namespace AeroTimerOne
{
    public class ApplicationShortcut 
    {
        
        public string ShortcutPath;
        public string Description;
        public int WindowStyle = 1; //Normal = 1, Maximized = 3, Minimized = 7 
        
        public ApplicationShortcut(string ShortcutPath, string Description, int WindowStyle)
        {
            this.ShortcutPath = ShortcutPath;
            this.Description = Description;
            this.WindowStyle = WindowStyle;
        }

        public ApplicationShortcut()
        {
        
        }
        
        public void Create()
        {
            WshShell shell = new WshShell();
            // CreateShortcut opens the .lnk at ShortcutPath if it exists or starts a new one;
            // nothing reaches disk until Save.
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(ShortcutPath);
            shortcut.TargetPath = Assembly.GetExecutingAssembly().Location;
            shortcut.WorkingDirectory = Environment.CurrentDirectory;
            shortcut.WindowStyle = WindowStyle;
            shortcut.Description = Description;
            // Index 0 selects the first icon embedded in the executable.
            shortcut.IconLocation = Assembly.GetExecutingAssembly().Location + ", 0";
            shortcut.Save();
        }

        public void Create(string ShortcutPath, string Description, int WindowStyle)
        {
            this.ShortcutPath = ShortcutPath;
            this.Description = Description;
            this.WindowStyle = WindowStyle;
            this.Create();
        }

        /// <summary>
        /// Only the target is compared, so a moved executable gets a fresh shortcut while a changed
        /// description or window style is left alone.
        /// </summary>
        public void CheckAndFix()
        {
            WshShell shell = new WshShell();
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(ShortcutPath);
            // Fix broken path
            if (shortcut.TargetPath != Assembly.GetExecutingAssembly().Location)
                this.Create();
        }
    }
}
