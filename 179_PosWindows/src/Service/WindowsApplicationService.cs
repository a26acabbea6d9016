/*
 * Reacts to processed state events away from the caller's thread: ProcessEvent queues each event
 * to the thread pool, where OnEventProcessed may first align the system clock with the event's
 * creation time and then dispatches by event type. End-of-day events go to the end-of-day service,
 * settings and changeset publications to the client unless importing, restart requests to a reboot
 * or client restart, and server endpoint changes to the role assignment service on non-master
 * terminals.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading;
using Syrator;
using Syrator.Services;
using Pos.State;
using Pos.State.Events;
using Pos.InStoreClientService.Data;
using Pos.State.Processing;
using Pos.Windows.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Pos.Windows.Models;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Service
{
    /// <summary>
    /// The client, client interface and logger are exposed as protected properties so subclasses
    /// overriding OnEventProcessed can use them.
    /// </summary>
    public class WindowsApplicationService : IApplicationService
    {
        private readonly IApplicationUtility _applicationUtility;

        protected PosWindowsClient Client { get; }

        protected IClientInterface ClientInterface { get; }

        protected ILogger Logger { get; }

        public WindowsApplicationService(IApplicationUtility applicationUtility, PosWindowsClient client, IClientInterface clientInterface, ILogger logger)
        {
            _applicationUtility = applicationUtility;
            Client = client;
            ClientInterface = clientInterface;
            Logger = logger;
        }

        protected virtual void OnEventProcessed(EventBase evt, EventProcessOptions options)
        {
            var primaryServerType = Client.PrimaryConnection.ServerType;

            // Clock alignment happens only for events processed with no options set.
            if (options == EventProcessOptions.None)
            {
                // Because && binds tighter than ||, the terminal id check applies only to the
                // in-store branch: Data events always align the clock under a Service primary,
                // while InStore events from the local terminal are ignored under an InStoreApi
                // primary.
                if (primaryServerType == ServerType.Service && evt.Source == EventSource.Data ||
                    primaryServerType == ServerType.InStoreApi && evt.Source == EventSource.InStore
                                                                  && ClientInterface.CurrentTerminalId != evt.TerminalId)
                {
                    ProcessServerTime(evt.Created);
                }
            }

            switch (evt.Type)
            {
                case Event.EodBegun:
                    PosApp.ServiceProvider.GetService<IEndOfDayService>().OnStarted(evt.TerminalId);
                    break;
                case Event.EodCompleted:
                    var endOfDayService = PosApp.ServiceProvider.GetService<IEndOfDayService>();
                    // An EodCompleted event that is not an EODCompleteEvent, or did not succeed,
                    // is reported as a failure.
                    if (evt is EODCompleteEvent eodCompleteEvent && eodCompleteEvent.Succeeded)
                    {
                        endOfDayService.OnCompleted(
                            eodCompleteEvent.TerminalId,
                            eodCompleteEvent.EmployeeId,
                            eodCompleteEvent.NewBusinessDate,
                            eodCompleteEvent.NewBusinessDateDetails,
                            eodCompleteEvent.Source);
                    }
                    else
                    {
                        endOfDayService.OnFailed(evt.TerminalId);
                    }
                    break;
                case Event.SettingsPublished:
                    if (!options.HasFlag(EventProcessOptions.Importing))
                    {
                        Client.OnSettingsChanged();
                    }
                    break;
                case Event.ChangesetPublished:
                    if (!options.HasFlag(EventProcessOptions.Importing))
                    {
                        var changesetPublishedEvent = (ChangesetPublishedEvent)evt;
                        // The second argument is true for any source other than Data.
                        Client.OnChangesetPublished(changesetPublishedEvent.Changeset, changesetPublishedEvent.Source != EventSource.Data);
                    }
                    break;
                case Event.TerminalsRestarted:
                    var restartTerminalsEvent = (RestartTerminalsEvent)evt;
                    // A null or empty list targets every terminal; otherwise only listed terminals
                    // act.
                    if (restartTerminalsEvent.TerminalIds.IsNullOrEmpty() ||
                        restartTerminalsEvent.TerminalIds.Contains(ClientInterface.CurrentTerminalId))
                    {
                        // A null Reboot value counts as false, so it leads to a client restart.
                        var reboot = restartTerminalsEvent.Reboot == true;
                        if (reboot)
                        {
                            Win32Helper.Reboot();
                            _applicationUtility.ShutdownApplication();
                        }
                        else
                        {
                            Client.Restart("Restarting because a RestartTerminalsEvent was received.");
                        }
                    }

                    break;
                case Event.ServerEndpointChanged:
                    var serverEndpointChangeEvent = (ChangeServerEndpointEvent)evt;
                    // The master ignores endpoint changes; only other terminals update their
                    // server endpoint.
                    if (!Client.IsMaster)
                    {
                        Logger.LogInformation(
                            $"Update ServerEndpoint to [{serverEndpointChangeEvent.IpAddress}]" +
                            $" (TerminalId:{serverEndpointChangeEvent.TerminalId}, MachineId:{serverEndpointChangeEvent.MachineId})");

                        var terminalRoleAssignmentService = Syrator.Services.ServiceProvider.Instance.GetService<ITerminalRoleAssignmentService>();
                        terminalRoleAssignmentService.UpdateServerEndpoint(new BackupEndpointDetails(
                            serverEndpointChangeEvent.IpAddress, 
                            serverEndpointChangeEvent.MachineId, 
                            serverEndpointChangeEvent.TerminalId));

                    }
                    break;
            }
        }

        public void ProcessEvent(EventBase eventToProcess, EventProcessOptions eventProcessOptions)
        {
            // Returns immediately; because each event runs as its own work item, handling may
            // overlap and finish in a different order than events arrived.
            ThreadPool.QueueUserWorkItem(i =>
            {
                OnEventProcessed(eventToProcess, eventProcessOptions);
            });
        }

        /// <summary>
        /// Uses the absolute gap between local UTC time and the event time: under 1 second nothing
        /// changes, from 1 second up to 7 days the clock is set unless a debugger is attached, and
        /// 7 days or more only logs an error. Example: a 90-second gap sets the clock, a 10-day gap
        /// does not. Without a logger it returns before anything is changed.
        /// </summary>
        private void ProcessServerTime(DateTime serverTime)
        {
            var difference = DateTime.UtcNow - serverTime;
            var totalSeconds = Math.Abs(difference.TotalSeconds);

            if (Logger == null)
            {
                return;
            }

            Logger.LogTrace($"Server Time: {serverTime.ToLocalTime()}");
            Logger.LogTrace($"Local Time: {DateTime.Now}");

            if (totalSeconds >= 604800) // 7 days
            {
                var msgBuilder = new StringBuilder();
                msgBuilder.AppendLine($"Difference is {totalSeconds} seconds. Local clock will not be updated.");
                msgBuilder.AppendLine($"Local Time: {DateTime.Now}");
                msgBuilder.AppendLine($"Server Time: {serverTime.ToLocalTime()}");
                Logger.LogError(msgBuilder.ToString());
            }
            else if (totalSeconds >= 1)
            {
                try
                {
                    if (!Debugger.IsAttached)
                    {
                        Logger.LogInformation($"Difference is {totalSeconds} seconds, updating local clock.");
                        DateTimeHelper.SetSystemTime(serverTime);
                    }
                    else
                    {
                        Logger.LogInformation("Local clock would not update due to debugger being attached to the process");
                    }
                }
                catch (SecurityException e)
                {
                    Logger.LogError(e, "The current Windows user account does not have the required privileges to run this application.");
                }
            }
        }
    }
}
