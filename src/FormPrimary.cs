/*
 * Lets the user pick the receipt and invoice printers, which are stored per user in the registry,
 * and turn starting with Windows on or off. Load starts the local web socket server and closing
 * stops it. ShowText and ShowForm queue their work onto the UI thread with BeginInvoke, so other
 * threads can call them.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using VelroRel.Properties;

namespace VelroRel
{
    public partial class FormPrimary : Form
    {
        public FormPrimary()
        {
            InitializeComponent();

            // Both lists get the installed printer names in the same order. A stored name that is
            // not installed, or null for an absent value, leaves that list with no selection.
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                comboReceipt.Items.Add(printer);
                comboInvoice.Items.Add(printer);
            }
            comboReceipt.SelectedItem = Util.RegGetValue(Util.PrinterTypes.Receipt.ToString());
            comboInvoice.SelectedItem = Util.RegGetValue(Util.PrinterTypes.Invoice.ToString());
        }

        private void FormPrimary_Load(object sender, EventArgs e)
        {
            int port = Settings.Default.PortOverride != 0 ? Settings.Default.PortOverride : 8081;
            WebSocketServer.Start(string.Format("http://localhost:{0}/", port), this, Application.ExecutablePath);

            bool autoRun;
            string error = WindowUt.GetAppAutoStartup(out autoRun);
            if (error != "")
                ShowText("Error: " + error);
            // When the value differs, setting Checked raises CheckedChanged, which writes the
            // startup entry back in the state just read.
            checkAutoStartup.Checked = autoRun;
        }

        private void comboReceipt_SelectedIndexChanged(object sender, EventArgs e)
        {
            Util.RegSetValue(Util.PrinterTypes.Receipt.ToString(), comboReceipt.Text);
        }

        private void comboInvoice_SelectedIndexChanged(object sender, EventArgs e)
        {
            Util.RegSetValue(Util.PrinterTypes.Invoice.ToString(), comboInvoice.Text);
        }

        private void checkAutoStartup_CheckedChanged(object sender, EventArgs e)
        {
            string error = WindowUt.SetAppAutoStartup(checkAutoStartup.Checked, Application.ExecutablePath);
            if (error != "")
                ShowText("Error: " + error);
        }

        /// <summary>
        /// The handler is async void, so closing goes on at the first await and does not wait for
        /// the server to stop.
        /// </summary>
        private async void FormPrimary_FormClosing(object sender, FormClosingEventArgs e)
        {
            await WebSocketServer.StopAsync();
        }

        /// <summary>
        /// Append a line to the log box; safe from any thread.
        /// </summary>
        public void ShowText(string text)
        {
            BeginInvoke((Action)(() => textLog.AppendText(text + Environment.NewLine)));
        }

        /// <summary>
        /// Show the window in front; safe from any thread.
        /// </summary>
        public void ShowForm()
        {
            BeginInvoke((Action)(() =>
            {
                Show();
                if (WindowState == FormWindowState.Minimized)
                    WindowState = FormWindowState.Normal;
                BringToFront();
                Activate();
            }));
        }
    }
}
