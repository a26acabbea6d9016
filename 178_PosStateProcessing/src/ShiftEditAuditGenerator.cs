/*
 * Builds ShiftEditAudit records for labor events. GenerateShiftEditAudits picks a builder by the
 * event's runtime type. Add, delete, clock-in and clock-out events each give one audit with Field
 * set to None. An update event is compared field by field against the shift currently held in
 * IState, adding one audit per changed field. Breaks are matched by Number: added or changed
 * breaks are audited first, then removed ones. Job, break type and reason names come from location
 * settings, and "N/A" is used when a lookup finds nothing.
 */
using Syrator;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Labor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Processing
{
    public class ShiftEditAuditGenerator : IShiftEditAuditGenerator
    {
        #region Fields

        /// <summary>
        /// Source of the time zone, job names, break type names and shift edit reason names that
        /// appear in audit text.
        /// </summary>
        private readonly ILocationSettings _locationSettings;
        /// <summary>
        /// Read only to find the stored version of a shift that is being updated.
        /// </summary>
        private readonly IState _state;

        #endregion Fields

        #region Constructors

        public ShiftEditAuditGenerator(IState state, ILocationSettings locationSettings)
        {
            _state = state ?? throw new ArgumentException(nameof(_state));
            _locationSettings = locationSettings ?? throw new ArgumentNullException(nameof(locationSettings));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Audits are produced in a fixed order: start, end, pay rate, job, declared tips, deleted,
        /// then start, end and type for each updated break, and finally start, end and type for
        /// each removed break. Equal shifts give an empty list.
        /// </summary>
        public List<ShiftEditAudit> BuildShiftAuditListForUpdatedShift(Shift updated, Shift original, DateTime editTime, int employeeId, string reasonDescription)
        {
            var audits = new List<ShiftEditAudit>();

            // A null time means there was no earlier value, for example a break added by the edit.
            // Utc and Unspecified values are shifted to the location's local time. With the
            // 12-hour format, 14:30 prints as 02:30 PM.
            string convertToAuditValue(DateTime? dateTime)
            {
                if (!dateTime.HasValue)
                {
                    return "New Value";
                }

                var adjusted = dateTime.Value;
                if (adjusted.Kind != DateTimeKind.Local)
                {
                    adjusted = _locationSettings.Options.Location.GetLocalTime(adjusted);
                }

                return adjusted.ToString("MM/dd/yyyy hh:mm tt");
            }

            // Captures the editor, edit time and reason from the enclosing call, so each audit
            // from one update shares them and differs only in field and values.
            void createShiftEditAudit(ShiftField field, string originalValue, string newValue)
            {
                var editAudit = new ShiftEditAudit
                {
                    EditedByEmployeeId = employeeId,
                    EditTime = editTime,
                    Field = field.ToString(),
                    NewValue = newValue,
                    OriginalValue = originalValue,
                    Reason = reasonDescription
                };

                audits.Add(editAudit);
            }

            // Shift start and end are compared at full precision, while break times below trim
            // milliseconds before comparing.
            if (updated.StartTime != original.StartTime)
            {
                createShiftEditAudit(ShiftField.StartTime, convertToAuditValue(original.StartTime), convertToAuditValue(updated.StartTime));
            }

            if (updated.EndTime != original.EndTime)
            {
                createShiftEditAudit(ShiftField.EndTime, convertToAuditValue(original.EndTime), convertToAuditValue(updated.EndTime));
            }

            if (updated.PayRate != original.PayRate)
            {
                // The "C" format uses the current culture's currency symbol and decimals.
                createShiftEditAudit(ShiftField.PayRate, original.PayRate.ToString("C"), updated.PayRate.ToString("C"));
            }

            if (updated.JobId != original.JobId)
            {
                // A job id missing from settings is shown as "N/A" instead of failing.
                var originalValue = _locationSettings.Jobs.GetById(original.JobId)?.Name ?? "N/A";
                var updatedValue = _locationSettings.Jobs.GetById(updated.JobId)?.Name ?? "N/A";

                createShiftEditAudit(ShiftField.Job, originalValue, updatedValue);
            }

            if (updated.DeclaredTips != original.DeclaredTips)
            {
                createShiftEditAudit(ShiftField.DeclaredTips, original.DeclaredTips.ToString("C"), updated.DeclaredTips.ToString("C"));
            }

            if (updated.Deleted != original.Deleted)
            {
                createShiftEditAudit(ShiftField.Deleted, original.Deleted.ToString(), updated.Deleted.ToString());
            }

            // FirstOrDefault means that if the original shift has two breaks with one Number, only
            // the first is compared.
            foreach (var updatedBreak in updated.Breaks)
            {
                var originalBreak = original.Breaks.FirstOrDefault(b => b.Number == updatedBreak.Number);

                // When no original break matches, each of the three checks is true, so a new break
                // always yields start, end and type audits whose original values are "New Value",
                // "New Value" and "N/A".
                if (originalBreak == null || updatedBreak.StartTime.TrimMilliseconds() != originalBreak.StartTime.TrimMilliseconds())
                {
                    createShiftEditAudit(ShiftField.BreakStartTime, convertToAuditValue(originalBreak?.StartTime), convertToAuditValue(updatedBreak.StartTime));
                }

                if (originalBreak == null || updatedBreak.EndTime.TrimMilliseconds() != originalBreak.EndTime.TrimMilliseconds())
                {
                    createShiftEditAudit(ShiftField.BreakEndTime, convertToAuditValue(originalBreak?.EndTime), convertToAuditValue(updatedBreak.EndTime));
                }

                if (originalBreak == null || updatedBreak.TypeId != originalBreak.TypeId)
                {
                    var types = _locationSettings.Options.Labor.Breaks.Types;
                    // SingleOrDefault throws InvalidOperationException if two configured break
                    // types share an Id.
                    var originalType = types.SingleOrDefault(i => i.Id == originalBreak?.TypeId)?.Name ?? "N/A";
                    var updatedType = types.SingleOrDefault(i => i.Id == updatedBreak.TypeId)?.Name ?? "N/A";
                    createShiftEditAudit(ShiftField.BreakType, originalType, updatedType);
                }
            }

            // Catch newly deleted breaks
            foreach (var originalBreak in original.Breaks)
            {
                // Here SingleOrDefault throws if the updated shift holds two breaks with the same
                // Number.
                var newMatch = updated.Breaks.SingleOrDefault(i => i.Number == originalBreak.Number);

                if (newMatch == null)
                {
                    // A null new value marks each field of a removed break.
                    createShiftEditAudit(ShiftField.BreakStartTime, convertToAuditValue(originalBreak.StartTime), null);
                    createShiftEditAudit(ShiftField.BreakEndTime, convertToAuditValue(originalBreak.EndTime), null);

                    var type = _locationSettings.Options.Labor.Breaks.Types.SingleOrDefault(i => i.Id == originalBreak?.TypeId)?.Name ?? "N/A";
                    createShiftEditAudit(ShiftField.BreakType, type, null);
                }
            }

            return audits;
        }

        /// <summary>
        /// Clock-in audits carry no field or values, only the requesting employee, event time and a
        /// fixed reason.
        /// </summary>
        private ShiftEditAudit GenerateClockedInAudit(ClockInEvent @event)
        {
            return new ShiftEditAudit
            {
                EditedByEmployeeId = @event.RequestedEmployeeId,
                EditTime = @event.Created,
                Field = ShiftField.None.ToString(),
                Reason = "ClockIn"
            };
        }

        /// <summary>
        /// Uses the employee who performed the clock-out as the editor.
        /// </summary>
        private ShiftEditAudit GenerateClockedOutAudit(ClockOutEvent @event)
        {
            return new ShiftEditAudit
            {
                EditedByEmployeeId = @event.ClockOutEmployeeId,
                EditTime = @event.Created,
                Field = ShiftField.None.ToString(),
                Reason = "ClockOut"
            };
        }

        /// <summary>
        /// The editor falls back to the shift's own employee when the event's EmployeeId is 0.
        /// Example: EmployeeId 0 and shift employee 42 gives 42, while EmployeeId 7 gives 7.
        /// </summary>
        private ShiftEditAudit GenerateShiftAddedAudit(AddShiftEvent @event)
        {
            var createdByEmployeeId = @event.EmployeeInformation.Shift.EmployeeId;
            if (@event.EmployeeId != 0)
            {
                createdByEmployeeId = @event.EmployeeId;
            }

            return new ShiftEditAudit
            {
                EditedByEmployeeId = createdByEmployeeId,
                EditTime = @event.Created,
                Field = ShiftField.None.ToString(),
                NewValue = "Added",
                Reason = GetShiftEditReason(@event.ReasonId)
            };
        }

        /// <summary>
        /// Same 0 fallback as for added shifts, using ShiftEmployeeId.
        /// </summary>
        private ShiftEditAudit GenerateShiftDeletedAudit(DeleteShiftEvent @event)
        {
            return new ShiftEditAudit
            {
                EditedByEmployeeId = @event.EmployeeId != 0 ? @event.EmployeeId : @event.ShiftEmployeeId,
                EditTime = @event.Created,
                Field = ShiftField.None.ToString(),
                NewValue = "Deleted",
                Reason = GetShiftEditReason(@event.ReasonId)
            };
        }

        /// <summary>
        /// A null event throws. Any event type not listed in the switch returns an empty list.
        /// </summary>
        public IList<ShiftEditAudit> GenerateShiftEditAudits(EventBase @event)
        {
            if (@event == null)
            {
                throw new ArgumentNullException(nameof(@event));
            }

            var audits = new List<ShiftEditAudit>();

            switch (@event)
            {
                case AddShiftEvent addShiftEvent:
                    audits.Add(GenerateShiftAddedAudit(addShiftEvent));
                    break;

                case ClockInEvent clockInEvent:
                    audits.Add(GenerateClockedInAudit(clockInEvent));
                    break;

                case ClockOutEvent clockOutEvent:
                    audits.Add(GenerateClockedOutAudit(clockOutEvent));
                    break;

                case DeleteShiftEvent deleteShiftEvent:
                    audits.Add(GenerateShiftDeletedAudit(deleteShiftEvent));
                    break;

                case UpdateShiftEvent updateShiftEvent:
                    audits.AddRange(GenerateShiftUpdatedAudits(updateShiftEvent));
                    break;
            }

            return audits;
        }

        /// <summary>
        /// The original shift is read from current state, so this must run before state holds the
        /// update; otherwise the shift is compared with itself and no audits come out. A missing
        /// employee or shift number gives an empty list.
        /// </summary>
        private IList<ShiftEditAudit> GenerateShiftUpdatedAudits(UpdateShiftEvent @event)
        {
            var original = _state.GetEmployeeState(@event.EmployeeInformation.Shift.EmployeeId)?.Shifts?.GetByNumber(@event.EmployeeInformation.Shift.Number);

            if (original == null)
            {
                return new List<ShiftEditAudit>();
            }

            // Unlike add and delete, the editor is taken from the event's EmployeeId with no
            // fallback for 0.
            return BuildShiftAuditListForUpdatedShift(@event.EmployeeInformation.Shift, original, @event.Created, @event.EmployeeId, GetShiftEditReason(@event.ReasonId));
        }

        /// <summary>
        /// Unknown reason ids are shown as "N/A".
        /// </summary>
        private string GetShiftEditReason(int reasonId)
        {
            return _locationSettings.ShiftEditReasons.GetById(reasonId)?.Name ?? "N/A";
        }

        #endregion Methods
    }
}
