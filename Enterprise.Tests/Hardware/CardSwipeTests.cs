/*
 * Checks card swipe handling in two ways. First, the static parser splits one raw swipe string
 * into its three tracks, finding each by its sentinels. Second, a serial reader that is activated,
 * closed and activated again still delivers a single swipe exactly once. Before activation, the
 * second test uses reflection to reach the reader's private server and set a read timeout on its
 * serial port.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Hardware;
using Syrator.Hardware.Msr;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// A raw card swipe (as the keyboard-wedge and serial readers collect it) split into its
    /// tracks.
    /// </summary>
    public class CardSwipeTests
    {
        [Fact]
        public void SplitsASwipeIntoTracks()
        {
            // Track 1 opens with %, track 2 with ; and track 3 with +, and each closes at ?. The
            // sentinels are stripped from the returned values.
            MagCardHelper.Parse("%B4111111111111111^DOE/JOHN^2512101?;4111111111111111=2512101?+0123456789?", out var track1, out var track2, out var track3);
            Assert.Equal("B4111111111111111^DOE/JOHN^2512101", track1);
            Assert.Equal("4111111111111111=2512101", track2);
            Assert.Equal("0123456789", track3);

            // A track 1 of %E? comes back as an empty string, while track 2 in the same swipe is
            // still parsed.
            MagCardHelper.Parse("%E?;6012345678=4912?", out track1, out track2, out track3);
            Assert.Equal(string.Empty, track1);
            Assert.Equal("6012345678=4912", track2);
        }

        [Fact]
        public void ASerialReaderClosedAndActivatedAgainReportsEachSwipeOnce()
        {
            using (var line = new SerialPair(241))
            using (var reader = new MagStripeReader(NullLogger.Instance))
            {
                var swipes = new List<string>();
                var swiped = new SemaphoreSlim(0);
                reader.SetType(MagStripeType.Serial, MagStripeModel.Serial);
                // Mono's ReadExisting waits for data on an idle line (.NET's returns at once), so
                // the quiet that ends a swipe needs a read timeout here.
                var server = typeof(MagStripeReader).GetField("m_MagStripeServer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reader);
                ((SerialPort)server.GetType().GetProperty("serialPort").GetValue(server)).ReadTimeout = 10;
                // The handler runs off the test thread, so the list is locked. The semaphore lets
                // the test block until the first swipe arrives.
                reader.OnReadDataEvent += (track1, track2, track3) => { lock (swipes) swipes.Add(track2); swiped.Release(); };
                var settings = new MagStripeSettings { Port = 241 };
                Assert.True(reader.ActivateReader(settings));
                reader.CloseReader();
                Assert.True(reader.ActivateReader(settings));

                line.Write(";4111111111111111=2512101?");

                Assert.True(swiped.Wait(3000), "no swipe arrived");
                // The extra pause gives any duplicate report time to land. A reader left running
                // by the first activation would show up here as a second entry.
                Thread.Sleep(300);
                Assert.Equal(new[] { "4111111111111111=2512101" }, swipes);
                reader.CloseReader();
            }
        }
    }
}
