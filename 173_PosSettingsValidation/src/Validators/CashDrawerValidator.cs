/*
 * Checks that a cash drawer's terminal exists. For drawers opened through a printer, it also
 * checks the assigned printer: it must be set, must exist, must have an interface other than None,
 * and must not be the ManualOpos model.
 */
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;
using Pos.Utilities;
using System;

namespace Pos.Settings.Validation.Validators
{
    internal class CashDrawerValidator : NodeSettingsValidator
    {
        private CashDrawer CashDrawer { get { return Target as CashDrawer; } }

        public CashDrawerValidator(ValidationContext validationContext) : base(validationContext) { }

        protected override void ValidateCore()
        {
            // Verify that terminal exists
            if (!ValidationContext.ValidateInt32Id(DataType.Terminal, CashDrawer.TerminalId))
            {
                // A missing terminal is reported, but the printer checks still run, so a drawer
                // can get both a terminal error and a printer error.
                AddIdNotFoundError(CashDrawer.TerminalId, "TerminalId", DataType.Terminal);
            }

            if (CashDrawer.Type == CashDrawerType.Printer)
            {
                // The printer checks stop at the first failure through return, so at most one
                // printer error is reported.
                if (CashDrawer.PrinterId == null)
                {
                    AddSimpleValidationMessage("A printer has not been assigned.", ValidationMessageSeverity.Error);
                    return;
                }

                // The default lookup skips deleted printers, so a printer that has been deleted is
                // reported as not found.
                Printer printer = ValidationContext.GetKeyedSettingsObject<Printer>(i => i.Printers, CashDrawer.PrinterId.Value);

                if (printer == null)
                {
                    AddIdNotFoundError(CashDrawer.PrinterId, "PrinterId", DataType.Printer);
                    return;
                }

                if (printer.Interface == PrinterInterface.None)
                {
                    AddSimpleValidationMessage(string.Format("The assigned printer '{0}' has an interface type of None.", printer.Name), ValidationMessageSeverity.Error);
                    return;
                }

                // This is the last check, so it needs no return.
                if (printer.Model == PrinterModel.ManualOpos)
                {
                    AddSimpleValidationMessage(ValidationMessages.NoOposPrinterForCashDrawer, ValidationMessageSeverity.Error);
                }
            }
        }
    }
}
