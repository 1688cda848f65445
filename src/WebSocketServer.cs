using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace VelroRel
{
    /// <summary>
    /// A singleton type root web server.
    /// </summary>
    public static class WebSocketServer
    {
        private static HttpListener Listener;
        private static CancellationTokenSource SocketLoopTokenSource;
        private static CancellationTokenSource ListenerLoopTokenSource;
        private static FormPrimary formPrimary;

        private static int SocketCounter = 0;
        private static bool ServerIsRunning = true;
        private static string ApplicationExecutablePath = "";

        /// <summary>
        /// Gets the clients registry dictionary where the Key is the socket ID and the Value is the Client information.
        /// </summary>
        private static ConcurrentDictionary<int, ConnectedClient> Clients { get; } = new ConcurrentDictionary<int, ConnectedClient>();

        /// <summary>
        /// Start printing client.
        /// </summary>
        /// <param name="uriPrefix">The URI prefix where the listener will be listen to. i.e. http://localhost:8081/</param>
        public static void Start(string uriPrefix, FormPrimary _formPrimary, string _ApplicationExecutablePath)
        {
            SocketLoopTokenSource = new CancellationTokenSource();
            ListenerLoopTokenSource = new CancellationTokenSource();

            Listener = new HttpListener();
            Listener.Prefixes.Add(uriPrefix);
            Listener.Start();

            formPrimary = _formPrimary;
            ApplicationExecutablePath = _ApplicationExecutablePath;

            if (Listener.IsListening)
            {
                Showtext("Print client is ready.");
                Task.Run(async () => await ListenerProcessingLoopAsync().ConfigureAwait(false));
            }
            else
            {
                Showtext("Server failed/had error to start.");
            }
        }

        /// <summary>
        /// Stop the server.
        /// </summary>
        /// <returns>A <see cref="Task"/> that represents the <see langword="async"/> operation.</returns>
        public static async Task StopAsync()
        {
            if (Listener?.IsListening ?? false)
            {
                Showtext("Server is stopping.");
                ServerIsRunning = false;

                // Close all the client's sockets.
                await CloseAllSocketsAsync();

                ListenerLoopTokenSource.Cancel();

                Listener.Stop();
                Listener.Close();
            }
        }

        /// <summary>
        /// The listener process loop.
        /// </summary>
        /// <returns>A <see cref="Task"/> that represents the <see langword="async"/> operation.</returns>
        private static async Task ListenerProcessingLoopAsync()
        {
            var cancellationToken = ListenerLoopTokenSource.Token;

            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // AcceptWebSocketAsync() will cause GetContextAsync() to pick up WebSocket connection request. If regular HTTP connection then, it will let just simple HTTP communication.
                    var context = await Listener.GetContextAsync();

                    if (ServerIsRunning)
                    {
                        var origin = context.Request.Headers["Origin"];
                        if (origin != null && !Properties.Settings.Default.AllowedOrigins.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Contains(origin, StringComparer.OrdinalIgnoreCase))
                        {
                            // A page of a site that isn't allowed may not drive the printers.
                            context.Response.StatusCode = 403;
                            context.Response.Close();
                        }
                        else if (context.Request.IsWebSocketRequest)
                        {
                            HttpListenerWebSocketContext wsContext;
                            try
                            {
                                // Accept web socket connection request
                                wsContext = await context.AcceptWebSocketAsync(subProtocol: null);

                                // Increase socket ID
                                int socketId = Interlocked.Increment(ref SocketCounter);

                                // Create new client instance
                                var connectedClient = new ConnectedClient(socketId, wsContext.WebSocket);

                                // Add to the registry
                                Clients.TryAdd(socketId, connectedClient);

                                Showtext("New connection.");
                                Task.Run(async () => await SocketProcessingLoopAsync(connectedClient).ConfigureAwait(false));
                            }
                            catch (Exception)
                            {
                                // Server error if the web socket upgrade failed
                                context.Response.StatusCode = 500;
                                context.Response.StatusDescription = "WebSocket upgrade failed";
                                context.Response.Close();
                                continue;
                            }
                        }
                        else
                        {

                            // Not a websocket request on this port so just close that socket.
                            context.Response.StatusCode = 400;
                            context.Response.Close();
                        }
                    }
                    else
                    {
                        // Server shutting down
                        context.Response.StatusCode = 409;
                        context.Response.StatusDescription = "Server is shutting down";
                        context.Response.Close();
                        continue;
                    }
                }
            }
            catch (HttpListenerException e) when (ServerIsRunning)
            {
                Showtext("Error: " + e.Message);
                Util.ReportException(e);
            }
        }

        /// <summary>
        /// The socket receive and send loop.
        /// </summary>
        /// <param name="client">The connected client.</param>
        /// <returns>A <see cref="Task"/> that represents the <see langword="async"/> operation.</returns>
        private static async Task SocketProcessingLoopAsync(ConnectedClient client)
        {
            var socket = client.Socket;

            var loopToken = SocketLoopTokenSource.Token;

            try
            {
                var buffer = WebSocket.CreateServerBuffer(4096);
                var message = new System.IO.MemoryStream();

                // While loop in case data is tranferred in fragments
                while ((socket.State != WebSocketState.Closed) && (socket.State != WebSocketState.Aborted) && (!loopToken.IsCancellationRequested))
                {
                    // Wait the response.
                    var receiveResult = await socket.ReceiveAsync(buffer, loopToken);

                    // Stop if the loop was cancelled.
                    if (loopToken.IsCancellationRequested)
                    {
                        break;
                    }

                    // If client connection is closed.
                    if ((socket.State == WebSocketState.CloseReceived)
                     && (receiveResult.MessageType == WebSocketMessageType.Close))
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Acknowledge Close frame", CancellationToken.None);
                    }

                    // Not calling receive again if the client is disconnecting asap.
                    if (socket.State == WebSocketState.Open)
                    {
                        // Gather the fragments and run the commands once the whole message is in.
                        message.Write(buffer.Array, buffer.Offset, receiveResult.Count);
                        if (!receiveResult.EndOfMessage)
                        {
                            continue;
                        }
                        receiveResult = new WebSocketReceiveResult((int)message.Length, receiveResult.MessageType, true);
                        var wholeMessage = new ArraySegment<byte>(message.ToArray());
                        message.SetLength(0);

                        int feedbackLength;
                        byte[] bFeedback = RunCommands(wholeMessage, receiveResult, out feedbackLength);

                        Showtext(string.Format("Received {0} ({1} bytes).", receiveResult.MessageType, receiveResult.Count));

                        ArraySegment<byte> newBuffer = new ArraySegment<byte>(bFeedback, 0, feedbackLength);
                        await socket.SendAsync(newBuffer, receiveResult.MessageType, receiveResult.EndOfMessage, CancellationToken.None);
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                Util.DoLog("Error2: " + e.Message + ", " + e.StackTrace);
            }
            catch (Exception e)
            {
                Showtext(string.Format("Print client {0} error: ", client.SocketId) + e.Message);
                Util.ReportException(e);

                Util.DoLog("Error: " + e.Message + ", " + e.StackTrace);
            }
            finally
            {
                if (socket.State != WebSocketState.Closed)
                {
                    socket.Abort();
                }

                // Safely remove the client from the registry and dispose the web socket.
                if (Clients.TryRemove(client.SocketId, out _))
                {
                    socket.Dispose();
                }
            }
        }

        private static byte[] RunCommands(ArraySegment<byte> buffer, WebSocketReceiveResult receiveResult, out int feedbackLength)
        {
            // Make string out of requested buffer of bytes
            var requestText = Encoding.Default.GetString(buffer.Array, buffer.Offset, receiveResult.Count);
            if (requestText.Length >= receiveResult.Count)
            {
                requestText = requestText.Substring(0, receiveResult.Count); // match the received bytes exactly
            }

            // Split by command. Each command separated by back quote.
            var arrayCommand = requestText.Split(new[] { '`' }, StringSplitOptions.RemoveEmptyEntries);
            var sb = new StringBuilder();
            foreach (string text in arrayCommand)
            {
                string feedback = ProcessCommand(text);
                if (feedback == "")
                    feedback = "{ \"k\": 1 }";
                sb.Append(feedback);
            }

            feedbackLength = sb.Length;
            return Encoding.Default.GetBytes(sb.ToString());
        }

        private static string ProcessCommand(string text)
        {
            var feedback = "";
            // Message is comma delimited: 0. timestamp ticks, 1. sent by WR|WT, 2. Command e.g. print, invoice, test, showprinters, 3 - printer type: "" for none | none | receipt | invoice, 4 - raw command data

            string[] parts;
            string timestampTicks, sentBy;
            parts = Util.DecodeParts(text, out timestampTicks, out sentBy);

            if (parts.Length < 5) return feedback;
            string command = parts[2];
            string type = parts[3];
            string rawData = parts[4];

            Util.AutoPrintCommands autoPrintCommand;
            Util.PrinterTypes printerType;
            if (!Enum.TryParse(command, out autoPrintCommand)) return feedback;
            if (!Enum.TryParse(type, out printerType)) return feedback;

            string rawCommand = "";
            string msgResult = "";
            bool doRun = true;
            string strInvoiceOnly = "";
            string printerName = "";
            // Get the printer name from registry
            if (printerType != Util.PrinterTypes.None)
            {
                var r = Util.RegGetValue(printerType.ToString());
                if (r != null && r.ToString() != "")
                {
                    msgResult = "ok";
                    printerName = r.ToString();
                }
                else
                {
                    if (printerType == Util.PrinterTypes.Receipt && autoPrintCommand == Util.AutoPrintCommands.Test)
                    {
                        r = Util.RegGetValue(Util.PrinterTypes.Invoice.ToString());
                        if (r != null && r.ToString() != "")
                        {
                            msgResult = "ok";
                            printerName = r.ToString();
                            strInvoiceOnly = ",invoiceonly";
                        }
                    }
                }
            }
            switch (autoPrintCommand)
            {
                case Util.AutoPrintCommands.Test:
                    doRun = false;
                    break;
                case Util.AutoPrintCommands.ShowPrinters:
                    doRun = false;
                    formPrimary.ShowForm();
                    break;
                case Util.AutoPrintCommands.PrintBatch:
                case Util.AutoPrintCommands.RawCommand:
                    rawCommand = rawData;
                    break;
            }

            var crypt = new JCrypt();
            Util.DoLog(string.Format("cmd: {0}, {1}, {2}, {3}, {4}", autoPrintCommand, printerName, rawCommand, timestampTicks, sentBy));

            if (doRun)
            {
                var printRun = new PrintRun();
                printRun.LaunchPrintProcess(timestampTicks, rawCommand, printerName, ApplicationExecutablePath);
            }

            feedback = crypt.Encrypt(string.Format("{0},{1:yyyy-MM-dd HH:mm:ss}{2}", msgResult, DateTime.Now, strInvoiceOnly));

            return "{ \"k\": \"" + "BradetixAutoPrint" + "," + feedback + "\" }";
        }


        /// <summary>
        /// Closes all sockets registered in the client registry in a <see cref="WebSocketCloseStatus.NormalClosure"/> manner.
        /// </summary>
        /// <returns>A <see cref="Task"/> that represents the <see langword="async"/> operation.</returns>
        private static async Task CloseAllSocketsAsync()
        {
            var disposeQueue = new System.Collections.Generic.List<WebSocket>(Clients.Count);
            while (Clients.Count > 0)
            {
                var client = Clients.FirstOrDefault().Value;
                if (client == null) continue; // its socket loop removed it meanwhile
                if (client.Socket.State == WebSocketState.Open)
                {
                    var timeout = new CancellationTokenSource(2500);

                    try
                    {
                        // Close gracefully.
                        await client.Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closing", timeout.Token);
                    }
                    catch (OperationCanceledException e)
                    {
                        Util.ReportException(e);

                        // Safely ignore.
                    }
                }

                // Clean up.
                if (Clients.TryRemove(client.SocketId, out _))
                {
                    disposeQueue.Add(client.Socket);
                }

                Showtext(string.Format("Print client de-activated: {0}", client.SocketId));
            }

            SocketLoopTokenSource.Cancel();

            foreach (var disposable in disposeQueue)
            {
                disposable.Dispose();
            }
        }

        private static void Showtext(string text)
        {
            formPrimary.ShowText(text);

            if (text.ToLower().IndexOf("error") != -1)
                Util.DoLog(text);
        }
    }
}
