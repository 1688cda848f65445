/*
 * Exercises the running server over HTTP on port 8081 and through the fixture's reflection
 * helpers, checking each reply's decrypted status. The tests share the registry printer values and
 * the one window, so each test sets the state it relies on.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VelroRel.Tests
{
    [Collection("Client")]
    public class WebSocketServerTests
    {
        /// <summary>
        /// Matches a yyyy-MM-dd HH:mm:ss timestamp, the shape these tests expect inside statuses.
        /// </summary>
        const string Time = @"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d";
        private readonly ClientFixture client;

        public WebSocketServerTests(ClientFixture client)
        {
            this.client = client;
        }

        [Fact]
        public void PlainHttpRequestGets400AndWindowLogsReady()
        {
            // A plain request with no web socket upgrade is expected to get 400, and one carrying
            // a foreign Origin is expected to get 403.
            var e = Assert.Throws<WebException>(() => WebRequest.Create("http://localhost:8081/").GetResponse());
            Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)e.Response).StatusCode);

            // A page of another site is refused.
            var request = WebRequest.Create("http://localhost:8081/");
            request.Headers["Origin"] = "https://other.example";
            e = Assert.Throws<WebException>(() => request.GetResponse());
            Assert.Equal(HttpStatusCode.Forbidden, ((HttpWebResponse)e.Response).StatusCode);
            Assert.Contains("Print client is ready.", (string)client.Form.Invoke((Func<string>)(() => client.Form.textLog.Text)));
        }

        [Fact]
        public void TestAnswersByTheStoredPrinters()
        {
            ClientFixture.SetPrinter(Util.PrinterTypes.Receipt, "Receipt");
            ClientFixture.SetPrinter(Util.PrinterTypes.Invoice, "Invoice");
            // Split as DecodeParts does, "1,WT,Test,Receipt," gives "1", "WT", "Test", "Receipt"
            // and an empty fifth part. The status is expected to be "ok" with both printers
            // stored, "ok" ending in ",invoiceonly" with only the invoice printer, and empty with
            // neither.
            Assert.Matches("^ok," + Time + "$", ClientFixture.Statuses(ClientFixture.RunCommands("1,WT,Test,Receipt,"))[0]);

            ClientFixture.SetPrinter(Util.PrinterTypes.Receipt, null);
            Assert.Matches("^ok," + Time + ",invoiceonly$", ClientFixture.Statuses(ClientFixture.RunCommands("1,WT,Test,Receipt,"))[0]);

            ClientFixture.SetPrinter(Util.PrinterTypes.Invoice, null);
            Assert.Matches("^," + Time + "$", ClientFixture.Statuses(ClientFixture.RunCommands("1,WT,Test,Receipt,"))[0]);
        }

        [Fact]
        public void EachCommandGetsAnAnswerAndBadOnesGetK1()
        {
            // Holds three commands separated by backticks. The lowercase name and the three-part
            // message each get the bare 1 answer, and the valid command still gets its status.
            var statuses = ClientFixture.Statuses(ClientFixture.RunCommands("1,WT,test,None,`1,WT,Test`1,WT,Test,None,"));
            Assert.Equal(3, statuses.Length);
            Assert.Equal("1", statuses[0]);
            Assert.Equal("1", statuses[1]);
            Assert.Matches("^," + Time + "$", statuses[2]);
        }

        [Fact]
        public void RawCommandPrintsItsBytesOnTheChosenPrinter()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // The print process inherits this variable, because a child started without the shell
            // gets its parent's environment.
            Environment.SetEnvironmentVariable("VELROREL_PRINTER_DIR", folder);
            ClientFixture.SetPrinter(Util.PrinterTypes.Receipt, "Receipt");

            // The commas in the data survive because the fifth part is kept whole. All characters
            // are ASCII, so data.Length is also its byte count.
            const string data = "\u001b@Total, 12,50\n\u001dV\u0000";
            Assert.Matches("^ok,", ClientFixture.Statuses(ClientFixture.RunCommands("42,WT,RawCommand,Receipt," + data))[0]);

            var file = new FileInfo(Path.Combine(folder, "Receipt.prn"));
            byte[] Printed(int length)
            {
                // Polls up to 300 times at 100 ms, about 30 seconds, refreshing the cached file
                // state until the file holds at least length bytes.
                for (int i = 0; i < 300 && !(file.Exists && file.Length >= length); i++, file.Refresh()) Thread.Sleep(100);
                return File.ReadAllBytes(file.FullName);
            }
            Assert.Equal(System.Text.Encoding.Default.GetBytes(data), Printed(data.Length));

            // A batch longer than the socket's buffer comes in fragments, and is printed whole.
            file.Delete();
            // The 25 header characters plus 5000 make 5025, sent as fragments of 4096 and 929 that
            // must be joined into one message with one reply.
            var batch = "42,WT,PrintBatch,Receipt," + new string('x', 5000);
            var replies = ClientFixture.SendInFragments(batch.Substring(0, 4096), batch.Substring(4096));
            Assert.Matches("^ok,", Assert.Single(ClientFixture.Statuses(Assert.Single(replies))));
            Assert.Equal(new string('x', 5000), System.Text.Encoding.Default.GetString(Printed(5000)));
        }

        [Fact]
        public void ShowPrintersBringsTheWindowUp()
        {
            var form = client.Form;
            form.Invoke((Action)(() => { form.WindowState = FormWindowState.Minimized; form.Hide(); }));

            ClientFixture.RunCommands("1,WT,ShowPrinters,None,");

            bool shown = false;
            // Polls on the UI thread for up to about 10 seconds, because window changes queued
            // with BeginInvoke take effect later.
            for (int i = 0; i < 100 && !shown; i++, Thread.Sleep(100))
                shown = (bool)form.Invoke((Func<bool>)(() => form.Visible && form.WindowState == FormWindowState.Normal));
            Assert.True(shown);
        }
    }
}
