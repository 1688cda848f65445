using System;
using System.Windows.Forms;
using VelroRel.Properties;

namespace VelroRel
{
    public partial class FormPrimary : Form
    {
        public FormPrimary()
        {
            InitializeComponent();
        }

        private void FormPrimary_Load(object sender, EventArgs e)
        {
            int port = Settings.Default.PortOverride != 0 ? Settings.Default.PortOverride : 8081;
            WebSocketServer.Start(string.Format("http://localhost:{0}/", port), this, Application.ExecutablePath);
        }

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
