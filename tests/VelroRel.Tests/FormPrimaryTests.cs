/*
 * Drives the shared window on its UI thread through Invoke and checks that the printer choices and
 * the run-at-startup box reach the current user's registry.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace VelroRel.Tests
{
    [Collection("Client")]
    public class FormPrimaryTests
    {
        private readonly FormPrimary form;

        public FormPrimaryTests(ClientFixture client)
        {
            form = client.Form;
        }

        [Fact]
        public void ChosenPrinterIsStoredAndShownAgain()
        {
            ClientFixture.SetPrinter(Util.PrinterTypes.Receipt, null);
            // Clearing the index first makes selecting "Receipt" a real change, so
            // SelectedIndexChanged fires. This needs an installed printer named Receipt.
            form.Invoke((Action)(() => { form.comboReceipt.SelectedIndex = -1; form.comboReceipt.SelectedItem = "Receipt"; }));
            Assert.Equal("Receipt", Util.RegGetValue("Receipt"));

            form.Invoke((Action)(() =>
            {
                // A fresh form's constructor reads the stored name back and preselects it; this
                // form is never shown.
                using (var again = new FormPrimary())
                    Assert.Equal("Receipt", again.comboReceipt.SelectedItem);
            }));
        }

        [Fact]
        public void RunAtStartupBoxWritesAndRemovesTheRunValue()
        {
            form.Invoke((Action)(() => form.checkAutoStartup.Checked = true));
            Assert.Equal(Application.ExecutablePath, RunValue());

            form.Invoke((Action)(() => form.checkAutoStartup.Checked = false));
            Assert.Null(RunValue());
        }

        private static object RunValue()
        {
            // Returns null when the VelroRel entry is absent.
            using (var run = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run"))
                return run.GetValue("VelroRel");
        }
    }
}
