/*
 * Drives a caller ID device end to end. A background thread waits, then writes one caller line and
 * one status line to the serial pair, while the main thread initializes the device on the same
 * port number. The device is subscribed before Initialize and closed only after the writer thread
 * is joined. The test then expects exactly two events, in the order the lines were written.
 */
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Hardware;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// A Rochelle caller ID unit on a serial line: its caller line and its status line become
    /// caller ID events.
    /// </summary>
    public class CallerIdTests
    {
        [Fact]
        public void CallAndRingReportedOnTheSerialLineBecomeEvents()
        {
            using (var line = new SerialPair(217))
            {
                var device = new CallerIdDevice(NullLogger.Instance);
                device.SetType(CallerIdType.Rochelle2045);
                var events = new List<CallerIdData>();
                device.OnCalledIdDeviceEvent += events.Add;
                var unit = new Thread(() =>
                {
                    // The pause lets Initialize open port 217 before any text is written to the
                    // line.
                    Thread.Sleep(200);
                    line.Write("+1,1-555-123-4567,DOE JOHN,2\r\n+2,2,3\r\n");
                });
                unit.Start();

                device.Initialize(new CallerIdSettings { Port = 217 });
                unit.Join();
                device.Close();

                Assert.Equal(2, events.Count);
                Assert.Equal(CallerIdEventType.CallerIdData, events[0].EventType);
                // The leading 1 and the dashes of 1-555-123-4567 are dropped, and the upper-case
                // name comes back title-cased.
                Assert.Equal("5551234567", events[0].PhoneNumber);
                Assert.Equal("Doe John", events[0].CallerName);
                Assert.Equal(2, events[0].LineNumber);
                Assert.Equal(CallerIdEventType.StatusUpdated, events[1].EventType);
                Assert.Equal(PhoneLineStatusCode.Ringing, events[1].Status);
                Assert.Equal(3, events[1].LineNumber);
            }
        }
    }
}
