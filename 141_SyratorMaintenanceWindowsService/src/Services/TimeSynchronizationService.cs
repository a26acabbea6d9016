/*
 * Sets the Windows system clock from time-synchronization messages delivered by the interprocess
 * router. StartListening subscribes the handler, which converts the message's server time into a
 * SYSTEMTIME struct and passes it to the Win32 SetSystemTime call; StopListening unsubscribes.
 * Failures are logged and swallowed, so a bad message leaves the clock unchanged.
 */
namespace Syrator.Maintenance.WindowsService.Services
{
    #region Using Statements

    using System;
    using System.Runtime.InteropServices;
    using Syrator.Maintenance.WindowsService.CustomEvents;
    using Syrator.Maintenance.WindowsService.Interfaces;
    using Microsoft.Extensions.Logging;
    using Pos.InterprocessCommunication.Messages;

    #endregion Using Statements

    internal class TimeSynchronizationService : ITimeSynchronizationService
    {
        #region Fields

        private readonly IInterprocessMessageRouter _interprocessMessageQueueRouter;
        private readonly ILoggerWrapper<TimeSynchronizationService> _logger;

        #endregion Fields

        #region Constructors

        public TimeSynchronizationService(
            ILoggerWrapper<TimeSynchronizationService> logger,
            IInterprocessMessageRouter interprocessMessageQueueRouter)
        {
            _logger = logger;

            _interprocessMessageQueueRouter = interprocessMessageQueueRouter;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the failure code after a false return.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        private static extern bool SetSystemTime(ref SYSTEMTIME theDateTime);

        private static void DateTimeToSystemTime(DateTime time, out SYSTEMTIME systemTime)
        {
            // Copies each component as-is with no Kind conversion, while SetSystemTime interprets
            // the struct as UTC. Every value fits in a short; year 9999 and millisecond 999 are
            // the largest.
            systemTime = new SYSTEMTIME
            {
                wDay = (short)time.Day,
                wDayOfWeek = (short)time.DayOfWeek,
                wHour = (short)time.Hour,
                wMilliseconds = (short)time.Millisecond,
                wMinute = (short)time.Minute,
                wMonth = (short)time.Month,
                wSecond = (short)time.Second,
                wYear = (short)time.Year
            };
        }

        private void OnTimeSynchronizationMessageReceived(
            object sender,
            TimeSynchronizationMessageEventArgs timeSynchronizationMessageEventArgs)
        {
            var message = timeSynchronizationMessageEventArgs.Message;

            SynchronizeClientServerTime(message);
        }

        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/windows/desktop/ms724942(v=vs.85).aspx for reference.
        /// </summary>
        /// <param name="time">System Date and Time Value</param>
        private static void SetSystemTime(DateTime time)
        {
            SYSTEMTIME systemTime;

            DateTimeToSystemTime(time, out systemTime);

            if (!SetSystemTime(ref systemTime))
            {
                // Error 1314 becomes a SecurityException; any other code becomes a Win32Exception
                // carrying that code. Both reach the catch in SynchronizeClientServerTime.
                int lastWin32Error = Marshal.GetLastWin32Error();

                if (lastWin32Error == 1314)
                {
                    throw new System.Security.SecurityException();
                }

                throw new System.ComponentModel.Win32Exception(lastWin32Error);
            }
        }

        public void StartListening()
        {
            // Removing before adding keeps repeated calls from attaching the handler twice;
            // removing an absent handler does nothing.
            _interprocessMessageQueueRouter.TimeSynchronizationMessageReceived -= OnTimeSynchronizationMessageReceived;
            _interprocessMessageQueueRouter.TimeSynchronizationMessageReceived += OnTimeSynchronizationMessageReceived;
        }

        public void StopListening()
        {
            _interprocessMessageQueueRouter.TimeSynchronizationMessageReceived -= OnTimeSynchronizationMessageReceived;
        }

        /// <summary>
        /// Runs on the router's callback; any exception from conversion or the native call is
        /// logged and not rethrown.
        /// </summary>
        private void SynchronizeClientServerTime(TimeSynchronizationMessage message)
        {
            try
            {
                _logger.LogInformation($"Maintenance service is updating the local clock.");

                SetSystemTime(message.ServerTime);
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"FAILED to SET LOCAL TIME due to exception");
            }
        }

        #endregion Methods

        /// <summary>
        /// Field order and short width follow the Win32 SYSTEMTIME layout, which the call reads by
        /// position; the struct's default sequential layout keeps that order.
        /// </summary>
        private struct SYSTEMTIME
        {
            public short wYear;
            public short wMonth;
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }
    }
}
