/*
 * Checks a single printer's settings against the rest of the node settings. ValidateCore runs its
 * checks one after another, and none of them stops the ones that follow. It checks the backup
 * printer reference and model match, the interface and TCP/IP path, the chit type and label
 * references, and whether an OPOS model has cash drawers attached. Lookups go through
 * ValidationContext.GetKeyedSettingsObject and the cash drawer list in
 * ValidationContext.NodeSettings.
 */
using System.Linq;
using System.Net;
using Pos.Settings.Typing;

namespace Pos.Settings.Validation.Validators
{
    internal class PrinterValidator : NodeSettingsValidator
    {
        #region Constructors

        public PrinterValidator(ValidationContext validationContext) : base(validationContext)
        {
        }

        #endregion

        /// <summary>
        /// Target cast to Printer; an object of another type gives null.
        /// </summary>
        private Printer Printer => Target as Printer;

        /// <summary>
        /// Performs all validation specific to the target.
        /// </summary>
        protected override void ValidateCore()
        {
            #region Validate BackupPrinterId

            // Both null and zero mean no backup printer, so neither is looked up.
            if (Printer.BackupPrinterId != null && Printer.BackupPrinterId != 0)
            {
                // Because of the as-cast, an entry found under that id that is not a Printer is
                // also reported as not found.
                var backupPrinter = ValidationContext.GetKeyedSettingsObject(i => i.Printers, Printer.BackupPrinterId.Value)as Printer;
                if (backupPrinter == null)
                {
                    AddIdNotFoundError(Printer.BackupPrinterId, "BackupPrinterId", DataType.Printer);
                }
                else if ((Printer.Model == PrinterModel.SavinPixel && backupPrinter.Model != PrinterModel.SavinPixel)
                         || (Printer.Model != PrinterModel.SavinPixel && backupPrinter.Model == PrinterModel.SavinPixel))
                {
                    // Reached when exactly one of the two printers is a SavinPixel model; both
                    // must be SavinPixel or neither.
                    AddSimpleValidationMessage(ValidationMessages.PrinterInvalidBackupPrinterId);
                }
            }

            #endregion

            #region Validate Interface

            // An unset interface is allowed only when the model is also unset or is SavinOPOS or
            // SLLinePrinterRevO.
            if (!Printer.Interface.HasValue && Printer.Model.HasValue)
            {
                if (Printer.Model.Value != PrinterModel.SavinOPOS &&
                    Printer.Model.Value != PrinterModel.SLLinePrinterRevO)
                {
                    AddSimpleValidationMessage(ValidationMessages.PrinterInterfaceRequired);
                }
            }

            // TcpIP validation
            if (Printer.Interface.HasValue)
            {
                // for TCP/IP interface, make sure Path contains a valid IP address
                if (Printer.Interface.Value == PrinterInterface.TcpIp)
                {
                    // IPAddress.TryParse accepts only literal IP addresses, so a host name in Path
                    // is reported the same way as an empty one.
                    if (string.IsNullOrEmpty(Printer.Path) || !IPAddress.TryParse(Printer.Path, out _))
                    {
                        AddSimpleValidationMessage(ValidationMessages.TcpIPAddressRequired);
                    }
                }
            }

            #endregion

            #region Validate KitchenLabelId

            // GetValueOrDefault treats a null label id as zero, so this branch means the printer
            // has no labels at all. Kitchen printers then need a chit type, and other printers
            // must have none.
            if (Printer.ItemLabelId.GetValueOrDefault() == 0 && Printer.SummaryLabelId.GetValueOrDefault() == 0)
            {
                if (Printer.IsKitchen)
                {
                    if (Printer.ChitType == null)
                    {
                        AddSimpleValidationMessage(ValidationMessages.InvalidKitchenPrinterChitType);
                    }
                }
                else
                {
                    //--> zero chit printers should NOT have a chit type.
                    if (Printer.ChitType != null)
                    {
                        AddSimpleValidationMessage(ValidationMessages.InvalidPrinterChitType);
                    }
                }
            }
            else
            {
                // Setting either label id requires a kitchen printer.
                if (Printer.IsKitchen == false)
                {
                    AddSimpleValidationMessage(ValidationMessages.InvalidKitchenLabelPrinter);
                }
            }

            // else if NOT zero
            if (Printer.ItemLabelId > 0)
            {
                // The lifted comparison above is false for null, so Value is read only when an id
                // is present.
                var label = ValidationContext.GetKeyedSettingsObject(i => i.Labels, Printer.ItemLabelId.Value);
                if (label == null)
                {
                    AddIdNotFoundError(Printer.ItemLabelId, "ItemLabelId", DataType.Label);
                }
            }

            #endregion

            #region Validate CashDrawer

            // A printer with a CashDrawer must NOT be an OPOS printer.
            if (Printer.Model == PrinterModel.SavinOPOS)
            {
                // Only non-deleted drawers whose PrinterId matches this printer's Id count, and
                // one is enough for the error.
                var cashDrawersAttachedToPrinter = ValidationContext.NodeSettings.CashDrawers
                    .Where(i => i.PrinterId == Printer.Id).WhereNotDeleted();
                if (cashDrawersAttachedToPrinter.Any())
                {
                    AddSimpleValidationMessage(ValidationMessages.NoOposForPrinterWithCashDrawers);
                }
            }

            #endregion

            #region Validate SummaryChitLabelId

            if (Printer.SummaryLabelId > 0)
            {
                var label = ValidationContext.GetKeyedSettingsObject(i => i.Labels, Printer.SummaryLabelId.Value);
                if (label == null)
                {
                    AddIdNotFoundError(Printer.SummaryLabelId, "SummaryLabelId", DataType.Label);
                }
            }

            #endregion
        }
    }
}
