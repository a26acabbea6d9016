/*
 * Exercises the register's report generators against an IReportFacade built as a Castle
 * DynamicProxy with no target, whose Facade interceptor answers each call by method name from its
 * public fields. Each test fills those fields with orders or shifts, generates a report and checks
 * its totals. The first test also turns the sales data into a print job after setting up the
 * client's terminal state. The last test calls the order-total calculation directly on a refund.
 */
using System;
using System.Linq;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos;
using Pos.Clients;
using Pos.Historical;
using Pos.Register.Reports;
using Pos.Register.Service;
using Pos.Reporting;
using Pos.Reports;
using Pos.State.Labor;
using Pos.Windows;
using Xunit;

namespace Enterprise.Tests.Register
{
    /// <summary>The register's reports (168): the sales and product-mix reports of the day's orders, the labor by section, and the printed summary (186).</summary>
    [Collection("The register's client")]
    public class ReportsTests
    {
        /// <summary>
        /// Answers every proxy call; property reads arrive as get_ names, so one switch on the
        /// method name serves both properties and methods.
        /// </summary>
        private class Facade : IInterceptor
        {
            public HistoricalOrders Orders = new HistoricalOrders();
            public Items Items = new Items { [7] = new Item { Id = 7, Name = "Burger" } };
            public RevenueCenters RevenueCenters = new RevenueCenters { [1] = new RevenueCenter { Id = 1, Name = "Food", Active = true } };
            public DateTime BusinessDate = new DateTime(2024, 5, 6);
            /// <summary>
            /// Job 3 belongs to section 4, which is why the labor test reads Sections[4].
            /// </summary>
            public Jobs Jobs = new Jobs { [3] = new Job { Id = 3, SectionId = 4 } };
            public Shifts Shifts = new Shifts();

            public void Intercept(IInvocation i)
            {
                switch (i.Method.Name)
                {
                    case "GetHistoricalOrders": i.ReturnValue = Orders; break;
                    case "get_Items": i.ReturnValue = Items; break;
                    case "get_RevenueCenters": i.ReturnValue = RevenueCenters; break;
                    case "get_Options": i.ReturnValue = new Options { Location = new LocationOptions { TimeZoneId = "UTC" } }; break;
                    // The shifts are one employee's, and the accounting week is the business date alone.
                    case "get_BusinessDate": case "GetWeekStartDate": case "GetWeekEndDate": i.ReturnValue = BusinessDate; break;
                    case "get_Jobs": i.ReturnValue = Jobs; break;
                    // Only employee 9 is listed, matching the EmployeeId of the test's shifts.
                    case "GetEmployeesWithShifts": i.ReturnValue = new IdList { 9 }; break;
                    case "GetShiftsForEmployee": i.ReturnValue = Shifts; break;
                    // The int first argument times the second, divided by 60, times the third: the
                    // labor test's 60 minutes at 12 with factor 1 gives 12.
                    case "CalculateGrossWages": i.ReturnValue = (int)i.Arguments[0] * (decimal)i.Arguments[1] / 60m * (decimal)i.Arguments[2]; break;
                    default:
                        // Every other settings collection and list is empty.
                        var type = i.Method.ReturnType;
                        // A class with a parameterless constructor gets a fresh empty instance;
                        // anything else, value types included, gets null.
                        i.ReturnValue = type.IsClass && type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
                        break;
                }
            }
        }

        private static HistoricalOrder Order(bool refund, params HistoricalItem[] items)
        {
            // Every order carries the same fixed totals, so two orders give 2 orders, 42 total
            // sales and 36 net sales.
            var order = new HistoricalOrder { IsRefund = refund, OrderCount = 1, GuestCount = 2, Tax = 1m, TotalSales = 21m, GrossSales = 20m, NetSales = 18m, CreatedTime = DateTime.UtcNow };
            order.Items.AddRange(items);
            return order;
        }

        [Fact]
        public void TheSalesAndProductMixReportsTotalTheDaysOrders()
        {
            var data = new Facade();
            // Three burgers, one of them voided, plus one more in a second order below: the
            // asserted quantity of 3 and value of 27 show the voided item is left out.
            data.Orders.Add(Order(false,
                new HistoricalItem { ItemId = 7, RevenueCenterId = 1, ItemNetSales = 9m },
                new HistoricalItem { ItemId = 7, RevenueCenterId = 1, ItemNetSales = 9m },
                new HistoricalItem { ItemId = 7, RevenueCenterId = 1, ItemNetSales = 9m, Voided = true }));
            data.Orders.Add(Order(false, new HistoricalItem { ItemId = 7, RevenueCenterId = 1, ItemNetSales = 9m }));
            var facade = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IReportFacade>(data);

            var mix = (ProductMixData)new ProductMixReportGenerator(facade).GenerateReport(null);
            var burger = mix.Details.Single();
            Assert.Equal(("Burger", "Food", 3, 27m, 9m), (burger.ItemName, burger.RevenueCenterName, burger.TotalQuantity, burger.TotalValue, burger.AveragePrice));

            var sales = (RegisterSalesData)new SalesReportGenerator(facade).GenerateReport(null);
            Assert.Equal(2m, sales.Summaries[SummaryType.OrderCount].Total);
            Assert.Equal(42m, sales.Summaries[SummaryType.TotalSales].Total);
            Assert.Equal(36m, sales.Summaries[SummaryType.NetSales].Total);
            // The average is net sales over order count: 36 / 2 = 18, not the 21 that total sales
            // would give.
            Assert.Equal(18m, sales.Summaries[SummaryType.OrderAverage].Total);

            // The register prints the summary on its local printer, each total under its caption.
            var state = new ClientInterface { CurrentTerminalId = 2 };
            // The created proxy is not kept; the test relies on what constructing the client does
            // with the ClientInterface state passed as its last argument.
            new ProxyGenerator().CreateClassProxy(typeof(PosWindowsClient), new object[] { Guid.NewGuid(), "Register", default(TerminalType), null, null, NullLoggerFactory.Instance, state }, new StandardInterceptor());
            // Terminal 2 is the current terminal, so its local printer 7 receives the summary.
            state.Terminals = new Terminals { [2] = new RegisterTerminal { Id = 2, LocalPrinterId = 7 } };
            var job = ReportingService.GetReportPrintJob(sales, ReportType.RegisterSummary);
            var captions = job.Items.OfType<PrintJob.LeftAndRightLine>().Select(l => l.Left).ToList();
            Assert.Equal(new[] { "Total sales", "Gift card issue reload", "Gift card promotions", "Refunds" }, captions.Take(4));
            Assert.Contains(" + Taxes", captions);
            Assert.Equal("Order average", captions.Last());
            // The summary's separators (one above gross sales) are blank lines, not uncaptioned totals.
            Assert.DoesNotContain(null, captions);
            // If no line is captioned gross sales, FindIndex returns -1 and the index below is out
            // of range, failing the test.
            var gross = job.Items.FindIndex(l => (l as PrintJob.LeftAndRightLine)?.Left == "Gross sales");
            Assert.IsType<PrintJob.LineFeed>(job.Items[gross - 1]);
        }

        [Fact]
        public void ADeletedShiftAddsNoLaborToItsJobsSection()
        {
            var data = new Facade();
            // Two shifts with the same hour and job, one deleted; counting both would give 120
            // minutes and 24 dollars instead of the asserted 60 and 12.
            foreach (var deleted in new[] { false, true })
            {
                var shift = new Shift { Id = Guid.NewGuid(), EmployeeId = 9, JobId = 3, BusinessDate = data.BusinessDate, PayRate = 12m, Deleted = deleted };
                // Hour 10 is the detail key read back from the section below.
                shift.MinutesWorkedByHour[10] = new MinutesWorked { Total = 60, MinutesByFactor = { [1m] = 60 } };
                data.Shifts.Add(shift.Id, shift);
            }
            var facade = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IReportFacade>(data);

            var report = (HourlySalesAndLaborBySectionData)new HourlySalesAndLaborBySectionReportGenerator(facade).GenerateReport(null);

            var hour = report.Sections[4].Details[10];
            Assert.Equal((60, 12m), (hour.LaborMinutes, hour.LaborDollars));
        }

        [Fact]
        public void ARefundedGiftCardAndTaxedItemLowerTheTotals()
        {
            var item = new HistoricalItem { Price = 10m };
            item.Taxes.Add(new HistoricalOrderItemTax { Amount = 1m });
            var refund = Order(true, item);
            refund.Items.Add(new HistoricalOrderGiftCard { Price = 25m });

            // The helper's preset totals are overwritten here; with tax included, gross sales are
            // the item's 10 plus its 1 of tax, negated for the refund.
            Pos.Historical.DataAccessHelper.CalculateOrderTotals(null, new ReportingOptions { IncludeTaxInGrossSales = true }, refund);

            Assert.Equal((-25m, -11m), (refund.TotalSales, refund.GrossSales));
        }
    }
}
