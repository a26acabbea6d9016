using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// Two linked pseudo-terminals made by socat: the program opens "COM{n}" (a link in the
    /// current directory, where Mono's serial port looks for that name), the test plays the device
    /// on the other end.
    /// </summary>
    internal sealed class SerialPair : IDisposable
    {
        private readonly Process _socat;

        public SerialPair(uint port)
        {
            PortLink = Path.Combine(Environment.CurrentDirectory, "COM" + port);
            DeviceLink = PortLink + "-device";
            File.Delete(PortLink);
            File.Delete(DeviceLink);
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={PortLink} pty,raw,echo=0,link={DeviceLink}") { UseShellExecute = false });
            for (var i = 0; i < 100 && !(File.Exists(PortLink) && File.Exists(DeviceLink)); i++)
            {
                Thread.Sleep(50);
            }
            Device = new SerialPort { PortName = DeviceLink, ReadTimeout = 3000 };
            Device.Open();
        }

        public string PortLink { get; }

        public string DeviceLink { get; }

        /// <summary>The device's end of the line.</summary>
        public SerialPort Device { get; }

        /// <summary>What the program sent, up to and with <paramref name="end"/> (waits at most 3 s a byte).</summary>
        public string ReadUntil(string end)
        {
            var text = new StringBuilder();
            try
            {
                while (!text.ToString().EndsWith(end))
                {
                    text.Append((char)Device.ReadByte());
                }
            }
            catch (TimeoutException)
            {
            }
            return text.ToString();
        }

        public void Write(string text)
        {
            Device.Write(text);
        }

        public void Dispose()
        {
            Device.Dispose();
            _socat.Kill();
            _socat.WaitForExit();
            _socat.Dispose();
            File.Delete(PortLink);
            File.Delete(DeviceLink);
        }
    }
}
