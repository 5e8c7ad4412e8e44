/*
 * NotifyIcon extension that dismisses a showing balloon tip.
 */
using System.Windows.Forms;


namespace AeroTimerOne
{
    /// <summary>
    /// Extends the functionality for NotifyIcon.
    /// </summary>
    public static class ExtendNotifyIcon
    {
        /// <summary>
        /// Closes the balloon tip if displayed for the NotifyIcon.
        /// </summary>
        public static void CloseBalloonTip(this NotifyIcon notifyIcon)
        {
            // Hiding then re-showing the icon briefly removes it from the tray, taking the balloon
            // with it.
            notifyIcon.Visible = false;
            notifyIcon.Visible = true;
        }
    }
}
