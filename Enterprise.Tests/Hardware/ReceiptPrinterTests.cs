using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Hardware;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>Tests whose loopback connects wait only briefly, run apart from the others, which would starve them.</summary>
    [CollectionDefinition("Short connect timeouts", DisableParallelization = true)]
    public class ShortConnectTimeoutsCollection
    {
    }

    /// <summary>
    /// A receipt printed and the drawer kicked through a network Epson printer: a loopback
    /// listener on the printer port stands in for the printer and answers its status requests.
    /// </summary>
    [Collection("Short connect timeouts")]
    public class ReceiptPrinterTests
    {
        private static List<byte> RunPrinter(TcpListener listener)
        {
            var received = new List<byte>();
            using (var client = listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                int b;
                while ((b = stream.ReadByte()) >= 0)
                {
                    lock (received)
                    {
                        received.Add((byte)b);
                        var n = received.Count;
                        // Status request (DLE EOT n): answer "online", no door or paper bits.
                        if (n >= 3 && received[n - 3] == 0x10 && received[n - 2] == 0x04)
                        {
                            stream.WriteByte(0x12);
                        }
                    }
                }
            }
            return received;
        }

        [Fact]
        public void PrintsAReceiptAndKicksTheDrawer()
        {
            // The printer's connect waits 500 ms for a thread-pool callback; keep the pool from
            // being starved by the tests running beside this one.
            ThreadPool.GetMinThreads(out var workers, out var io);
            ThreadPool.SetMinThreads(System.Math.Max(workers, 64), System.Math.Max(io, 64));
            var listener = new TcpListener(IPAddress.Loopback, 9100);
            Enterprise.Tests.Register.ReceiptPrintingTests.Listen(listener);
            List<byte> received = null;
            var printerThread = new Thread(() => received = RunPrinter(listener));
            printerThread.Start();
            try
            {
                var printer = (IReceiptPrinterServer)PrinterServerFactory.Create(NullLoggerFactory.Instance, PrinterServerType.Epson_TM_T88, PrinterServerInterfaceType.Ethernet, 42);
                printer.Initialize(new PrinterServerSettings { Location = "127.0.0.1" });
                printer.Open();
                printer.PrintCenteredLine("Receipt");
                printer.PrintLeftRight("Total", "9.99");
                printer.Cut();
                printer.SendBuffer();
                printer.OpenDrawer(1);
                printer.Close();
                Assert.True(printerThread.Join(5000));
            }
            finally
            {
                listener.Stop();
            }

            var text = Encoding.ASCII.GetString(received.ToArray());
            Assert.Contains("Receipt\n", text);
            Assert.Contains("Total" + new string(' ', 33) + "9.99\n", text);
            var bytes = received.ToArray();
            Assert.True(Contains(bytes, new byte[] { 0x1B, 0x61, 0x01 }), "centered");
            Assert.True(Contains(bytes, new byte[] { 0x1D, 0x56, 0x00 }), "cut");
            Assert.True(Contains(bytes, new byte[] { 0x1B, 0x70, 0x00, 0xF0, 0xF0 }), "drawer kick");
        }

        private static bool Contains(byte[] data, byte[] part)
        {
            return Enumerable.Range(0, data.Length - part.Length + 1).Any(i => data.Skip(i).Take(part.Length).SequenceEqual(part));
        }
    }
}
