/*
 * Builds the hourly speed-of-service report for a register. Printing looks up the current
 * terminal, and only a register terminal gets a print job, sent to its local printer. Report data
 * is always a new empty data object.
 */
using Pos.Clients;
using Pos.Reports;
using Pos.Settings;
using Pos.Windows;
using System;

namespace Pos.Register.Service
{
    internal class SpeedOfServiceByHourReportGenerator: ReportGenerator
    {
        private IClientInterface ClientInterface
        {
            get { return PosWindowsClient.ClientInterface; }
        }

        private ILocationSettings LocationSettings
        {
            // Reads the same client interface object as ClientInterface, viewed as location
            // settings.
            get { return PosWindowsClient.ClientInterface; }
        }

        public override PrintJob GeneratePrintJob(ReportData reportData)
        {
            var terminal = LocationSettings.Terminals.GetById(ClientInterface.CurrentTerminalId);
            switch (terminal)
            {
                case RegisterTerminal register:
                    return Printing.RegisterPrintHelper.CreateSpeedOfServiceByHour(terminal.Id, register.LocalPrinterId);
                // Any other terminal type, or a null lookup result, lands here and throws.
                default:
                    throw new NotSupportedException();
            }
        }
        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            // The criteria are not used.
            return new SpeedOfServiceByHourData();
        }
    }
}
