/*
 * Speed of service by hour report: its data object is empty, and the facade builds its print job
 * for the current register terminal's local printer.
 */
using Pos.Reports;
using System;

namespace Pos.Register.Reports
{
    public class SpeedOfServiceByHourReportGenerator : ReportGenerator
    {
        public SpeedOfServiceByHourReportGenerator(IReportFacade reportFacade) : base(reportFacade)
        {
        }

        /// <summary>
        /// reportData is not used; only a RegisterTerminal supplies a local printer id, so any
        /// other terminal type throws NotSupportedException.
        /// </summary>
        public override PrintJob GeneratePrintJob(ReportData reportData)
        {
            var terminal = _reportFacade.CurrentTerminal;

            if (terminal is Pos.Clients.RegisterTerminal registerTerminal)
            {
                return _reportFacade.CreateSpeedOfServiceByHour(terminal.Id, registerTerminal.LocalPrinterId);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a new empty data object whatever the criteria.
        /// </summary>
        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            return new Pos.Reports.SpeedOfServiceByHourData();
        }
    }
}
