/*
 * Stand-in for the Windows API Code Pack's taskbar support (Microsoft.WindowsAPICodePack.Taskbar),
 * which no registry here serves. The jump list hands on to WPF's own System.Windows.Shell.JumpList
 * for the running application.
 */
using System;
using System.Collections.Generic;
using Microsoft.WindowsAPICodePack.Shell;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public static class TaskbarManager
    {
        /// <summary>True on Windows 7 (6.1) or later.</summary>
        public static bool IsPlatformSupported
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT
                    && Environment.OSVersion.Version >= new Version(6, 1);
            }
        }
    }

    public class JumpListLink
    {
        public JumpListLink(string pathValue, string titleValue)
        {
            Path = pathValue;
            Title = titleValue;
        }

        public string Path { get; private set; }
        public string Title { get; private set; }
        public IconReference IconReference { get; set; }
    }

    public class JumpList
    {
        private readonly List<JumpListLink> userTasks = new List<JumpListLink>();

        private JumpList()
        {
        }

        public static JumpList CreateJumpList()
        {
            return new JumpList();
        }

        public void AddUserTasks(params JumpListLink[] tasks)
        {
            userTasks.AddRange(tasks);
        }

        /// <summary>
        /// Unlike the Code Pack, which writes the list through the shell's custom destination list,
        /// this stub builds a WPF JumpList from every task added so far and sets it on
        /// Application.Current, replacing any list set there.
        /// </summary>
        public void Refresh()
        {
            System.Windows.Shell.JumpList jumpList = new System.Windows.Shell.JumpList();
            foreach (JumpListLink link in userTasks)
            {
                System.Windows.Shell.JumpTask task = new System.Windows.Shell.JumpTask();
                task.ApplicationPath = link.Path;
                task.Title = link.Title;
                if (link.IconReference != null)
                {
                    task.IconResourcePath = link.IconReference.ModuleName;
                    task.IconResourceIndex = link.IconReference.ResourceId;
                }
                jumpList.JumpItems.Add(task);
            }
            System.Windows.Shell.JumpList.SetJumpList(System.Windows.Application.Current, jumpList);
            jumpList.Apply();
        }
    }
}
