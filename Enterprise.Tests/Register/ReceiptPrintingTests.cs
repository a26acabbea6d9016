using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Register;
using Pos.Windows;
using Pos.Windows.Ordering.Printing;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>
    /// A receipt printed at the register: the ordering layer hands the job to the register's client,
    /// whose print queue sends it through the print helper to the terminal's network Epson printer
    /// (a loopback listener on the printer port, answering its status requests).
    /// </summary>
    [Collection("Short connect timeouts")]
    public class ReceiptPrintingTests
    {
        [Fact]
        public void AReceiptJobPrintsThroughTheQueueOnTheNetworkPrinter()
        {
            var clientInterface = new ClientInterface { CurrentTerminalId = 1 };
            clientInterface.Printers.Add(9, new Printer { Id = 9, Name = "Front", Model = PrinterModel.Epson_TM_T88, InterfaceType = InterfaceType.Ethernet, TcpIpAddress = "127.0.0.1", Width = 42 });
            new RegisterClient(Guid.NewGuid(), "Register", null, null, NullLoggerFactory.Instance, clientInterface);
            var listener = new TcpListener(IPAddress.Loopback, 9100);
            var received = new List<byte>();
            var printer = StartPrinter(listener, received);
            try
            {
                var job = new PrintJob(1, 9);
                job.AddCenteredLine("Receipt");
                job.AddLeftAndRightLine("Total", "9.99");
                job.AddCut();
                new OrderingPrintService(null).PrintJob(job, DateTime.Now.AddMinutes(1));
                Assert.True(printer.Join(10000));
            }
            finally
            {
                listener.Stop();
            }

            var text = Encoding.ASCII.GetString(received.ToArray());
            Assert.Contains("Receipt\n", text);
            Assert.Contains("Total" + new string(' ', 33) + "9.99\n", text);
        }

        /// <summary>
        /// The network printer: takes one connection on the listener, keeps what it is sent and
        /// answers each status request (DLE EOT n) as ready.
        /// </summary>
        internal static Thread StartPrinter(TcpListener listener, List<byte> received)
        {
            ThreadPool.GetMinThreads(out var workers, out var io);
            ThreadPool.SetMinThreads(Math.Max(workers, 64), Math.Max(io, 64));
            Listen(listener);
            var printer = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    for (int b; (b = stream.ReadByte()) >= 0;)
                    {
                        received.Add((byte)b);
                        var n = received.Count;
                        if (n >= 3 && received[n - 3] == 0x10 && received[n - 2] == 0x04)
                        {
                            stream.WriteByte(0x12);
                        }
                    }
                }
            });
            printer.Start();
            return printer;
        }

        /// <summary>
        /// Listens on the printer's port, which the code fixes (047): another test run on this
        /// machine may hold it for a while, so this waits for it (two minutes at most).
        /// </summary>
        internal static void Listen(TcpListener listener)
        {
            for (var waited = 0; ; waited += 100)
            {
                try
                {
                    listener.Start();
                    return;
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.AddressAlreadyInUse && waited < 120000)
                {
                    listener.Stop();
                    Thread.Sleep(100);
                }
            }
        }
    }
}
