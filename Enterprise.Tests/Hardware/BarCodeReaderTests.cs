using System.IO.Ports;
using System.Reflection;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Hardware;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// The serial barcode reader, set up as the register's barcode manager sets it up: a scan
    /// written on the line arrives as the reader's data event.
    /// </summary>
    public class BarCodeReaderTests
    {
        [Fact]
        public void AScanOnTheSerialLineArrivesAsReadData()
        {
            using (var line = new SerialPair(232))
            using (var reader = new Syrator.Hardware.BarCodeReader.BarCodeReader(NullLoggerFactory.Instance))
            {
                string scan = null;
                var scanned = new ManualResetEventSlim();
                reader.SetType(BarCodeReaderType.Serial, BarCodeReaderModel.Serial);
                // Mono's ReadExisting waits for data on an idle line (.NET's returns at once), so
                // the quiet that ends a scan needs a read timeout here.
                var server = typeof(Syrator.Hardware.BarCodeReader.BarCodeReader).GetField("_Server", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reader);
                ((SerialPort)server.GetType().GetProperty("serialPort").GetValue(server)).ReadTimeout = 10;
                reader.OnReadDataEvent += data => { scan = data; scanned.Set(); };
                Assert.True(reader.ActivateReader(new BarCodeReaderSettings { Port = 232 }));

                line.Write("0123456789012\r");

                Assert.True(scanned.Wait(3000), "no scan arrived");
                Assert.Equal("0123456789012\r", scan);
                reader.CloseReader();
            }
        }
    }
}
