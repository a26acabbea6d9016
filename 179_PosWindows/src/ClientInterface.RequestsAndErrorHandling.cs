using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Syrator;
using Syrator.Core;
using Syrator.Foundation;
using InStore.SignalR;
using InStore.SignalR.Exceptions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Changesets;
using Pos.Client;
using Pos.Common;
using Pos.Groups;
using Pos.InStoreClientService;
using Pos.InStoreClientService.Message;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Partying;
using Pos.State.Validation;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Resources;
using Pos.Windows.SignalR.Logging;
using Pos.Windows.Utilities;
using Pos.Security;
using UserMessages = Pos.Windows.Resources.UserMessages;

namespace Pos.Windows
{
    public partial class ClientInterface : DataSet, IClientInterface, IServiceHostRepository, IOrderValidationService, IPayAtTableService
    {
        /// <summary>
        /// Used to determine how <see cref="ClientInterface.HandleError"/> is handled. More than one option can be set if required.
        /// </summary>
        [Flags]
        private enum HandleErrorOptions
        {
            /// <summary>
            /// Specified that no options should be applied and the log should always be written and the local log.
            /// </summary>
            None = 0,

            /// <summary>
            /// Specifies that the log should not be written to when the error is handled.
            /// </summary>
            NoLog = 1,

            /// <summary>
            /// Specifies that the log that should be written is written to the local log and remote log.
            /// </summary>
            RemoteReport = 2,
        }

        #region Fields and Properties

        private int _defaultBeginSessionTimeoutMs = 60000;

        /// <summary>
        /// Gets or sets the context interface.
        /// </summary>
        IDataSetContext IClientInterface.Context
        {
            get => base.Context;
            set => base.Context = value;
        }

        /// <summary>
        /// Gets or sets the logger factory.
        /// </summary>
        ILoggerFactory IClientInterface.LoggerFactory
        {
            get => base.LoggerFactory;
            set => base.LoggerFactory = value;
        }
#endregion
#region Internal Methods
        private bool GroupComplete(ModifierGroup group, Pos.State.Ordering.OrderItemBase workingOrderItem, bool showPosMessageBox)
        {

            // Ensure we have the minimum. Nothing to do if min is 0.
            if (group.Minimum == 0)
            {
                return true;
            }

            // Get the quantity, bailing out if we are complete.
            int qty = GetModifierCountForAllModifierTypes(group, workingOrderItem);
            if (qty >= group.Minimum)
            {
                return true;
            }

            // Display the message.
            int qtyNeeded = group.Minimum - qty;
            string msg = qtyNeeded == 1
                             ? string.Format("{0} {1} {2} {3} {4}", 
                                             UserMessages.PleaseSelect, qtyNeeded, 
                                             UserMessages.More, group.DisplayName, 
                                             UserMessages.Modifier)
                             : string.Format("{0} {1} {2} {3} {4}", UserMessages.PleaseSelect, qtyNeeded, UserMessages.More, group.DisplayName, UserMessages.Modifiers);

            if (showPosMessageBox)
                PosClientMessageBox.Show(msg, PosClientMessageBox.MessageButtons.OK);

            return false;
        }
        /// <summary>
        /// Handles an error message from the error handling layer.
        /// </summary>
        /// <param name="message">The message to be logged.</param>
        /// <param name="exception">Inner exception.</param>
        /// <param name="options">Options for <see cref="HandleError"/>.</param>
        private void HandleError(
            string message,
            Exception exception = null,
            HandleErrorOptions options = HandleErrorOptions.None)
        {
            if (!options.HasFlag(HandleErrorOptions.NoLog))
            {
                if (options.HasFlag(HandleErrorOptions.RemoteReport))
                {
                    _logger.Value.LogCritical(exception, message);
                }
                else
                {
                    _logger.Value.LogError(exception, message);
                }
            }

            throw new ClientException(message, exception);
        }

        private bool IsTillValid(int employeeId, Pos.State.Till till, EmployeeTillOptions options, bool showMessageBox)
        {
            var employee = State.GetEmployeeState(till.OwnerEmployeeId);
            if (till.IsUnassignedFromCashDrawer(employee.Shifts.CurrentShift))
            {
                //  Don't validate whether if the CD is assigned or not anymore.
                if (options.HasFlag(EmployeeTillOptions.AllowUnassignedCashDrawer))
                {
                    return true;
                }

                if (showMessageBox)
                {
                    PosClientMessageBox.Show(Windows.Resources.UserMessages.CashDrawerNotAssignedToCurrentUser);
                }

                return false;
            }

            if (till.IsSelfBanking)
            {
                //  Self-banking tills will have no cash drawer.
                return true;
            }

            // Ensure our drawer exists.
            var cashDrawer = base.CashDrawers.GetById(till.CashDrawerId);
            if (cashDrawer == null)
            {
                if (showMessageBox)
                {
                    PosClientMessageBox.Show(Windows.Resources.UserMessages.InvalidCashDrawer);
                }

                return false;
            }

            // Do we need to check sign in restrictions?
            if (!options.HasFlag(EmployeeTillOptions.AllowSignInOnAnyRegister))
            {
                return true;
            }

            // If the current terminal is this drawers terminal, we are good.
            if (cashDrawer.TerminalId == CurrentTerminalId)
            {
                return true;
            }

            if (new StateValidator(this.Settings, this.State).EmployeeCurrentJobHasSecurityLevelType(
                    employeeId,
                    SecurityLevelType.AllowUserToSignInFromAnyAssignedRegister))
            {
                return true;
            }

            if (showMessageBox)
            {
                PosClientMessageBox.Show(
                    string.Format(
                        Pos.Windows.Resources.UserMessages.YouAreNotAssignedToCashDrawerOnThisRegister,
                        cashDrawer.Name));
            }

            return false;
        }

        /// <summary>
        /// Logs a diagnostic message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        private void LogDiagnostic(string message)
        {
            _logger.Value.LogDebug(message);
        }

        private void LogLaneStatus(int laneId, LaneState laneState)
        {
            var diagnostics = $"Lane status of LaneId {laneId} before throwing LaneFullException {Environment.NewLine}";
            try
            {
                foreach (Party party in laneState.Parties?.Values.Where(o=>!o.Closed && !o.Training))
                {
                    diagnostics += $"Party Id {party.Id} with name {party.Name} has the orders " +
                             $"{string.Join(", ", party.Orders?.Values.Where(o => !o.Closed).Select(o => o.Id.ToString()) ?? Enumerable.Empty<string>())}" +
                             $"{Environment.NewLine}";
                }
            }
            catch (Exception)
            {
            }
            _logger.Value.LogWarning(diagnostics);
        }

        /// <summary>
        /// Used to handle all calls to POS Service, ensures that we regain focus after sending a request.
        /// </summary>
        /// <param name="handler">The function that will be wrapped with the logic.</param>
        /// <param name="request">The request to send to POS Service.</param>
        private ReplyType MakeRequest<RequestType, ReplyType>(Func<RequestType, ReplyType> handler, RequestType request)
            where RequestType : RequestBase
        {
            LogDiagnostic(string.Format("{0} for {1} initiated.", nameof(MakeRequest), request));

            // Set the context of the request.
            this.SetRequestContext(request);

            ReplyType retval = default(ReplyType);

            var signalRSupportedRequests = new List<Type>
            {
                typeof(LoginRequest),
                typeof(LogoutRequest),
                typeof(ClockInRequest),
                typeof(ClockOutRequest),
                typeof(NewOrderRequest),
                typeof(AssignCashDrawerRequest),
                typeof(OrderItemsRequest),
                typeof(OrderModifiersRequest),
                typeof(RemoveModifiersRequest),
                typeof(RemoveItemsRequest),
                typeof(SetOrderDestinationRequest),
                typeof(SendOrderRequest),
                typeof(VoidItemsRequest),
                typeof(CloseOrderRequest),
                typeof(CheckoutRequest)
            };

            // using SignalR?
            if (InStoreHubClientInterface != null && EnableSignalRSendRequest && signalRSupportedRequests.Contains(request.GetType()) && !EndOfDayRunning)
            {
                retval = SendSignalRRequest(handler, request);
            }
            else
            {
                retval = handler.Invoke(request);
            }

            LogDiagnostic(string.Format("{0} for {1} completed.", nameof(MakeRequest), request));
            return retval;
        }

        private ReplyType SendSignalRRequest<RequestType, ReplyType>(Func<RequestType, ReplyType> handler, RequestType request)
            where RequestType : RequestBase
        {
            HubRequestData hubRequest;
            ReplyType lastReply = default(ReplyType);

            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings()
            { TypeNameHandling = TypeNameHandling.All };
            var requestJsonRaw = JsonConvert.SerializeObject(request, jsonSerializerSettings);
            var requestJsonSingle = JsonConvert.SerializeObject(JsonConvert.DeserializeObject(requestJsonRaw, jsonSerializerSettings), jsonSerializerSettings);
            
            if (requestJsonRaw == requestJsonSingle)
            {
                _logManager?.LogDebug(
                    $"{nameof(SendSignalRRequest)} via SignalRHub. Sending request: {Environment.NewLine}{requestJsonRaw}.",
                    LogTypes.SendingRequest, request.GetType());

                hubRequest = new HubRequestData(requestJsonRaw);

                // waiting for async calls to complete
                HubReplyData hubReply = null;
                try
                {
                    Task<HubReplyData> task = Task.Run(async () => await InStoreHubClientInterface.SendRequest(hubRequest));

                    task.WaitWithPumping();

                    hubReply = task.Result;

                    if (hubReply?.Reply != null)
                    {
                        if (EnableSignalRProcessMessage)
                        {
                            JsonSerializerSettings replySerializerSettings = new JsonSerializerSettings()
                            { TypeNameHandling = TypeNameHandling.Auto };
                            var deserializeObject = JsonConvert.DeserializeObject(hubReply.Reply.ToString(), typeof(ReplyType), replySerializerSettings);
                            if (deserializeObject != null)
                            {
                                lastReply = (ReplyType)deserializeObject;
                                _logManager?.LogDebug(
                                    $"{nameof(SendSignalRRequest)} via SignalRHub for {request.GetType()} completed. Response: {hubReply?.Reply}.",
                                    LogTypes.ReceivingReply, lastReply.GetType());
                            }
                        }
                        else
                        {
                            _logManager?.LogDebug(
                                $"{nameof(SendSignalRRequest)} via SignalRHub for {request.GetType()} completed. Response: {hubReply?.Reply}.",
                                LogTypes.ReceivingReply);
                            lastReply = handler.Invoke(request);
                        }
                    }
                }
                catch (AggregateException ax)
                {
                    Exception innerException = ax.InnerExceptions.FirstOrDefault();
                    if (innerException is NotConnectedToHubException ||
                        innerException is PrimaryNotConnectedException ||
                        innerException is HubProxyInvokeException ||
                        innerException is HubReplyErrorDeserializeException ||
                        innerException is UnexpectedException ||
                        innerException is HubRequestTimeoutException)
                    {
                        _logManager?.LogCritical(innerException,
                            $"{nameof(SendSignalRRequest)} via SignalRHub for {request.GetType()} failed. Sending request via Legacy connection.", LogTypes.SendingRequest);
                        return handler.Invoke(request);
                    }

                    throw innerException;
                }
                catch (Exception e)
                {
                    _logManager?.LogCritical(e,
                        $"{nameof(SendSignalRRequest)} via SignalRHub for {request.GetType()} failed. Sending request via Legacy connection.", LogTypes.SendingRequest);
                    return handler.Invoke(request);
                }
            }
            else
            {
                _logManager?.LogCritical(
                    $"{nameof(SendSignalRRequest)} via SignalRHub for {request.GetType()} not serialized. Sending request via Legacy connection.", LogTypes.SendingRequest);
                lastReply = handler.Invoke(request);
            }

            return lastReply;
        }

        /// <summary>
        /// Used to handle all calls to POS Service, ensures that we regain focus after sending a request.
        /// </summary>
        /// <param name="handler">The function that will be wrapped with the logic.</param>
        /// <param name="request">The request to send to POS Service.</param>
        private bool MakeRequest<RequestType>(Action<RequestType> handler, RequestType request)
            where RequestType : RequestBase
        {
            return
                MakeRequest<RequestType, bool>(
                    r =>
                    {
                        handler.Invoke(r);
                        return true;
                    },
                    request);
        }

        /// <summary>
        /// Used after a request to POS Service to ensure that changes are reflected by the local data set
        /// before updating the in-memory layers and sending the appropriate connections.
        /// </summary>
        /// <param name="changed">The condition that should be met to consider our waiting complete.</param>
        /// <param name="actionName">Name of the action being waited on.</param>
        private void WaitForStateChange(Func<bool> changed, string actionName)
        {
            var actionNameText = string.IsNullOrEmpty(actionName) ? string.Empty : "for " + actionName;
            LogDiagnostic("WaitForStateChange-Started " + actionNameText);
            var totalSleepTimeMs = 0;
            while (totalSleepTimeMs < 5000)
            {
                lock (this.LockObject)
                {
                    if (changed.Invoke())
                    {
                        LogDiagnostic(
                            $"{nameof(WaitForStateChange)}-Completed {actionNameText} (State Changed - {totalSleepTimeMs}ms)");
                        return;
                    }
                }

                Thread.Sleep(5);
                totalSleepTimeMs += 5;
            }

            var attributes = new List<Syrator.NameValuePair>
            {
                new Syrator.NameValuePair("Call trace", Environment.StackTrace)
            };

            using (_logger.Value.BeginScope(attributes))
            {
                _logger.Value.LogCritical("WaitForStateChange " + actionNameText + " - Timed out waiting for an event. Check for more errors that may follow");
            }

            LogDiagnostic("WaitForStateChange-Completed " + actionNameText + " (Expired)");
        }
        #endregion
    }
}
