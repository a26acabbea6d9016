/*
 * Declares everything a register report generator reads or builds through: configuration catalogs
 * such as day parts, tenders, taxes and revenue centers, the current terminal and business date,
 * historical orders, tills and deposits, shift and labor queries, and factory methods that produce
 * a PrintJob. Generators receive it in their constructor and take all their data from it.
 */
using System;
using Pos.Clients;
using Pos.Historical;
using Pos.Ordering;
using Pos.Reports;
using Pos.State;
using Pos.State.Labor;
using Syrator.Foundation;

namespace Pos.Register.Reports
{
    public interface IReportFacade
    {
        /// <summary>
        /// Text labels exposed for use in report output.
        /// </summary>
        string Label_Minute { get; }
        string Label_Paid { get; }
        string Label_Unpaid { get; }
        string Label_Unknown { get; }

        DayParts DayParts { get; }
        Discounts Discounts { get; }
        Destinations Destinations { get; }
        Employees Employees { get; }
        Items Items { get; }
        ItemGroups ItemGroups { get; }
        Jobs Jobs { get; }
        LaborGroups LaborGroups { get; }
        ModifierCodes ModifierCodes { get; }
        Options Options { get; }
        Promotions Promotions { get; }
        RevenueCenters RevenueCenters { get; }
        Sections Sections { get; }
        Surcharges Surcharges { get; }
        Taxes Taxes { get; }
        Tenders Tenders { get; }

        /// <summary>
        /// The sales generator keeps only payments whose business date equals BusinessDate, and the
        /// speed of service generator checks the type of CurrentTerminal before printing.
        /// </summary>
        Terminal CurrentTerminal { get; }
        DateTime BusinessDate { get; }

        EmployeeState GetEmployeeState(int employeeId);
        ItemState GetItemState(int itemId);

        /// <summary>
        /// Each Create method returns a PrintJob for the given terminal and printer; most also take
        /// the report's data object, while CreateFohEmployeeSales and CreateSpeedOfServiceByHour
        /// take none.
        /// </summary>
        PrintJob CreateDailyClockInOutSummary(
            int terminalId,
            int printerId,
            DailyClockInOutSummaryData data);

        PrintJob CreateDailySalesReport(
            int terminalId,
            int printerId,
            DailySalesData data);

        PrintJob CreateEmployeesClockedInReport(
            int terminalId,
            int printerId,
            RegisterEmployeesClockedInData data);

        PrintJob CreateEmployeeTimeCard(
            int terminalId,
            int printerId,
            RegisterEmployeeTimecardData data);

        PrintJob CreateFohEmployeeSales(
            int terminalId,
            int printerId);

        PrintJob CreateFohItemAvailabilityReport(
            int terminalId,
            int printerId,
            FohItemAvailabilityData data);

        PrintJob CreateHourly(
            int terminalId,
            int printerId,
            RegisterHourlySalesData data);

        PrintJob CreateHourlyGrossSalesPerLaborHour(
            int terminalId,
            int printerId,
            HourlySalesAndLaborData data);

        PrintJob CreateHourlyNetSalesPerLaborHour(
            int terminalId,
            int printerId,
            HourlySalesAndLaborData data);

        PrintJob CreateHourlySalesAndLabor(
            int terminalId,
            int printerId,
            HourlySalesAndLaborData data);

        PrintJob CreateSectionSalesAndLabor(
            int terminalId,
            int printerId,
            HourlySalesAndLaborBySectionData data);

        PrintJob CreateSpeedOfServiceByHour(
            int terminalId,
            int printerId);

        FutureDateOrderDeposits GetFutureDateOrderDeposits();
        HistoricalOrders GetHistoricalOrders();
        HistoricalParties GetHistoricalParties();
        HistoricalTills GetHistoricalTills();

        /// <summary>
        /// Week boundaries depend on the day the caller names as the first day of the week.
        /// </summary>
        DateTime GetWeekEndDate(DateTime date, DayOfWeek firstDayOfWeek);
        DateTime GetWeekStartDate(DateTime date, DayOfWeek firstDayOfWeek);
        
        IdList GetEmployeesWithShifts(DateRange dateRange);

        /// <summary>
        /// includedDeleted defaults to false and modifiedTime to null when the caller omits them.
        /// </summary>
        Shifts GetShiftsByBusinessDate(
            DateTime startDate,
            DateTime endDate,
            bool includedDeleted = false,
            DateTimeOffset? modifiedTime = null);

        Shifts GetShiftsForEmployee(int employeeId, DateRange dateRange);

        DateRange GetPeriod(DateTime dateInPeriod, Options options);

        void AllocateLabor(Options options, Shifts shifts);

        /// <summary>
        /// overtimeMultiplier defaults to 1 when omitted.
        /// </summary>
        decimal CalculateGrossWages(int minutesWorked, decimal hourlyPayRate, decimal overtimeMultiplier = 1);

        int CalculateTotalMinutes(Break value);
    }
}
