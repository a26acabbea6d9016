/*
 * Validates terminals in one of two modes, chosen by the shape of Target. A whole terminal list is
 * checked for a usable master register numbered 1 and for duplicate numbers. A single active
 * terminal is checked by its type: registers have their destination, section, lane, printer,
 * payment device and screen saver image references resolved, and register 1 gets extra rules.
 * Kitchen terminals have their kitchen views and keypads checked. Each failed rule adds a message,
 * and validation continues with the rest.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators.Settings
{
    [UsedImplicitly]
    internal class TerminalValidator : NodeSettingsValidator
    {
        private Terminal Terminal
        {
            get { return Target as Terminal; }
        }

        /// <summary>
        /// Non-null only when Target is a List&lt;Terminal&gt;. ValidateCore uses this to choose
        /// list mode.
        /// </summary>
        private List<Terminal> Terminals
        {
            get { return Target as List<Terminal>; }
        }

        public TerminalValidator(ValidationContext validationContent)
            : base(validationContent)
        {
        }

        protected override void ValidateCore()
        {
            // A non-null list means list mode; otherwise Target is treated as a single Terminal.
            if (Terminals != null)
            {
                ValidateTerminals();
            }
            else
            {
                ValidateTerminal();
            }
        }

        private void ValidateKitchenTerminal(KitchenTerminal kitchenTerminal)
        {
            // The primary kitchen view is required. Its id is looked up with no zero check, unlike
            // the secondary id.
            if (ValidationContext.GetKeyedSettingsObject(i => i.KitchenViews, kitchenTerminal.PrimaryKitchenViewId, false) == null)
            {
                AddIdNotFoundError(kitchenTerminal.PrimaryKitchenViewId, "PrimaryKitchenViewId", DataType.KitchenView);
            }

            // The secondary view is optional. Null or a non-positive id means none, and the
            // split-view checks are skipped.
            if (kitchenTerminal.SecondaryKitchenViewId != null && kitchenTerminal.SecondaryKitchenViewId > 0)
            {
                // The primary view is looked up again. If it is missing it is null here, so its
                // mode check is skipped; the missing id was already reported above.
                var firstKitchenView = ValidationContext.GetKeyedSettingsObject(i => i.KitchenViews, kitchenTerminal.PrimaryKitchenViewId, false);
                var secondKitchenView = ValidationContext.GetKeyedSettingsObject(i => i.KitchenViews, kitchenTerminal.SecondaryKitchenViewId.Value, false);

                // Both views must be in Orders display mode only when the screen is split. With
                // orientation None, the view modes are not checked.
                if (kitchenTerminal.SplitViewOrientation != SplitViewOrientationType.None)
                {
                    if (firstKitchenView != null && firstKitchenView.DisplayMode != KitchenDisplayMode.Orders)
                    {
                        AddSimpleValidationMessage(ValidationMessages.PrimaryKitchenViewOrderMode, ValidationMessageSeverity.Error);
                    }

                    if (secondKitchenView != null && secondKitchenView.DisplayMode != KitchenDisplayMode.Orders)
                    {
                        AddSimpleValidationMessage(ValidationMessages.SecondaryKitchenViewOrderMode, ValidationMessageSeverity.Error);
                    }
                }
            }

            // Keys are compared only when both keypads are set and differ, so a keypad used on
            // both sides is never compared with itself.
            if (kitchenTerminal.PrimaryKeypadId != null && kitchenTerminal.SecondaryKeypadId != null)
            {
                if (kitchenTerminal.PrimaryKeypadId != kitchenTerminal.SecondaryKeypadId)
                {
                    ValidateKeypads(kitchenTerminal);
                }
            }
        }

        private void ValidateRegisterTerminal(RegisterTerminal registerTerminal)
        {
            // A DestinationId of zero or below means none and is not looked up. SectionId and
            // LaneId below are looked up whatever their value.
            if (registerTerminal.DestinationId > 0)
            {
                if (ValidationContext.GetKeyedSettingsObject(i => i.Destinations, registerTerminal.DestinationId, false) == null)
                {
                    AddIdNotFoundError(registerTerminal.DestinationId, "DestinationId", DataType.Destination);
                }
            }

            if (ValidationContext.GetKeyedSettingsObject(i => i.Sections, registerTerminal.SectionId, false) == null)
            {
                AddIdNotFoundError(registerTerminal.SectionId, "SectionId", DataType.Section);
            }

            if (ValidationContext.GetKeyedSettingsObject(i => i.Lanes, registerTerminal.LaneId, false) == null)
            {
                AddIdNotFoundError(registerTerminal.LaneId, "LaneId", DataType.Lane);
            }

            // Only a LocalPrinterId that has a value is resolved.
            if (registerTerminal.LocalPrinterId.HasValue)
            {
                if (ValidationContext.GetKeyedSettingsObject(i => i.Printers, registerTerminal.LocalPrinterId.Value, false) == null)
                {
                    AddIdNotFoundError(registerTerminal.LocalPrinterId, "LocalPrinterId", DataType.Printer);
                }
            }

            // Like DestinationId, a non-positive PaymentDeviceId is treated as not set.
            if (registerTerminal.PaymentDeviceId > 0)
            {
                if (ValidationContext.GetKeyedSettingsObject(i => i.PaymentDevices, registerTerminal.PaymentDeviceId, false) == null)
                {
                    AddIdNotFoundError(registerTerminal.PaymentDeviceId, "PaymentDeviceId", DataType.PaymentDevice);
                }
            }

            // Images are checked through ValidateInt32Id rather than a keyed settings lookup.
            if (registerTerminal.ScreenSaverImageId.HasValue)
            {
                if (!ValidationContext.ValidateInt32Id(DataType.Image, registerTerminal.ScreenSaverImageId.Value))
                {
                    AddIdNotFoundError(registerTerminal.ScreenSaverImageId.Value, "ScreenSaverImageId", DataType.Image);
                }
            }

            // Register 1 must be included in topology, allow master and be active. Any failing
            // condition gives the same single error.
            if (registerTerminal.Number == 1)
            {
                if (registerTerminal.ExcludeFromTopology || registerTerminal.AllowMaster == false || registerTerminal.IsActive == false)
                {
                    AddSimpleValidationMessage(ValidationMessages.ValidateRegisterWithNumber1, ValidationMessageSeverity.Error);
                }
            }
        }

        private void ValidateTerminal()
        {
            // Inactive terminals are skipped entirely, so their references may point at missing
            // objects without any error.
            if (!Terminal.IsActive)
                return;

            // Types other than Register and Kitchen get no checks. The casts rely on Type matching
            // the runtime class.
            if (Terminal.Type == TerminalType.Register)
            {
                ValidateRegisterTerminal((RegisterTerminal)Terminal);
            }
            else if (Terminal.Type == TerminalType.Kitchen)
            {
                ValidateKitchenTerminal((KitchenTerminal)Terminal);
            }
        }

        private void ValidateTerminals()
        {
            // Deleted terminals are excluded from both checks, but inactive ones stay in for the
            // duplicate-number check.
            var activeTerminalsWithoutDeleted = Terminals.WhereNotDeleted().ToArray();

            // The master must be active, numbered 1, of Register type, included in topology and
            // allowed to be master. The as casts are reached only after the Type test has passed.
            var terminalNo1 = activeTerminalsWithoutDeleted.FirstOrDefault(i => i.IsActive == true && i.Number == 1 && i.Type == TerminalType.Register &&
             !(i as RegisterTerminal).ExcludeFromTopology && (i as RegisterTerminal).AllowMaster);

            if (terminalNo1 == null)
            {
                AddSimpleValidationMessage(ValidationMessages.ValidateMasterRegister, ValidationMessageSeverity.Error);
            }

            // Each number shared by two or more non-deleted terminals is reported once. For
            // example, numbers 2, 2, 2, 3 give a single message for 2.
            var terminalsWithSameNumbers = activeTerminalsWithoutDeleted
                .GroupBy(i => i.Number)
                .Where(i => i.Count() > 1)
                .Select(i => i.Key);

            foreach (var terminalNumber in terminalsWithSameNumbers)
            {
                AddSimpleValidationMessage($"The terminal number '{terminalNumber}' is used more than once.", ValidationMessageSeverity.Error);
            }
        }

        private void ValidateKeypads(KitchenTerminal kitchenTerminal)
        {
            var primaryKeypad = ValidationContext.GetKeyedSettingsObject(i => i.KitchenKeypads, kitchenTerminal.PrimaryKeypadId.Value, false);
            var secondaryKeypad = ValidationContext.GetKeyedSettingsObject(i => i.KitchenKeypads, kitchenTerminal.SecondaryKeypadId.Value, false);

            // If either keypad cannot be resolved, the overlap check is skipped. The unresolved
            // ids are not reported here.
            if (primaryKeypad == null || secondaryKeypad == null)
            {
                return;
            }

            foreach (var keyBehaviorMap in primaryKeypad.KeyBehaviorMaps)
            {
                // At most one error is raised: the loop stops at the first key mapped in both
                // keypads.
                if (secondaryKeypad.KeyBehaviorMaps.Exists(item => item.Key == keyBehaviorMap.Key))
                {
                    AddSimpleValidationMessage(ValidationMessages.KeypadUniqueKeys, ValidationMessageSeverity.Error);
                    break;
                }
            }
        }
    }
}
