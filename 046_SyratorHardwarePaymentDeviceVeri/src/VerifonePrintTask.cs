/*
 * Lays out receipt text lines on a print job, choosing each line's alignment from where its spaces
 * fall.
 */
using System.Collections.Generic;
using Payment.Common;
using Pos;
using Pos.Windows;

namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    public class VerifonePrintTask : Pos.Loyalty.Core.Tasks.PrintTask
    {
        public VerifonePrintTask(IOrderingPrintService orderingPrintHelper, IClientInterface clientInterface)
            : base(orderingPrintHelper, clientInterface)
        {
        }

        public VerifonePrintTask(IOrderingPrintService orderingPrintHelper, IClientInterface clientInterface, IPrinterHelper printerHelper)
            : base(orderingPrintHelper, clientInterface, printerHelper)
        {
        }

        /// <summary>
        /// Order matters here. Empty lines become blank lines, and any line containing Terminal ID
        /// is dropped. Of the rest, a line padded on both sides is centered first, then one with a
        /// space at its middle index is split there, then one with only a leading space goes right.
        /// Everything else is trimmed and printed left.
        /// </summary>
        protected override void PrintLines(PrintJob job, IEnumerable<string> lines)
        {
            foreach (var line in lines)
            {
                if (string.IsNullOrEmpty(line)) // Add empty line
                {
                    job.AddNewLine();
                }
                else if (line.Contains("Terminal ID")) // Skip Terminal ID text
                {
                    continue;
                }
                else // Split based on spaces
                {
                    var trailingSpace = line.EndsWith(" ");
                    // For AMOUNT  $5.00 (13 characters) index 6 is a space, so it prints AMOUNT on
                    // the left and $5.00 on the right.
                    var centeredSpace = line.Length >= 3 && line[line.Length / 2] == ' ';
                    var leadingSpace = line.StartsWith(" ");

                    // A line of one or two spaces passes none of these checks and ends up as an
                    // empty AddLine.
                    var shouldBeCentered = line.Length >= 3 && leadingSpace && trailingSpace;
                    var shouldBeLeftAndRight = !leadingSpace && centeredSpace && !trailingSpace;
                    var shouldBeRight = line.Length >= 2 && leadingSpace && !trailingSpace;

                    if (shouldBeCentered)
                    {
                        job.AddCenteredLine(line.Trim());
                    }
                    else if (shouldBeLeftAndRight)
                    {
                        var length = line.Length / 2;
                        var left = line.Substring(0, length);
                        var right = line.Substring(length);
                        job.AddLeftAndRightLine(left.Trim(), right.Trim());
                    }
                    else if (shouldBeRight)
                    {
                        job.AddRightLine(line.Trim());
                    }
                    else
                    {
                        job.AddLine(line.Trim());
                    }
                }
            }
        }
    }
}
