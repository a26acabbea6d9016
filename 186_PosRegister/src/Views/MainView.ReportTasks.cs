/*
 * Runs a report on a BackgroundWorker, then shows it in a window chosen by report type. The DoWork
 * handler fetches the report data through the client interface and builds a print job from it. For
 * employee timecards it also fetches a second report for the previous pay period, limited to the
 * current employee. The completed handler hides the loading message and reports any error.
 * Otherwise, print-job reports open a preview window that can queue the chosen job for printing,
 * while tender, sales, hourly-sales and product-mix reports open typed windows over the raw data.
 */
using Microsoft.Extensions.Logging;
using Pos.Hardware;
using Pos.Register.Interfaces;
using Pos.Register.Resources;
using Pos.Register.Service;
using Pos.Reporting;
using Pos.Windows;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering;
using Pos.Windows.Resources;
using UserMessages = Pos.Register.Resources.UserMessages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Pos.Windows.Ordering.Printing;
using Pos.Register.Views;
using Pos.Reports;

namespace Pos.Register.Views
{
    public partial class MainView
    {
        private void RunReportInBackground(ReportType reportType)
        {
            // Both handlers use this captured reference instead of reading the property again,
            // including from the worker thread.
            var clientInterface = this.ClientInterface;
            // reportData and printJobs are shared by the two handlers; RunWorkerCompleted runs
            // only after DoWork has finished filling them.
            ReportData reportData = null;
            List<PrintJob> printJobs = new List<PrintJob>();

            var worker = new BackgroundWorker();
            worker.DoWork += (o, e) =>
            {
                WindowController.ShowTopLevelMessage(UserMessages.LoadingReport);
                // The callback receives the report's criteria object before the request is made.
                // For timecards it adds the current employee's id, and the cast relies on timecard
                // requests passing EmployeeTimecardCriteria.
                reportData = clientInterface.Report(reportType, (i) =>
                {
                    if (reportType == ReportType.EmployeeTimecard)
                        ((EmployeeTimecardCriteria)i).EmployeeIds.Add(clientInterface.CurrentEmployeeId);
                });

                // A print job is built for every report type, including those later shown in typed
                // windows, which ignore printJobs.
                printJobs.Add(ReportingService.GetReportPrintJob(reportData, reportType));

                // Timecards get a second print job, so printJobs holds two entries: the current
                // pay period first, then the previous one. The preview window's pay period buttons
                // are turned on only for this type.
                if (reportType == ReportType.EmployeeTimecard)
                {
                    var previousPayPeriodData = clientInterface.Report(reportType, (i) =>
                    {
                        var criteria = (EmployeeTimecardCriteria)i;
                        criteria.EmployeeIds.Add(clientInterface.CurrentEmployeeId);
                        criteria.PreviousPayPeriod = true;
                    });

                    printJobs.Add(ReportingService.GetReportPrintJob(previousPayPeriodData, reportType));
                }
            };

            worker.RunWorkerCompleted += (o, e) =>
            {
                WindowController.HideTopLevelMessage();

                // An exception thrown in DoWork arrives here as e.Error. A ClientException shows
                // only its message, while any other exception is logged as critical with its inner
                // exception before being shown. The return skips displaying any report.
                if (e.Error != null)
                {
                    if (e.Error is ClientException)
                        PosClientMessageBox.Show(e.Error.Message);
                    else
                    {
                        string message = "Unhandled exception running report";
                        Logger.LogCritical(e.Error.InnerException, $"{message}:{e.Error.Message}", Array.Empty<object>());
                        PosClientMessageBox.ShowException(e.Error.Message);
                    }
                    return;
                }

                switch (reportType)
                {
                    case ReportType.SystemSummary:
                    case ReportType.SalesSummary:
                    case ReportType.WorkstationSummary:
                    case ReportType.EmployeeTimecard:
                    case ReportType.EmployeeSummary:
                    case ReportType.PayPeriodEmployeeTimecard:
                    case ReportType.EmployeeSalesByHalfHour:
                    // this version's generators' reports: each shown over the print job its generator makes
                    case ReportType.DailySalesSummary: case ReportType.RegisterHourlyLabor: case ReportType.DailyClockInOutSummary: case ReportType.FohEmployeeSales:
                    case ReportType.FohItemAvailability: case ReportType.HourlySalesAndLaborBySection: case ReportType.RegisterEmployeesClockedIn:
                    case ReportType.RegisterHourly: case ReportType.RegisterHourlySalesPerLaborHour: case ReportType.SpeedOfServiceByHour:
                        // The preview opens only when at least one print job was built.
                        if (!printJobs.IsNullOrEmpty())
                        {
                            var window = new PrintedReportWindow(ReportNameHelper.GetReportName(reportType), this, printJobs)
                            {
                                ShowPayPeriodButtons = reportType == ReportType.EmployeeTimecard
                            };
                            var result = window.ShowDialog();

                            // A job is queued only when the dialog returns true and the local
                            // printer check passes. It expires PrintJobExpireShortTime minutes
                            // after now.
                            if (result.GetValueOrDefault(false) &&
                                OrderingUIHelper.CheckLocalPrinter())
                            {
                                var selectedPrintJob = window.SelectedPrintJob;
                                PrintingService.AddJob(selectedPrintJob, DateTime.Now.AddMinutes(OrderingPrintHelper.PrintJobExpireShortTime));
                            }
                        }
                        break;

                    case ReportType.FinishTimes:
                    case ReportType.TenderTotals:
                    case ReportType.TillTenderTotals:
                        // If the data is not RegisterTenderData, the as-cast yields null and no
                        // window opens, with no message shown.
                        var data = reportData as RegisterTenderData;
                        if (data != null)
                            new RegisterReportWindow(this, data).ShowDialog();
                        break;

                    case ReportType.RegisterSummary:
                        var sales = reportData as RegisterSalesData;
                        if (sales != null)
                            new SalesSummaryReportWindow(this, sales).ShowDialog();
                        break;

                    case ReportType.RegisterHourlySales:
                        var hourlySales = reportData as RegisterHourlySalesData;
                        if (hourlySales != null)
                            new RegisterHourlySalesReportWindow(this, hourlySales).ShowDialog();
                        break;
                    case ReportType.ProductMix:
                        var productMixData = reportData as ProductMixData;
                        if (productMixData != null)
                            new ProductMixReportWindow(this, productMixData).ShowDialog();
                        break;

                    // Any report type not listed above throws from inside the completed handler.
                    default:
                        throw new NotSupportedException();
                }
            };

            // Starts the work and returns at once; the report is shown later from
            // RunWorkerCompleted.
            worker.RunWorkerAsync();
        }
        
    }
}
