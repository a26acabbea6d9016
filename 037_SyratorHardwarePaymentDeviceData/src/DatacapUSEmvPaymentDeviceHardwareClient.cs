/*
 * Wraps a COM component, created from a fixed class ID, that takes an XML request string and
 * returns an XML reply string. Initialize must run before SendRequest, because the dynamic
 * component field stays null until then. SendRequest logs the request, runs the call on a
 * background task under a bounded wait, and logs either the reply or the timeout.
 */
namespace Syrator.Hardware.PaymentDevice.DatacapUSEmv
{
    using System;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Core;
    using Microsoft.Extensions.Logging;

    internal class DatacapUSEmvPaymentDeviceHardwareClient : PaymentDeviceHardwareClient
    {
        /// <summary>
        /// Wait limits in milliseconds: 10 seconds for a pad reset and 180 seconds for every other
        /// request.
        /// </summary>
        private const int PadResetWaitingTimeOut = 10000;
        private const int TimeOutAwaitingResponse = 180000;

        private static readonly Guid _dsiEmvClientXClassId = new Guid("F17CF553-1802-4450-92E1-469A0544FD63");

        private dynamic _dsiEmvClientX;

        public DatacapUSEmvPaymentDeviceHardwareClient(ILogger logger) : base(logger)
        {
        }

        internal void Initialize()
        {
            _dsiEmvClientX = Activator.CreateInstance(Type.GetTypeFromCLSID(_dsiEmvClientXClassId));
        }

        internal XDocument SendRequest(XDocument document, bool isEmvPadReset = false)
        {
            LogInformation(document);

            XDocument response = null;
            try
            {
                // Running the call on a task lets the wait below be bounded; on timeout the task
                // is not cancelled.
                var responseTask = Task.Factory.StartNew(() => _dsiEmvClientX.ProcessTransaction(document.ToString()));
                dynamic taskResult;
                if (isEmvPadReset ? responseTask.Wait(PadResetWaitingTimeOut) : responseTask.Wait(TimeOutAwaitingResponse))
                {
                    taskResult = responseTask.Result;
                    response = XDocument.Parse(taskResult);
                    LogInformation(response);
                }
                else
                {
                    taskResult = responseTask.Status;
                    LogInformation($@"DatacapUSEmv - Timeout waiting for response - Task status: {taskResult}");
                }
            }
            catch (AggregateException aggregateEx)
            {
                LogError("DataCapUsEmv - Error getting response" + Environment.NewLine + aggregateEx);
            }
            catch (Exception ex)
            {
                LogError("DataCapUsEmv Error getting response" + Environment.NewLine + ex);
            }

            // Null means a timeout or a caught exception, so callers get no exception from here.
            return response;
        }
    }
}
