/*
 * Applies a business-date event to the shared state. It sets the new business date, then restores
 * continuing shifts, applies kitchen display reroutes, applies kitchen queue reroutes, and sets up
 * order confirmation display claims, in that order. Each step returns early when its list on the
 * event is empty. Several steps compare a version number against fixed thresholds to choose
 * between an older and a newer path. Validate is empty, so lookup failures surface as exceptions
 * while Process runs.
 */
using Syrator.Collections.Generic;
using System;
using System.Linq;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Labor;
using Pos.State.Processing.Helpers;
using Pos.State.Utility;

namespace Pos.State.Processing
{
    public class BusinessDateEventProcessor : EventProcessor
    {
        private readonly BusinessDateEvent _event;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        /// <summary>
        /// This reads the event's version, not the state's; ProcessContinuingShifts checks
        /// _state.CurrentStateVersion instead, so the two version gates can disagree.
        /// </summary>
        private decimal CurrentStateVersion
        {
            get { return _event.Version; }
        }

        public BusinessDateEventProcessor(BusinessDateEvent @event, ILocationSettings settings, IState state)
        {
            _event = @event ?? throw new ArgumentNullException("event");
            _settings = settings ?? throw new ArgumentNullException("settings");
            _state = state ?? throw new ArgumentNullException("state");
        }

        protected override void Process()
        {
            _state.BusinessDate = _event.BusinessDate; 
            ProcessContinuingShifts();
            ProcessRerouteKitchenDisplayDetails();
            ProcessRerouteKitchenQueueDetails();
            ProcessOrderConfirmationDisplayDetails();
        }

        /// <summary>
        /// Attaches each shift carried into the new date to its employee's state and sets that
        /// employee's current job. A missing employee, job or employee job throws, and any shifts
        /// handled before it stay added.
        /// </summary>
        private void ProcessContinuingShifts()
        {
            if (_event.ContinuingShifts.IsNullOrEmpty())
            {
                return;
            }

            foreach (var shift in _event.ContinuingShifts)
            {
                EmployeeJob employeeJob;

                //we need to do this here, because a business date can have been processed earlier, before the settings have been migrated for the employee/job
                if (_state.CurrentStateVersion < 41.006M)
                {
                    // Below state version 41.006, the employee job comes from location settings,
                    // and both the employee and the job must exist there.
                    var employee = _settings.Employees?.GetById(shift.EmployeeId);
                    if (employee == null)
                    {
                        throw new InvalidEmployeeException();
                    }

                    var job = _settings.Jobs?.GetById(shift.JobId);
                    if (job == null)
                    {
                        throw new InvalidJobException();
                    }

                    employeeJob = employee.Jobs.FirstOrDefault(i => i.JobId == shift.JobId);
                }
                else
                {
                    // From 41.006 on, the event supplies its own employee jobs. The match is by
                    // JobId only, so the first entry with that job is used whatever its employee.
                    employeeJob = _event.EmployeeJobs?.FirstOrDefault(i => i.JobId == shift.JobId);
                }

                // Both paths end here, and a null result from either lookup throws.
                if (employeeJob == null)
                {
                    throw new InvalidEmployeeJobException();
                }

                var employeeState = _state.GetEmployeeState(shift.EmployeeId);
                employeeState.CurrentJob = employeeJob;
                employeeState.Shifts.Add(shift);
            }
        }

        private void ProcessRerouteKitchenDisplayDetails()
        {
            if (_event.RerouteKitchenDisplayDetails.Count == 0)
            {
                return;
            }

            // KitchenTerminals were deprecated at this version so we have to change current routing logic to support it.
            if ((CurrentStateVersion >= 38.101M && CurrentStateVersion < 39.000M) || CurrentStateVersion >= 39.005M)
            {
                // These version ranges route by kitchen view: each reroute is applied across all
                // kitchen terminal states collected here.
                var kitchenTerminalStates = _state.GetTerminalStates().Where(x => x.Value is KitchenTerminalState).Select(x => x.Value as KitchenTerminalState).ToList();

                foreach (var rerouteDetail in _event.RerouteKitchenDisplayDetails)
                {
                    // An id of 0 means the detail names its kitchen view directly.
                    if (rerouteDetail.KitchenTerminalId == 0) // No KitchenTerminal Reference
                    {
                        StateProcessorHelper.ApplyKitchenViewReroute(kitchenTerminalStates, rerouteDetail.KitchenViewId, rerouteDetail.ToKitchenQueueId, true);
                    }
                    else
                    {
                        var state = (KitchenTerminalState)_state.GetTerminalState(rerouteDetail.KitchenTerminalId); // KitchenTerminal Reference provided for backwards compatibility.
                        // An unknown terminal id gives null and the detail is skipped.
                        if (state != null)
                        {
                            var kitchenViewId = state.KitchenTerminal.PrimaryKitchenViewId; // Use the primary id. 
                            StateProcessorHelper.ApplyKitchenViewReroute(kitchenTerminalStates, kitchenViewId, rerouteDetail.ToKitchenQueueId, true);
                            // Resetting the id changes the event object itself, so a later pass
                            // over this event takes the kitchen-view branch for this detail.
                            rerouteDetail.KitchenTerminalId = 0; // Once processed no longer need the kitchenterminal id.
                        }
                    }
                }

            }
            else
            {
                // Outside those versions, the reroute is set directly on the named terminal state.
                // That state is dereferenced without a check, so the terminal must exist.
                foreach (var rerouteDetail in _event.RerouteKitchenDisplayDetails)
                {
                    var state = (KitchenTerminalState)_state.GetTerminalState(rerouteDetail.KitchenTerminalId);
                    state.RerouteQueueId = rerouteDetail.ToKitchenQueueId;
                    state.PersistAtEndOfDate = true;
                }
            }
        }

        private void ProcessRerouteKitchenQueueDetails()
        {
            if (_event.RerouteKitchenQueueDetails.Count == 0)
            {
                return;
            }
            if (CurrentStateVersion >= 49.001M)
            {
                // From version 49.001, a queue's reroute changes only when the target queue is
                // active. Otherwise the existing reroute stays, but the queue is still flagged to
                // persist at end of date.
                var activeKitchenQueueIds = ActiveKitchenFilter.GetActiveKitchenQueueIds(_state, _settings);

                foreach (var rerouteDetail in _event.RerouteKitchenQueueDetails)
                {
                    var state = (KitchenQueueState)_state.GetKitchenQueueState(rerouteDetail.KitchenQueueId);
                    if (activeKitchenQueueIds.Contains(rerouteDetail.ToKitchenQueueId))
                    {
                        state.RerouteQueueId = rerouteDetail.ToKitchenQueueId;
                    }

                    state.PersistAtEndOfDate = true;
                }
            }
            else
            {
                // Older events apply every target, with no check that the queue is active.
                foreach (var rerouteDetail in _event.RerouteKitchenQueueDetails)
                {
                    var state = (KitchenQueueState) _state.GetKitchenQueueState(rerouteDetail.KitchenQueueId);
                    state.RerouteQueueId = rerouteDetail.ToKitchenQueueId;
                    state.PersistAtEndOfDate = true;
                }
            }
        }

        protected override void Validate()
        {
        }
        
        
        private void ProcessOrderConfirmationDisplayDetails()
        {
            // An empty detail list also skips the auto-claim loop over settings below.
            if (_event.OrderConfirmationDisplayDetails.Count == 0)
            {
                return;
            }

            // A register becomes claimable only if the display lists it as eligible and does not
            // already have it. Repeated ids are therefore added once, and unknown display ids are
            // skipped.
            var ocdStates = _state.GetOrderConfirmationDisplayState().OrderConfirmationDisplays;
            foreach (var ocdDetail in _event.OrderConfirmationDisplayDetails)
            {
                var ocdState = ocdStates.FirstOrDefault(x => x.Id == ocdDetail.OcdId);
                if (ocdState != null)
                {
                    foreach (var registerId in ocdDetail.ClaimableRegisterIds)
                    {
                        if (ocdState.EligibleTerminalIds.Contains(registerId) && !ocdState.ClaimableTerminalIds.Contains(registerId))
                        {
                            ocdState.ClaimableTerminalIds.Add(registerId);
                        }
                    }
                }
            }
            // This loop reads location settings, not the event. For example, AutoClaim true with
            // DefaultTerminalId 5 sets AutoClaimableRegisterId to 5, while a DefaultTerminalId of
            // 0 leaves the current value unchanged.
            foreach (var ocdSettings in _settings.Options.System.OrderConfirmationDisplays)
            {
                if (!ocdSettings.AutoClaim)
                {
                    continue;
                }

                var ocdState = ocdStates.FirstOrDefault(x => x.Id == ocdSettings.Id);
                if (ocdState != null && ocdSettings.DefaultTerminalId != 0)
                {
                    ocdState.AutoClaimableRegisterId = ocdSettings.DefaultTerminalId;
                }
            }
        }
    }
}
