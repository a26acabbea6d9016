/*
 * Renders a PrintJob on a ClientPrinter by walking its items in order. Setting items assign
 * printer properties, content items call the matching print method, and the buffered output goes
 * out in a single SendBuffer call at the end. A job printed on a printer other than its original
 * one gets a copy with a centered "Rerouted from" heading first. Text-type lines are word wrapped
 * at 42 characters by WrapText before printing. The result is false when the printer is missing or
 * uninitialized, or when sending fails with PrinterException, and true otherwise.
 */
using Syrator.Foundation;
using Syrator.Hardware;
using Microsoft.Extensions.Logging;
using static Pos.PrintJob;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pos.Windows.Ordering.Printing
{
    /// <summary>
    /// This class provides extension methods for the JPOS printer to enable printing jobs transactionally.
    /// </summary>
    public static class PrintJobExtensions
    {
        #region Public Methods

        /// <summary>
        /// Settings are assigned at the point they appear in the item list, between the print calls
        /// around them, so reordering items changes which content they are applied next to.
        /// </summary>
        public static bool PrintTransactioned(PrintJob job, ClientPrinter printer, ILogger logger)
        {
            // This check runs before any item is processed, so an uninitialized printer receives
            // nothing.
            if (printer == null || !printer.IsInitialized())
            {
                return false;
            }

            //reroute the job if it is using an offline printer
            if (job.PrinterId != job.OriginalPrinterId)
            {
                // When this lookup yields null, the job prints without a heading.
                Printer originalPrinter = PosWindowsClient.ClientInterface.Printers[job.OriginalPrinterId];
                if (originalPrinter != null)
                {
                    // The heading goes into the job returned by Clone, not into the job passed in.
                    job = job.Clone();
                    string reRoutedText = "Rerouted from " + originalPrinter.Name;
                    // As a CenteredLine, the heading passes through the 42-character wrapping
                    // below: "Rerouted from " takes 14 characters, so a printer name of up to 28
                    // characters fits on one line.
                    job.Items.Insert(0, new CenteredLine(reRoutedText));
                }
            }

            //iterate through the items in the print job
            foreach (PrintJobItemBase item in job.Items)
            {
                // Item types with no case here are skipped without error.
                switch (item.PrintJobItemType)
                {
                    case PrintJobItemType.FilledLine:
                        {
                            // Each case casts with as, so an item whose class does not match its
                            // PrintJobItemType gives null and a NullReferenceException on the next
                            // member access. Only the first entry of a FilledLine's Text is
                            // printed.
                            FilledLine line = item as FilledLine;
                            printer.PrintFilledLine(line.Text[0]);
                            break;
                        }

                    case PrintJobItemType.LineFeed:
                        {
                            printer.PrintLineFeed();
                            break;
                        }

                    case PrintJobItemType.BarCode:
                        {
                            BarCode bar = item as BarCode;
                            printer.PrintBarcode(bar.Data, bar.Symbology);
                            break;
                        }

                    case PrintJobItemType.QRCode:
                        {
                            QRCode code = item as QRCode;
                            printer.PrintQRCode(code.Data);
                            break;
                        }

                    case PrintJobItemType.Bold:
                        {
                            printer.Bold = (item as SetBold).Enabled;
                            break;
                        }

                    case PrintJobItemType.Bottom:
                        {
                            printer.Bottom = (item as SetBottom).Enabled;
                            break;
                        }

                    case PrintJobItemType.BottomLineCount:
                        {
                            printer.BottomLineCount = (item as SetBottomLineCount).Count;
                            break;
                        }

                    case PrintJobItemType.FontB:
                        {
                            printer.FontB = (item as SetFontB).Enabled;
                            break;
                        }

                    case PrintJobItemType.Height:
                        {
                            printer.Height = (item as SetHeight).Height;
                            break;
                        }

                    case PrintJobItemType.Orientation:
                        {
                            printer.Orientation = (item as SetOrientation).Orientation;
                            break;
                        }

                    case PrintJobItemType.Image:
                        {
                            PrintJob.Image image = item as PrintJob.Image;
                            printer.PrintImage(image.ImageNumber);
                            break;
                        }

                    case PrintJobItemType.LeftCenterLine:
                        {
                            LeftCenterLine line = item as LeftCenterLine;
                            printer.PrintLeftCenter(line.Left, line.Center);
                            break;
                        }

                    case PrintJobItemType.LeftCenterRightLine:
                        {
                            LeftCenterRightLine line = item as LeftCenterRightLine;
                            printer.PrintLeftCenterRight(line.Left, line.Center, line.Right);
                            break;
                        }

                    case PrintJobItemType.LeftAndRightLine:
                        {
                            LeftAndRightLine line = item as LeftAndRightLine;
                            printer.PrintLeftRight(line.Left, line.Right);
                            break;
                        }

                    case PrintJobItemType.CenteredLine:
                    case PrintJobItemType.LeftLine:
                    case PrintJobItemType.RightLine:
                    case PrintJobItemType.Text:
                        {
                            // The four plain line kinds share one path: the text is wrapped, each
                            // piece becomes an item of the same kind, and each is printed with
                            // that kind's method, for example PrintCenteredLine for centered
                            // lines.
                            PrintText textLine = item as PrintText;
                            List<PrintText> wrappedItems = new List<PrintText>();
                            // The width is fixed at 42 characters and does not follow the
                            // printer's Width setting or the DoubleWidth flag.
                            List<string> wrappedText = WrapText(textLine.Text, 42);
                            if (item.PrintJobItemType == PrintJobItemType.CenteredLine)
                            {
                                wrappedText.ForEach((s) =>
                                {
                                    wrappedItems.Add(new CenteredLine(s));
                                });

                                wrappedItems.ForEach(i =>
                                {
                                    printer.PrintCenteredLine(i.Text);
                                });
                            }
                            else if (item.PrintJobItemType == PrintJobItemType.LeftLine)
                            {
                                wrappedText.ForEach((s) =>
                                {
                                    wrappedItems.Add(new LeftLine(s));
                                });

                                wrappedItems.ForEach(i =>
                                {
                                    printer.PrintLine(i.Text);
                                });
                            }
                            else if (item.PrintJobItemType == PrintJobItemType.RightLine)
                            {
                                wrappedText.ForEach((s) =>
                                {
                                    wrappedItems.Add(new RightLine(s));
                                });

                                wrappedItems.ForEach(i =>
                                {
                                    printer.PrintRight(i.Text);
                                });
                            }
                            else if (item.PrintJobItemType == PrintJobItemType.Text)
                            {
                                wrappedText.ForEach((s) =>
                                {
                                    wrappedItems.Add(new Text(s));
                                });

                                wrappedItems.ForEach(i =>
                                {
                                    printer.PrintText(i.Text);
                                });
                            }
                            break;

                        }

                    case PrintJobItemType.Cut:
                        {
                            printer.Cut();
                            break;
                        }

                    case PrintJobItemType.Center:
                        {
                            // Turning center off sets Left, not whatever justification was in
                            // effect before.
                            printer.Justification = (item as SetCenter).Enabled ? JustificationType.Center : JustificationType.Left;
                            break;
                        }

                    case PrintJobItemType.CenterRightLine:
                        {
                            CenterRightLine line = item as CenterRightLine;
                            printer.PrintCenterRight(line.Center, line.Right);
                            break;
                        }

                    case PrintJobItemType.DoubleHeight:
                        {
                            printer.DoubleHeight = (item as SetDoubleHeight).Enabled;
                            break;
                        }

                    case PrintJobItemType.DoubleWidth:
                        {
                            printer.DoubleWidth = (item as SetDoubleWidth).Enabled;
                            break;
                        }

                    case PrintJobItemType.Justify:
                        {
                            printer.Justification = (item as Justify).Justification;
                            break;
                        }

                    case PrintJobItemType.Red:
                        {
                            printer.Red = (item as SetRed).Enabled;
                            break;
                        }

                    case PrintJobItemType.Reverse:
                        {
                            printer.Reverse = (item as SetReverse).Enabled;
                            break;
                        }

                    case PrintJobItemType.Separation:
                        {
                            printer.Separation = (item as SetSeparation).Separation;
                            break;
                        }

                    case PrintJobItemType.Width:
                        {
                            printer.Width = (item as SetWidth).Width;
                            break;
                        }

                    case PrintJobItemType.Wrap:
                        {
                            printer.Wrap = (item as SetWrap).Wrap;
                            break;
                        }
                }
            }

            //send it off
            try
            {
                // Only SendBuffer's PrinterException is caught; an exception from an earlier print
                // call or cast leaves this method.
                printer.SendBuffer();
            }
            catch (PrinterException e)
            {
                logger.LogDebug(e, "Exception printing to Printer '" + printer.Printer.Name + "'");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Greedy word wrap: words are added to a line with single spaces until the next one would
        /// push it past maxLength. For maxLength 10, "hello big world" builds "hello big" (9). It
        /// then finds 9 + 1 + 5 = 15 too long, emits that line and restarts with "world", giving
        /// two lines.
        /// </summary>
        private static List<string> WrapText(string text, int maxLength)
        {
            // Text that is null, empty or already short enough comes back as a one-item list
            // unchanged, so its newlines are not split out.
            if (string.IsNullOrEmpty(text) || text.Length <= maxLength)
            {
                return new List<string>() { text };
            }

            List<string> resultLines = new List<string>();

            // Each newline-separated line wraps on its own; an empty line leaves the builder empty
            // and adds nothing, so blank lines are dropped once wrapping applies.
            List<string> lines = text.Split('\n').ToList();

            foreach (var line in lines)
            {
                List<string> words = line.Split(' ').ToList();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < words.Count; i++)
                {
                    var word = words[i];

                    // If adding the new word to the current line would be too long,
                    // then put this line in the result list and start a new line.
                    if (sb.Length > 0 && sb.Length + word.Length + 1 > maxLength)
                    {
                        resultLines.Add(sb.ToString());
                        sb = new StringBuilder();
                        i--;
                    }
                    // If the length of this word is longer than the max then chop it up
                    else if (sb.Length == 0 && word.Length > maxLength)
                    {
                        // A word longer than the line is cut to maxLength - 1 characters plus a
                        // hyphen, and the rest is inserted as the next word. With 42, a
                        // 50-character word gives 41 characters and "-", then a 9-character
                        // remainder that starts the next line.
                        resultLines.Add(word.Substring(0, maxLength - 1) + "-");
                        string newWord = word.Substring(maxLength - 1);
                        words.Insert(i + 1, newWord);
                    }
                    else
                    {
                        // Add a space if this is not the first word on a line
                        if (sb.Length > 0)
                        {
                            sb.Append(' ');
                        }
                        sb.Append(word);
                    }
                }
                // Flushes the last partial line, which the loop only emits when a following word
                // overflows.
                if (sb.Length > 0)
                {
                    resultLines.Add(sb.ToString());
                }
            }

            return resultLines;

        }

        #endregion
    }
}
