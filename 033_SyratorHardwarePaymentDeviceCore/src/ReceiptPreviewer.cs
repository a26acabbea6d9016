/*
 * Renders a receipt print job as an HTML page and writes it to a file for viewing, controlled by
 * app settings read on every call. DumpPaymentDeviceReceipt walks the job's items in order,
 * turning text lines into pre blocks, bold and red toggles into opening or closing tags, line
 * feeds into breaks and barcodes into text in a barcode web font. It then passes the markup to
 * SafeWrite, which picks a unique file name under a lock and writes the file. Failures are logged
 * and do not reach the caller.
 */
using Microsoft.Extensions.Logging;
using Pos;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;

namespace Syrator.Hardware.PaymentDevice.Core
{
    internal class ReceiptPreviewer
    {
        ILogger _logger;
        private const string displayTextStyle = "\"display:inline\"";

        /// <summary>
        /// Per-instance count of files made under each base name, so names made within the same
        /// tick get -0, -1 and -2 suffixes; entries are never removed.
        /// </summary>
        private Dictionary<string, int> _fileNames = new Dictionary<string, int>();

        public ReceiptPreviewer()
        {
            // If no logger factory resolves, _logger stays null and every log call below is
            // skipped through ?.
            _logger = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Microsoft.Extensions.Logging.ILoggerFactory>(false)?.CreateLogger("ReceiptPreviewer");
        }
        /// <summary>
        /// Dump any printjob to html, pre-rendering monospace and font to a html file.
        /// Files are written to the current working directory, with 
        /// sequential incremented file names. Use caution on large volumes - periodic cleaning
        /// policy is recommended!
        /// </summary>
        /// <param name="job"></param>
        public void DumpPaymentDeviceReceipt(PrintJob job)
        {
            try
            {
                // Create an html wrapper such that a monospace font is presented
                if (job == null || job.Items.Count < 1) 
                    return;

                // The flag stays false when the setting is missing or not a boolean, so previews
                // are off unless this setting is "true".
                bool.TryParse( ConfigurationManager.AppSettings["GenerateReceiptPreview"], out var generateReceiptPreview);
                if (!generateReceiptPreview) 
                    return;

                int.TryParse(ConfigurationManager.AppSettings["ReceiptPreviewsWidthChars"], out var receiptWidth);
                // A missing, non-numeric, zero or negative width falls back to 40 characters.
                receiptWidth = receiptWidth > 0 ? receiptWidth : 40;
                bool.TryParse(ConfigurationManager.AppSettings["AutoOpenReceiptPreview"], out var autoOpenReceiptPreview);
                var sb = new StringBuilder();
                sb.AppendLine("<style>pre {font-family:Consolas;margin:1 1;}</style>");
                sb.AppendLine(@"<style>@import url('https://fonts.googleapis.com/css2?family=Libre+Barcode+39&display=swap');
                                .libre-barcode-39-regular {font-family: ""Libre Barcode 39"", system-ui;font-weight: 400;font-style: normal;font-size: xx-large;}</style>");
                sb.AppendLine("<div style='border-width:2px;border-style:solid;border-color:#999;display:inline-block;margin:25;box-shadow:5px 5px 25px #aaa;'>");

                foreach (var line in job.Items)
                {
                    switch (line.PrintJobItemType)
                    {
                        case PrintJob.PrintJobItemType.BarCode:
                            // To populate inline span values, must surround with wider pre element
                            var barcodeString = line.GetPrinterString(receiptWidth);
                            // The asterisks are the Code 39 start and stop characters the barcode
                            // font needs to draw a complete symbol.
                            sb.Append($"<pre  class=\"libre-barcode-39-regular\">*{barcodeString}*</pre>");
                         
                            break;

                        // Images, QR codes, cuts and other non-text items produce no output in
                        // the preview.
                        case PrintJob.PrintJobItemType.LineFeed:
                            sb.AppendLine("<br />");
                            break;

                        case PrintJob.PrintJobItemType.Bold:
                            // Bold items only emit tags, so the b element closes only when a
                            // disabled Bold item follows an enabled one.
                            sb.Append(((PrintJob.SetBold)line).Enabled ? "<b>" : "</b>");
                            break;

                        case PrintJob.PrintJobItemType.Red:
                            SetRedTextColor(sb, line);
                            break;

                            // Text and Line Items rendernder identically - column aligned
                        case PrintJob.PrintJobItemType.Text:
                        case PrintJob.PrintJobItemType.CenteredLine:
                        case PrintJob.PrintJobItemType.CenterRightLine:
                        case PrintJob.PrintJobItemType.FilledLine:
                        case PrintJob.PrintJobItemType.LeftAndRightLine:
                        case PrintJob.PrintJobItemType.LeftCenterLine:
                        case PrintJob.PrintJobItemType.LeftCenterRightLine:
                        case PrintJob.PrintJobItemType.LeftLine:
                        case PrintJob.PrintJobItemType.RightLine:
                            // Each line becomes its own pre block, laid out for receiptWidth
                            // columns by GetPrinterString, and the monospace font keeps those
                            // columns aligned.
                            var printString = line.GetPrinterString(receiptWidth);
                            // newlines cause confusion when rendering as html!
                            printString = printString?.Replace("\n","");
                            sb.Append($"<pre>{printString}</pre>");
                            break;

                        default:
                            break;
                    }
                }

                SafeWrite(sb,autoOpenReceiptPreview);

            }
            catch (Exception ex)
            {
                // Also catches the rethrow from SafeWrite, so a failed write reaches the caller
                // only as this warning.
                _logger?.LogWarning("Receipt Previewer failed to print in DumpPaymentDeviceReceipt", ex);
            }
        }

        /// <summary>
        /// Set red text 
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="line"></param>
        private void SetRedTextColor(StringBuilder sb, PrintJob.PrintJobItemBase line)
        {
            var redStyle = "\"color: red;\"";
            // An enabled Red item opens a red-styled pre and a disabled one closes it, so the text
            // blocks in between nest inside it.
            var openPreTag = (line as PrintJob.SetRed).Enabled ? $"<pre style={redStyle}>" : $"</pre>";
            sb.Append(openPreTag);

        }

        private void SafeWrite(StringBuilder sb, bool openAfterWrite)
        {

            try
            {   
                var dt = DateTime.Now;
                var startOfDay = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                // The base name is month and day plus the ticks (100-nanosecond units) since
                // midnight, so calls in the same tick share a base name and rely on the counter.
                string fileName = $"Receipt-{dt:MMM-dd} {(dt-startOfDay).Ticks}";
                lock (_fileNames)
                {
                    if (_fileNames.ContainsKey(fileName))
                    {
                        var value = _fileNames[fileName];
                        // The first repeat finds 0, stores 1 and names the file -1; the next finds
                        // 1 and gets -2.
                        _fileNames[fileName] += 1;
                        
                        fileName = $"{fileName}-{value+1}.htm";
                    }
                    else
                    {

                        _fileNames.Add(fileName, 0);
                        fileName += "-0.htm";
                    }
                }

                // The name is relative, so the file lands in the current working directory; the
                // write runs outside the lock.
                File.WriteAllText(fileName, sb.ToString());
                
                if (openAfterWrite)
                {
                    // Passes the .htm path to Process.Start to open it in the program associated
                    // with that file type.
                    System.Diagnostics.Process.Start(fileName);
                }
                
            }
            catch (Exception ex)
            {
                _logger?.LogError("Receipt Previewer failed to print at SafeWrite", ex);
                // Rethrown after logging so DumpPaymentDeviceReceipt also records the failure.
                throw;
            }
        }
    }
}
