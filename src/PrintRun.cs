/*
 * Hands raw printer data to a second run of the same executable. LaunchPrintProcess writes the
 * bytes to a temp file and starts the process with the printer name, timestamp and file path, and
 * Program.Main passes those three arguments to PrintFile. PrintFile reads and deletes the file,
 * then sends the bytes unchanged through the Windows print spooler.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace VelroRel
{
    /// <summary>
    /// Prints raw data in a separate process of this application.
    /// </summary>
    public class PrintRun
    {
        /// <summary>
        /// Matches the level 1 document info that StartDocPrinter is called with. A null
        /// pOutputFile sends output to the printer's own port, and the RAW data type skips driver
        /// rendering.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        class DOCINFO
        {
            public string pDocName;
            public string pOutputFile;
            public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, SetLastError = true)]
        static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi, SetLastError = true)]
        static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFO di);

        [DllImport("winspool.drv", SetLastError = true)]
        static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        [DllImport("winspool.drv", SetLastError = true)]
        static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// Start this application as a print process and return at once.
        /// </summary>
        public void LaunchPrintProcess(string timestampTicks, string rawCommand, string printerName, string applicationExecutablePath)
        {
            string dataFile = Path.GetTempFileName();
            File.WriteAllBytes(dataFile, Encoding.Default.GetBytes(rawCommand));

            // The timestamp becomes the print job's document name in the child, and quoting keeps
            // a printer name with spaces as one argument. Disposing the Process object only frees
            // its handle; it neither waits for nor stops the child.
            var startInfo = new ProcessStartInfo(applicationExecutablePath,
                string.Format("\"{0}\" \"{1}\" \"{2}\"", printerName, timestampTicks, dataFile)) { UseShellExecute = false };
            Process.Start(startInfo).Dispose();
        }

        /// <summary>
        /// Send a file's bytes RAW to a printer, then delete the file.
        /// </summary>
        public static void PrintFile(string printerName, string documentName, string dataFile)
        {
            byte[] bytes = File.ReadAllBytes(dataFile);
            // The file is deleted before the printer is opened, so it is removed even when
            // printing fails. A read error throws to the catch in Main.
            File.Delete(dataFile);

            IntPtr hPrinter;
            if (!OpenPrinter(printerName, out hPrinter, IntPtr.Zero))
            {
                Util.DoLog("Print error: cannot open printer '" + printerName + "', error " + Marshal.GetLastWin32Error());
                return;
            }

            int written = 0;
            // The && chain stops at the first call that fails, and ClosePrinter runs either way
            // once OpenPrinter has succeeded.
            bool ok = StartDocPrinter(hPrinter, 1, new DOCINFO { pDocName = documentName, pDataType = "RAW" })
                && StartPagePrinter(hPrinter)
                && WritePrinter(hPrinter, bytes, bytes.Length, out written)
                && EndPagePrinter(hPrinter)
                && EndDocPrinter(hPrinter);
            ClosePrinter(hPrinter);

            if (!ok || written != bytes.Length)
                Util.DoLog("Print error: printer '" + printerName + "', error " + Marshal.GetLastWin32Error());
        }
    }
}
