using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VelroRel
{
    public class WindowUt
    {
        const string AutoRunTree = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
        const string AppName = "VelroRel";

        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder strText, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowTextLength(IntPtr hWnd);


        public static IntPtr GetTopWindow()
        {
            return GetForegroundWindow();
        }

        public static void SetTopWindow(IntPtr handle)
        {
            SetForegroundWindow(handle);
        }

        /// <summary>
        /// Setup to run this program on startup for the current user.
        /// </summary>
        /// <param name="enableAutoRun"></param>
        /// <returns>error message</returns>
        public static string SetAppAutoStartup(bool enableAutoRun, string exePath)
        {
            string error = "";
            try
            {
                using (RegistryKey registry = Registry.CurrentUser.OpenSubKey(AutoRunTree, true))
                    if (enableAutoRun)
                        registry.SetValue(AppName, exePath);
                    else
                        registry.DeleteValue(AppName, false);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            return error;
        }

        /// <summary>
        /// Check if this program is setup to run on startup for the current user.
        /// </summary>
        /// <param name="enableAutoRun"></param>
        /// <returns>error message</returns>
        public static string GetAppAutoStartup(out bool enableAutoRun)
        {
            string error = "";
            enableAutoRun = false;
            try
            {
                using (RegistryKey registry = Registry.CurrentUser.OpenSubKey(AutoRunTree))
                {
                    var v = registry.GetValue(AppName);

                    if (v != null && !string.IsNullOrEmpty(v.ToString())) enableAutoRun = true;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            return error;
        }

    }
}
