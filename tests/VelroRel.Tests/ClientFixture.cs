/*
 * Shared xUnit fixture that runs one FormPrimary on its own STA thread, so the server its Load
 * starts serves every test in the Client collection; Dispose closes the window. Its helpers reach
 * the server's private RunCommands, SocketProcessingLoopAsync and ApplicationExecutablePath, and
 * JCrypt's Key and IV, by reflection, so renaming those members breaks the tests. FragmentSocket
 * feeds the socket loop one message split into fragments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace VelroRel.Tests
{
    /// <summary>
    /// The program's window on a UI thread of its own, its server started by its Load.
    /// </summary>
    public class ClientFixture : IDisposable
    {
        public FormPrimary Form;

        public ClientFixture()
        {
            // Load handlers run in the order they were added, and FormPrimary_Load was attached in
            // InitializeComponent, so by the time this event is set the server has already been
            // started.
            var loaded = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                Form = new FormPrimary();
                Form.Load += (s, e) => loaded.Set();
                Application.Run(Form);
            });
            // WinForms needs an STA thread, and as a background thread it does not keep the test
            // host alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(loaded.Wait(30000));

            // The print process is this program, not the test host.
            typeof(WebSocketServer).GetField("ApplicationExecutablePath", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, typeof(FormPrimary).Assembly.Location);
        }

        public static void SetPrinter(Util.PrinterTypes type, string name)
        {
            using (var key = Registry.CurrentUser.CreateSubKey("Software\\VelroRel"))
            {
                if (name == null) key.DeleteValue(type.ToString(), false);
                else key.SetValue(type.ToString(), name);
            }
        }

        /// <summary>
        /// Hand a message to the server as its socket loop does.
        /// </summary>
        public static string RunCommands(string message)
        {
            var bytes = Encoding.Default.GetBytes(message);
            // Reflection writes the method's by-ref int back into args[2], which then holds the
            // number of reply bytes to decode.
            var args = new object[] { new ArraySegment<byte>(bytes), new WebSocketReceiveResult(bytes.Length, WebSocketMessageType.Text, true), 0 };
            var reply = (byte[])typeof(WebSocketServer).GetMethod("RunCommands", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            return Encoding.Default.GetString(reply, 0, (int)args[2]);
        }

        /// <summary>
        /// Hand a message to the server's socket loop in the given fragments, and return its replies.
        /// </summary>
        public static string[] SendInFragments(params string[] fragments)
        {
            var socket = new FragmentSocket(fragments);
            var loop = typeof(WebSocketServer).GetMethod("SocketProcessingLoopAsync", BindingFlags.NonPublic | BindingFlags.Static);
            ((Task)loop.Invoke(null, new object[] { new ConnectedClient(0, socket) })).Wait();
            return socket.Sent.ToArray();
        }

        /// <summary>
        /// A client's socket that sends one message in fragments, then closes.
        /// </summary>
        class FragmentSocket : WebSocket
        {
            readonly Queue<byte[]> fragments;
            WebSocketState state = WebSocketState.Open;
            public readonly List<string> Sent = new List<string>();

            public FragmentSocket(string[] fragments) => this.fragments = new Queue<byte[]>(fragments.Select(Encoding.Default.GetBytes));

            public override WebSocketState State => state;
            public override WebSocketCloseStatus? CloseStatus => null;
            public override string CloseStatusDescription => null;
            public override string SubProtocol => null;

            /// <summary>
            /// Each call copies the next fragment into the buffer at its offset and marks end of
            /// message only on the last one. Once the queue is empty, it reports a Close message
            /// and the state CloseReceived.
            /// </summary>
            public override Task<WebSocketReceiveResult> ReceiveAsync(ArraySegment<byte> buffer, CancellationToken token)
            {
                if (fragments.Count == 0)
                {
                    state = WebSocketState.CloseReceived;
                    return Task.FromResult(new WebSocketReceiveResult(0, WebSocketMessageType.Close, true));
                }
                var fragment = fragments.Dequeue();
                fragment.CopyTo(buffer.Array, buffer.Offset);
                return Task.FromResult(new WebSocketReceiveResult(fragment.Length, WebSocketMessageType.Text, fragments.Count == 0));
            }

            /// <summary>
            /// Records each reply as text so that SendInFragments can return them.
            /// </summary>
            public override Task SendAsync(ArraySegment<byte> buffer, WebSocketMessageType type, bool end, CancellationToken token)
            {
                Sent.Add(Encoding.Default.GetString(buffer.Array, buffer.Offset, buffer.Count));
                return Task.FromResult(0);
            }

            public override Task CloseOutputAsync(WebSocketCloseStatus status, string description, CancellationToken token) => Task.FromResult(state = WebSocketState.Closed);
            public override Task CloseAsync(WebSocketCloseStatus status, string description, CancellationToken token) => CloseOutputAsync(status, description, token);
            public override void Abort() => state = WebSocketState.Aborted;
            public override void Dispose() { }
        }

        /// <summary>
        /// Decrypt each answer's status as the web page does.
        /// </summary>
        public static string[] Statuses(string reply)
        {
            var key = (byte[])typeof(JCrypt).GetField("Key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var iv = (byte[])typeof(JCrypt).GetField("IV", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Splits the reply on the marker that starts each answer. An answer of exactly 1 is
            // kept as "1"; otherwise the text after the first comma, trimmed of trailing spaces,
            // braces and quotes, is Base64-decoded and decrypted with JCrypt's key and IV.
            return reply.Split(new[] { "{ \"k\": " }, StringSplitOptions.RemoveEmptyEntries).Select(k =>
            {
                if (k == "1 }") return "1";
                var cipher = Convert.FromBase64String(k.Substring(k.IndexOf(',') + 1).TrimEnd(' ', '}', '"'));
                using (var aes = Aes.Create())
                    return Encoding.UTF8.GetString(aes.CreateDecryptor(key, iv).TransformFinalBlock(cipher, 0, cipher.Length));
            }).ToArray();
        }

        public void Dispose()
        {
            // Close runs on the UI thread, which raises FormClosing to stop the server and ends
            // Application.Run on the fixture's thread.
            Form.Invoke((Action)Form.Close);
        }
    }

    /// <summary>
    /// Both test classes join this collection, so they share one fixture and one server, and xUnit
    /// runs them one at a time.
    /// </summary>
    [CollectionDefinition("Client")]
    public class ClientCollection : ICollectionFixture<ClientFixture>
    {
    }
}
