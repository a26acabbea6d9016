/*
 * Converts a register permission override into the data feed's version-one permission override.
 * The approval login type and the button behavior enum both become strings, and the approver,
 * employee, button name and id fields are copied across. The approval time passes through the
 * shared date conversion.
 */
using Pos.State;
using Pos.State.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using STATE = Pos.State;
using VERSION1 = Par.DalneTo.Models.Version1;

namespace Pos.Register.DalneTo.Mappers
{
    internal static class PermissionOverrideMapper
    {
        /// <summary>
        /// Built once when the class is first used, and shared by every call, so enum names are not
        /// formatted again for each override.
        /// </summary>
        private static readonly IReadOnlyDictionary<ButtonBehavior, string> _buttonBehaviorLookup = CreateButtonBehaviorLookup();

        private static Dictionary<ButtonBehavior, string> CreateButtonBehaviorLookup()
        {
            // Maps every defined ButtonBehavior value to its own name, for example a member named
            // Foo maps to "Foo".
            return ((ButtonBehavior[])
                Enum.GetValues(typeof(ButtonBehavior)))
                .Cast<ButtonBehavior>()
                .ToDictionary(
                    i => i,
                    i => i.ToString());
        }

        public static VERSION1.PermissionOverride MapPermissionOverride(STATE.PermissionOverride stateOverride)
        {
            string GetApprovalMethod(LoginType loginType)
            {
                // Pin is written as the upper-case "PIN" rather than its enum name. Card and
                // Fingerprint keep their names, and any other login type falls back to its
                // ToString text.
                switch (loginType)
                {
                    case LoginType.Card:
                        return "Card";
                    case LoginType.Fingerprint:
                        return "Fingerprint";
                    case LoginType.Pin:
                        return "PIN";
                    default:
                        return loginType.ToString();
                }
            }

            string GetButtonBehavior(ButtonBehavior behavior)
            {
                // A value missing from the lookup, such as an integer cast to ButtonBehavior that
                // no member defines, falls back to ToString. That gives its number as text rather
                // than throwing.
                if (_buttonBehaviorLookup.TryGetValue(
                    behavior,
                    out string buttonBehavior))
                {
                    return buttonBehavior;
                }

                return behavior.ToString();
            }

            // Both employee id fields take the legacy user ids, not other ids, and the approval
            // time is converted by the shared utilities.
            return new VERSION1.PermissionOverride
            {
                ApprovalMethod = GetApprovalMethod(stateOverride.ApprovalMethod),
                ApprovalTime = MappingUtilities.ConvertDateTime(stateOverride.ApprovalTime),
                ApproverEmployeeId = stateOverride.LegacyApprovalUserId,
                ApproverEmployeeName = stateOverride.ApprovalUserName,
                ButtonAction = GetButtonBehavior(stateOverride.ButtonAction),
                ButtonName = stateOverride.ButtonName,
                EmployeeId = stateOverride.LegacyLoginUserId,
                EmployeeName = stateOverride.LoginUserName,
                Id = stateOverride.Id
            };
        }
    }
}
