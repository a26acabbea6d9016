using Syrator;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Syrator.Hardware
{
    /// <summary>
    /// Simulated device that cycles through four canned callers on lines 1 to 4, with no serial
    /// port.
    /// </summary>
    public class CalledIdEmulator : CallerIdServer
    {
        private readonly ILogger _logger;

        /// <summary>
        /// default constructor
        /// </summary>
        public CalledIdEmulator(ILogger logger)
        {
            _logger = logger;
        }

        public override bool Close()
        {
            _shutdown = true;
            return true;
        }

        public override void Initialize(CallerIdSettings settings)
        {
            //spin up thread to simulate caller information over time
            _shutdown = false;
            Thread t = new Thread(Start);
            t.IsBackground = true;
            // The simulation runs on its own thread, so Initialize returns at once.
            t.Start(this); 
        }

        /// <summary>
        /// Simulates an inbound caller id event every few seconds.
        /// </summary>
        private static void Start(Object data)
        {
            CalledIdEmulator c = (CalledIdEmulator)data;
            int line = 1;
            List<string> callerName = new List<string>();
            List<string> callerId = new List<string>();

            callerName.Add("Joe Smith");
            callerName.Add("Mary Johnson");
            callerName.Add("Jack Jones");
            callerName.Add("Bob Smith");

            callerId.Add("5555555555");
            callerId.Add("5555555555");
            callerId.Add("5555555555");
            callerId.Add("5555555555");

            // The flag is static and set by Close, so every emulator loop runs until Close is
            // called or the process ends.
            while (!Volatile.Read(ref _shutdown))    //keep looping
            {
                //send setup event
                CallerIdData cd = new CallerIdData
                {
                    CallerName = callerName[line - 1],
                    EventType = CallerIdEventType.CallerIdData,
                    LineNumber = line,    
                    PhoneNumber = callerId[line - 1], 
                    Status = PhoneLineStatusCode.ICLID,
                };
                // Each cycle posts an occupied event for the current line, then five seconds later
                // clears a line.
                c.PostData(cd);

                //sleep before sending reset event
                Thread.Sleep(5000);
                // The line cleared is the one before the current line, wrapping so that line 1
                // clears line 4, e.g. line 3 clears line 2.
                int lineToClear = line - 1;
                if (lineToClear == 0)
                {
                    lineToClear = 4;
                }
                cd = new CallerIdData
                {
                    CallerName = string.Empty,
                    EventType = CallerIdEventType.CallerIdData,
                    LineNumber = lineToClear,
                    PhoneNumber = string.Empty,
                    Status = PhoneLineStatusCode.Idle
                };
                c.PostData(cd);

                //sleep for 10 seconds before next entry
                Thread.Sleep(10000);
                // After a ten second pause the next line is used, going 1, 2, 3, 4, then back to
                // 1.
                line++;
                if (line == 5)
                    line = 1;
            }
        }

        /// <summary>
        /// Opens the server.
        /// </summary>
        public override void Open()
        { }

        private static bool _shutdown = false; 
    }
}
