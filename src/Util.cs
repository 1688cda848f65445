using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using VelroRel.Properties;

namespace VelroRel
{
    public static class Util
    {
        const string RegTree = "Software\\VelroRel";
        private static readonly object LogLock = new object();

        public enum AutoPrintCommands { Test, ShowPrinters, PrintBatch, RawCommand }

        public enum PrinterTypes { None, Receipt, Invoice }

        /// <summary>
        /// Split a comma delimited message into at most five parts, the last keeping its commas.
        /// </summary>
        /// <returns>the parts</returns>
        public static string[] DecodeParts(string text, out string timestampTicks, out string sentBy)
        {
            var parts = text.Split(new[] { ',' }, 5);
            timestampTicks = parts[0];
            sentBy = parts.Length > 1 ? parts[1] : "";
            return parts;
        }

        /// <summary>
        /// Read a value of this program's key for the current user.
        /// </summary>
        /// <returns>the value, null when absent</returns>
        public static object RegGetValue(string name)
        {
            using (RegistryKey registry = Registry.CurrentUser.OpenSubKey(RegTree))
                return registry?.GetValue(name);
        }

        /// <summary>
        /// Write a value of this program's key for the current user.
        /// </summary>
        public static void RegSetValue(string name, string value)
        {
            using (RegistryKey registry = Registry.CurrentUser.CreateSubKey(RegTree))
                registry.SetValue(name, value);
        }

        public static void DoLog(string text)
        {
            if (!Settings.Default.DoLog) return;

            string path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "VelroRel.log");
            lock (LogLock)
                File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, text, Environment.NewLine));
        }

        public static void ReportException(Exception e)
        {
            DoLog("Exception: " + e);
        }
    }
}
