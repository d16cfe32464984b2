/*
 * Binds user32's GetSystemMetrics through P/Invoke for managed callers.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace GarteTo.DotNetVersionChecker.InteropServices {
    internal static class SafeNativeMethods {
        /// <summary>
        /// SetLastError lets callers read failures via Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError=true)]
        internal static extern int GetSystemMetrics(SystemMetric smIndex);
    }
}
