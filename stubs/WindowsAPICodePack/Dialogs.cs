/*
 * Stand-in for the Windows API Code Pack's task dialog (Microsoft.WindowsAPICodePack.Dialogs),
 * which no registry here serves. There is no task dialog on this platform: IsPlatformSupported is
 * false, so callers take their own MessageBox branch, and Show refuses.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// Imitates the task dialog types so that callers compile; settings and command links are kept
    /// but never shown.
    /// </summary>
    public enum TaskDialogStandardButtons { None }

    public enum TaskDialogStandardIcon { Information }

    public enum TaskDialogExpandedDetailsLocation { Hide }

    public class TaskDialogHyperlinkClickedEventArgs : EventArgs
    {
        public TaskDialogHyperlinkClickedEventArgs(string linkText)
        {
            LinkText = linkText;
        }

        public string LinkText { get; private set; }
    }

#pragma warning disable 67 // there is no task dialog here, so its events never fire
    public class TaskDialogCommandLink
    {
        public TaskDialogCommandLink(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; private set; }
        public string Text { get; private set; }
        public bool ShowElevationIcon { get; set; }
        public event EventHandler Click;
    }

    public class TaskDialog
    {
        public static bool IsPlatformSupported
        {
            get { return false; }
        }

        public bool Cancelable { get; set; }
        public string Caption { get; set; }
        public bool HyperlinksEnabled { get; set; }
        public string FooterText { get; set; }
        public TaskDialogStandardButtons StandardButtons { get; set; }
        public TaskDialogStandardIcon Icon { get; set; }
        public string InstructionText { get; set; }
        public string Text { get; set; }
        public TaskDialogExpandedDetailsLocation ExpansionMode { get; set; }
        public event EventHandler<TaskDialogHyperlinkClickedEventArgs> HyperlinkClick;

        private readonly List<TaskDialogCommandLink> controls = new List<TaskDialogCommandLink>();

        public ICollection<TaskDialogCommandLink> Controls
        {
            get { return controls; }
        }

        /// <summary>
        /// The library's Show displays the dialog and returns a TaskDialogResult; this one returns
        /// nothing and throws.
        /// </summary>
        public void Show()
        {
            throw new PlatformNotSupportedException("No task dialog on this platform.");
        }

        public void Close()
        {
        }
    }
}
