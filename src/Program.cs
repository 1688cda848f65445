using System;
using System.Windows.Forms;

namespace VelroRel
{
    static class Program
    {
        /// <summary>
        /// The main entry point: the window, or with arguments (printer name, document name, data file) the print process.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length == 3)
            {
                try
                {
                    PrintRun.PrintFile(args[0], args[1], args[2]);
                }
                catch (Exception e)
                {
                    Util.ReportException(e);
                }
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormPrimary());
        }
    }
}
