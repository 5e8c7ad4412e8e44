/*
 * Keeps the process's memory small while it waits: every interval it collects garbage and trims
 * the working set. Used by both programs when LimitMemoryUsage is set.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace MemoryFlush
{
    public static class RAMFlush
    {
        private static Timer timer;

        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minimumWorkingSetSize, IntPtr maximumWorkingSetSize);

        /// <summary>Flushes every interval milliseconds; a second call changes the interval of the same timer.</summary>
        public static void Flush(int interval)
        {
            if (timer == null)
                timer = new Timer(flush, null, interval, interval);
            else
                timer.Change(interval, interval);
        }

        private static void flush(object state)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
        }
    }
}
