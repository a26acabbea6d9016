/*
 * Drives the scale, label printer and customer display through their server classes over a serial
 * port whose other end the test holds as a SerialPair, so each test can read what the device would
 * receive and write the device's replies. Where a call waits for an answer, a separate thread
 * plays the device in the order the server speaks: it reads a whole command and then writes the
 * reply. The test joins that thread to prove every exchange happened. Each test takes its own port
 * number, so no two pairs share a line.
 */
using System.Globalization;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Hardware;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// The serial scale and customer display, each driven through its server as the register's
    /// device managers drive it, against a device played on a pseudo-terminal pair.
    /// </summary>
    public class SerialDeviceTests
    {
        [Fact]
        public void ScaleReportsTheWeightAndAMotionError()
        {
            // The pair is disposed at the end of the block, after the scale has been closed.
            using (var line = new SerialPair(218))
            {
                var scale = new MettlerToledoScale();
                scale.Initialize(new ScaleSettings { ComPort = 218, BaudRate = 9600 });
                scale.Open();
                string weighCommand = null, tareCommand = null;
                // GetWeight and Tare block until a reply arrives, so the device answers from its
                // own thread; reading each command first keeps every reply after the request it
                // belongs to.
                var device = new Thread(() =>
                {
                    weighCommand = line.ReadUntil("\n");
                    // A weight framed by STX and a carriage return, which GetWeight must return as
                    // 1.25.
                    line.Write("\u00021.25\r");
                    tareCommand = line.ReadUntil("\n");
                    // This is the reply the test pairs with the ScaleInMotionException from Tare.
                    line.Write("\u0002?\u0001\r");
                });
                device.Start();

                Assert.Equal(1.25m, scale.GetWeight());
                Assert.Throws<ScaleInMotionException>(() => scale.Tare(2.5m));
                // Waits at most three seconds; false means the scale never sent one of its two
                // commands.
                Assert.True(device.Join(3000));
                scale.Close();
                Assert.Equal("W\n", weighCommand);
                // The tare weight goes out as hundredths padded to five digits: 2.5 becomes 250,
                // written as 00250.
                Assert.Equal("T00250\n", tareCommand);
            }
        }

        [Fact]
        public void ScaleReadsAndTaresTheSameWhereTheCommaIsTheDecimalPoint()
        {
            // The thread's culture is saved here and restored in finally, so later tests on this
            // thread keep their own culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            // In this culture the comma is the decimal separator and the dot groups thousands, so
            // reading or formatting with the current culture would not give 1.25 or 00250.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var line = new SerialPair(220))
                {
                    var scale = new MettlerToledoScale();
                    scale.Initialize(new ScaleSettings { ComPort = 220, BaudRate = 9600 });
                    scale.Open();
                    string tareCommand = null;
                    var device = new Thread(() =>
                    {
                        line.ReadUntil("\n");
                        line.Write("\u00021.25\r");
                        tareCommand = line.ReadUntil("\n");
                        line.Write("\u0002?\u0001\r");
                    });
                    device.Start();

                    Assert.Equal(1.25m, scale.GetWeight());
                    Assert.Throws<ScaleInMotionException>(() => scale.Tare(2.5m));
                    Assert.True(device.Join(3000));
                    scale.Close();
                    Assert.Equal("T00250\n", tareCommand);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LabelPrinterPrintsItsFirstLabel()
        {
            using (var line = new SerialPair(221))
            {
                var printer = (ILabelPrinterServer)PrinterServerFactory.Create(NullLoggerFactory.Instance, PrinterServerType.Epson_TM_L90, PrinterServerInterfaceType.Serial, 42);
                printer.Initialize(new PrinterServerSettings { ComPort = 221, BaudRate = 9600, DataBits = 8 });
                // Width and Height are set before anything is printed.
                printer.Width = 2;
                printer.Height = 1;
                // Status request (DLE EOT 2) on open: answer "online".
                var device = new Thread(() => { line.ReadUntil("\u0010\u0004\u0002"); line.Write("\u0012"); });
                // The device thread starts before Open, because Open waits for the answer to its
                // status request.
                device.Start();
                printer.Open();
                Assert.True(device.Join(3000));

                printer.PrintText("Burger");
                printer.SendBuffer();

                // Other bytes arrive before the text, so only the tail of what arrives is checked.
                Assert.EndsWith("Burger", line.ReadUntil("Burger"));
                printer.Close();
            }
        }

        [Fact]
        public void CustomerDisplayShowsTwoLines()
        {
            using (var line = new SerialPair(219))
            {
                var display = new CD5220CustomerDisplay();
                display.Initialize(new CustomerDisplaySettings { ComPort = 219, BaudRate = 9600, DisplayWidth = 20 });
                display.Open();
                display.UpdateDisplay("Burger", "Total 9.99");

                // The display is cleared with a form feed, then each line follows its own ESC Q
                // prefix and ends with a carriage return; the lines are sent unpadded even though
                // the width is 20.
                Assert.Equal("\f\u001bQABurger\r\u001bQBTotal 9.99\r", line.ReadUntil("9.99\r"));
                display.Close();
            }
        }
    }
}
