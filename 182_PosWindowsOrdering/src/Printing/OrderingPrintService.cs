/*
 * Builds receipt and chit content for ordering terminals: a store header, configured printer
 * messages with their placeholders filled in, and a closing feed and cut. AddPrinterMessages first
 * works out which frequency-based messages an order gets and stores that choice on the order once.
 * It then filters the active messages by printer, position, items, days, times, destination,
 * section, terminal type, subtotal and date range, and writes each one with its alignment.
 * Placeholder tokens are replaced through a table of lazily run helpers, each of which falls back
 * to fixed text when data is missing. The header and the placeholder helpers read the static
 * PosWindowsClient.ClientInterface, while message filtering reads the instance LocationSettings
 * and LocationState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Clients;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Common.Printing;
using Pos.Windows.Interfaces.SurveyCode;
using ILocationState = Pos.State.ILocationState;

namespace Pos.Windows.Ordering.Printing
{
    public class OrderingPrintService : Payment.Common.IOrderingPrintService
    {
        /// <summary>
        /// Left null by the single-argument constructor; FormatMessage reads GroupSettings from it
        /// for the %OrderId% token.
        /// </summary>
        public IClientInterface ClientInterface { get; set; }

        /// <summary>
        /// Read only by AddPrintedMessageIds, to find the order's position among the numbered
        /// orders.
        /// </summary>
        public ILocationState LocationState { get; set; }

        /// <summary>
        /// Supplies the printer message definitions, loyalty cards and location options used by
        /// filtering and placeholders, so it must be set before any printer message method runs.
        /// </summary>
        public Pos.Settings.ILocationSettings LocationSettings { get; set; }

        public int PrintJobExpireShortTime => OrderingPrintHelper.PrintJobExpireShortTime;

        /// <summary>
        /// Null when the single-argument constructor is used; every log call goes through ?. so
        /// logging is then silently skipped.
        /// </summary>
        private readonly ILogger<OrderingPrintService> _logger;
        private readonly ISurveyCodeService _surveyCodeService;

        /// <summary>
        /// Leaves ClientInterface, LocationState, LocationSettings and the logger null. The header
        /// methods still work because they read the static client, but the properties must be
        /// assigned before AddPrinterMessages is called.
        /// </summary>
        public OrderingPrintService(
            ISurveyCodeService surveyCodeService)
        {
            _surveyCodeService = surveyCodeService;
        }

        public OrderingPrintService(
            IClientInterface clientInterface,
            ILogger<OrderingPrintService> logger,
            ISurveyCodeService surveyCodeService)
        {
            ClientInterface = clientInterface;
            // The same client object is cast to the state and settings interfaces; a direct cast
            // throws InvalidCastException if the object does not implement them.
            LocationState = (ILocationState)clientInterface;
            LocationSettings = (Pos.Settings.ILocationSettings)clientInterface;
            _logger = logger;
            _surveyCodeService = surveyCodeService;
        }


        /// <summary>
        /// Prints the header with no date line and no duplicate-receipt marker.
        /// </summary>
        public void AddHeaderToPrintJob(PrintJob job)
        {
            AddHeaderToPrintJob(job, null, null);
        }

        /// <summary>
        /// Prints the header with a date/time line but no duplicate-receipt marker.
        /// </summary>
        public void AddHeaderToPrintJob(PrintJob job, DateTime? dtDisplayTime)
        {
            AddHeaderToPrintJob(job, dtDisplayTime, null);
        }

        public void AddHeaderToPrintJob(PrintJob job, DateTime? dtDisplayTime, Order order)
        {
            var client = PosWindowsClient.ClientInterface;
            var options = client.Options.Location;
            // A terminal that is not an OrderingTerminal makes this cast throw; an unknown id
            // yields null and the early return below.
            var orderingTerminal = (OrderingTerminal)client.Terminals.GetById(client.CurrentTerminalId);
            // With no terminal or no local printer the job gets nothing at all, not even the
            // leading blank line.
            if (orderingTerminal == null)
            {
                return;
            }

            var printer = client.Printers.GetById(orderingTerminal.LocalPrinterId);
            
            if (printer == null)
            {
                return;
            }

            // The store-name block is skipped only for the three thermal models when they also
            // have a stored image number; every other printer gets the name text.
            if ((printer.Model != PrinterModel.Thermal3Inch && printer.Model != PrinterModel.Thermal3InchHeavyDuty && printer.Model != PrinterModel.Thermal4Inch) ||
                 printer.StoredImageNumber == PrinterImageNumber.None)
            {
                job.AddNewLine();

                if (options.Name != null && client.Options.Printing.Receipt.ShowStoreId)
                {
                    // Size and style are switched on before the name and switched off after it, so
                    // the rest of the header prints in the normal font.
                    OrderingPrintHelper.SetPrintJobSize(job, client.Options.Printing.Receipt.StoreIdFontSize, true);
                    OrderingPrintHelper.SetPrintJobStyle(job, client.Options.Printing.Receipt.StoreIdFontTypeface, true);
                    job.AddCenteredLine(options.Name);
                    OrderingPrintHelper.SetPrintJobSize(job, client.Options.Printing.Receipt.StoreIdFontSize, false);
                    OrderingPrintHelper.SetPrintJobStyle(job, client.Options.Printing.Receipt.StoreIdFontTypeface, false);
                }
            }

            job.AddNewLine();

            // The whole address block, including the phone line, depends on Address1 being
            // non-null; Address2 and Phone are also skipped when empty.
            if (options.Address1 != null)
            {
                job.AddCenteredLine(options.Address1);

                if (options.Address2 != null && options.Address2.Length > 0)
                {
                    job.AddCenteredLine(options.Address2);
                }

                // The city line is printed only when city, state and zip are all non-null, in the
                // form "City, ST 12345".
                if (options.City != null && options.State != null && options.Zip != null)
                {
                    job.AddCenteredLine(options.City + ", " + options.State + " " + options.Zip);
                }

                if (options.Phone != null && options.Phone.Length > 0)
                {
                    job.AddCenteredLine("Phone " + options.Phone);
                }

                job.AddNewLine();
            }

            // Only closed orders that have been printed more than once are marked; the count is
            // shown minus one, so a ReceiptPrintCount of 3 prints "Duplicate Receipt #2".
            if (order != null && order.Closed && order.ReceiptPrintCount > 1)
            {
                job.Bold = true;
                job.AddLine($"Duplicate Receipt #{order.ReceiptPrintCount - 1}");
                job.Bold = false;
            }

            // The short date goes on the left and the long time on the right of the same line.
            if (dtDisplayTime != null)
                job.AddLeftAndRightLine(dtDisplayTime?.ToShortDateString(), dtDisplayTime?.ToLongTimeString());
        }



        /// <summary>
        /// Each message is printed without chit numbering, so %ChitNumberTotalXofY% resolves to an
        /// empty string here.
        /// </summary>
        public void AddPrinterMessages(Pos.Interfaces.IPrintJob job,
            Order order,
            PrinterMessagePosition position,
            Payment.Common.PrinterMessageType printerMessageType)
        {
            // Must run before the filter, because the filter's final check reads
            // order.PrintedMessageIds; for a null order nothing is stored and that check passes.
            AddPrintedMessageIds(order);
            var validMessages = GetValidPrinterMessages(job, order, position, printerMessageType);
            foreach (var printerMessage in validMessages)
            {
                AddMessages(printerMessage, job, order, printerMessageType, position);
            }
        }

        /// <summary>
        /// Same flow as AddPrinterMessages, but the print state is passed through so
        /// %ChitNumberTotalXofY% can show the chit position.
        /// </summary>
        public void AddPrinterMessagesWithPrintState(Pos.Interfaces.IPrintJob job,
           Order order,
           PrinterMessagePosition position,
           Payment.Common.PrinterMessageType printerMessageType,
           OrderPrintState orderPrintState)
        {
            AddPrintedMessageIds(order);
            var validMessages = GetValidPrinterMessages(job, order, position, printerMessageType);
            foreach (var printerMessage in validMessages)
            {
                AddMessages(printerMessage, job, order, printerMessageType, position, orderPrintState);
            }
        }

        /// <summary>
        /// Picks the frequency-based messages for an order once; later calls reuse the stored list
        /// and do not recompute it.
        /// </summary>
        private void AddPrintedMessageIds(Order order)
        {
            if (order != null  && order.PrintedMessageIds == null)
            {
                // The order's zero-based index among orders with Number > 0, in dictionary
                // enumeration order, or -1 if it is not there. Example: index 5 is the sixth
                // order, so a Frequency of 3 matches (6 % 3 == 0) but a Frequency of 4 does not.
                // An index of -1 gives 0, which matches every frequency.
                var storeNumber =
                    LocationState.Orders.Values.Where(i => i.Number > 0).ToList().FindIndex(i => i.Id == order.Id);
                order.PrintedMessageIds = new IdList();
                // Messages with Frequency 0 or less are never added, and the filter's last check
                // then keeps them off any non-null order.
                foreach (var printerMessage in LocationSettings.PrinterMessages.Values.Where(x => x.Frequency > 0))
                {
                    if ((storeNumber + 1) % printerMessage.Frequency == 0)
                    {
                        order.PrintedMessageIds.Add(printerMessage.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the messages to print, in ascending Priority order, by skipping each candidate
        /// that fails any enabled limit. A null order fails every order-based limit but passes the
        /// frequency check at the end.
        /// </summary>
        private List<PrinterMessage> GetValidPrinterMessages(Pos.Interfaces.IPrintJob job,
            Order order,
            PrinterMessagePosition position,
            Payment.Common.PrinterMessageType printerMessageType)
        {
            var validMessages = new List<PrinterMessage>();
            // Only the Chits and Receipts types select anything; any other type yields an empty
            // list. OrderBy is stable, so messages with equal priority keep their dictionary
            // order.
            var validSortedMessages = LocationSettings.PrinterMessages.Values
                .Where(x => printerMessageType == Payment.Common.PrinterMessageType.Chits && x.PrintOnChits ||
                            printerMessageType == Payment.Common.PrinterMessageType.Receipts && x.PrintOnReceipts)
                .Where(x => !x.IsDeleted && x.Active)
                .OrderBy(i => i.Priority);
            foreach (var printerMessage in validSortedMessages)
            {
                // A printer-limited message prints only on printers whose id is in its list.
                if (printerMessage.LimitPrinters && !printerMessage.ValidPrinterIds.Contains(job.PrinterId))
                {
                    continue;
                }

                if (printerMessage.Position != position)
                {
                    continue;
                }

                // An item-limited message needs at least one live order entry (not deleted, voided
                // or cleared) whose ItemId is in its list; the loop stops at the first match.
                if (printerMessage.LimitItems)
                {
                    if (order == null)
                    {
                        continue;
                    }

                    var hasOrderItem = false;
                    var orderItems = order.Entries.Items.Where(x => !x.Deleted && ! x.Voided && !x.Cleared);
                    foreach (var orderItem in orderItems)
                    {
                        if (printerMessage.ValidItemIds.Contains(orderItem.ItemId))
                        {
                            hasOrderItem = true;
                            break;
                        }
                    }

                    if (!hasOrderItem)
                    {
                        continue; 
                    }
                }

                // Day and time checks both use the location's local time, read afresh for each
                // message.
                if (printerMessage.EnforceDays && !printerMessage.IsDayValid(LocationSettings.Options.Location.GetLocalTime(DateTime.UtcNow)))
                {
                    continue;
                }

                if (printerMessage.EnforceTimeRanges && !printerMessage.IsTimeValid(LocationSettings.Options.Location.GetLocalTime(DateTime.UtcNow)))
                {
                    continue;
                }

                if (printerMessage.LimitDestinations && (order == null || !printerMessage.ValidDestinationIds.Contains(order.DestinationId)))
                {
                    continue;
                }

                if (printerMessage.LimitSections && (order == null || !printerMessage.ValidSectionIds.Contains(order.SectionId)))
                {
                    continue;
                }

                if (printerMessage.LimitTerminals)
                {
                    if (order == null)
                    {
                        continue;
                    }

                    // Maps the order's source to a terminal type flag.
                    var type = Pos.Clients.TerminalHelper.GetValidTypeByOrderSource(order.Source);
                    // A source with no mapped type never matches; otherwise every bit of that type
                    // must be set in the message's allowed types.
                    if (type == ValidTerminalType.None || (printerMessage.ValidTerminalTypes & type) != type)
                    {
                        continue;
                    }
                }

                // The subtotal bounds are inclusive: a subtotal equal to MinimumSubTotal or
                // MaximumSubTotal still passes.
                if (printerMessage.EnforceSubTotal && (order == null || order.SubTotal < printerMessage.MinimumSubTotal || order.SubTotal > printerMessage.MaximumSubTotal))
                {
                    continue;
                }

                if (printerMessage.EnforceDateRanges)
                {
                    // Both ends of the date range are inclusive, and only the date part of the
                    // local time is compared.
                    if (LocationSettings.Options.Location.GetLocalTime(DateTime.UtcNow).Date < printerMessage.StartDate)
                    {
                        continue;
                    }

                    if (LocationSettings.Options.Location.GetLocalTime(DateTime.UtcNow).Date > printerMessage.EndDate)
                    {
                        continue;
                    }
                }

                // Frequency gate: with an order, a message is kept only if AddPrintedMessageIds
                // chose it; the null check short-circuits, so a null order never reaches
                // PrintedMessageIds.
                if (order == null || order.PrintedMessageIds.Contains(printerMessage.Id))
                {
                    validMessages.Add(printerMessage);
                }

            }

            return validMessages;
        }

        /// <summary>
        /// Writes one message: a blank line, then each text line with placeholders filled in and
        /// aligned, plus a trailing blank line only for bottom-position messages.
        /// </summary>
        private void AddMessages(PrinterMessage printerMessage,
            Pos.Interfaces.IPrintJob job,
            Order order,
            Payment.Common.PrinterMessageType printerMessageType,
            PrinterMessagePosition position,
            OrderPrintState orderPrintState = null)
        {
            string[] messageLines = printerMessage.GetMessageLines();

            if (messageLines != null && messageLines.Length > 0)
            {
                job.AddNewLine();

                foreach (var message in messageLines)
                {
                    string formattedMessage = message;

                    // Placeholders and survey codes are filled only for an order with a
                    // non-default Id; otherwise the raw text, tokens included, is printed.
                    if(order != null && order.Id != default)
                    {
                        formattedMessage = FormatMessage(order, formattedMessage, orderPrintState);
                        if(printerMessageType == Payment.Common.PrinterMessageType.Receipts ||
                           printerMessageType == Payment.Common.PrinterMessageType.Chits)
                        {
                            // Survey codes are embedded after the placeholder pass, using the
                            // order's original open time in location local time.
                            formattedMessage = _surveyCodeService.EmbedSurveyCodes(
                                formattedMessage,
                                order,
                                LocationSettings.Options.Location.GetLocalTime(order.GetOriginalOpenTime()));
                        }
                    }

                    // An alignment other than Center, Left or Right prints nothing for that line.
                    switch (printerMessage.Alignment)
                    {
                        case HorizontalAlignmentType.Center:
                            job.AddCenteredLine(formattedMessage);
                            break;

                        case HorizontalAlignmentType.Left:
                            job.AddLine(formattedMessage);
                            break;

                        case HorizontalAlignmentType.Right:
                            job.AddRightLine(formattedMessage);
                            break;
                    }
                }

                if (position == PrinterMessagePosition.Bottom)
                {
                    job.AddNewLine();
                }
            }
        }

        /// <summary>
        /// Replaces every known token in one message line and returns the result, or an empty
        /// string if anything outside the individual token helpers throws.
        /// </summary>
        private string FormatMessage(Order order, string formattedMessage, OrderPrintState orderPrintState)
        {
            string GetStringOrderClosed()
            {
                return "--> Order Closed <--";
            }

            try
            {
                var client = PosWindowsClient.ClientInterface;
                // These are built eagerly for %ItemXofY%, so an error here is caught below and the
                // whole line comes back empty.
                var orderedItems = order.Entries.GetItems().ToList();
                var orderItem = order.GetSelectedItem();

                // Each token maps to a lambda, so a value is computed only when its token appears
                // in the line. Several tokens share a helper: %Destination% and
                // %OrderDestination%, %CurrentUser% and %EmployeeDisplayName%, %OrderName% and
                // %OrderNumberCallOut%.
                var defaultPrinterMessageFormatFunctionsByNames = new Dictionary<string, Func<string>>
                {
                    {"%OrderId%", () => order.GetIdFormatted((Pos.Groups.GroupClientSettings)ClientInterface.GroupSettings)},
                    {"%BalanceDue%", () => order.Balance.ToString("0.00")},
                    {"%CoinChange%", () => GetCoinChange(order.Balance)},
                    {"%CurrentBusinessDay%", () => LocationSettings.Options.Location.GetCurrentTime().ToShortDateString()},
                    {"%CurrentBusinessDayLong%", () => LocationSettings.Options.Location.GetCurrentTime().ToLongDateString()},
                    {"%OrderOwner%", () => GetOrderOwner(client, order)},
                    {"%CurrentUser%", () => GetCurrentUser(client, order)},
                    {"%Destination%", () => GetDestination(client, order)},
                    {"%OrderDestination%", () => GetDestination(client, order)},
                    {"%Lane%", () => GetLane(client, order)},
                    {"%Register%", () => GetRegister(client, order)},
                    {"%Section%", () => GetSection(client, order)},
                    {"%OrderName%", () => GetOrderName(client, order)},
                    {"%OrderNumber%", () => order.Number.ToString()},
                    {"%Date%", () => LocationSettings.Options.Location.GetCurrentTime().ToShortDateString()},
                    {"%ItemCount%", () => order.Entries.CalculateUndeletedOrderItemCount().ToString()},
                    {"%TimeSent%", () => GetSentTime(order)},
                    {"%TimeOpen%", () => order.OpenTime.ToLocalTime().ToString()},
                    {"%ItemXofY%", () => GetItemXofY(orderedItems, orderItem)},
                    {"%FutureOrderDate%", () => GetFutureOrderDate(client, order)},
                    {"%FutureOrderPhoneNumber%", () => GetFutureOrderPhoneNum(client, order)},
                    {"%FutureOrderTime%", () => GetFutureOrderTime(client, order)},
                    {"%customer.email%", () => GetCustomerEmail(client, order)},
                    {"%customer.fullname%", () => GetCustomerFullName(client, order)},
                    {"%customer.firstname%", () => GetCustomerFirstName(client, order)},
                    {"%customer.id%", () => GetCustomerId(order)},
                    {"%customer.preferredlocationid%", () => GetCustomerPreferredLocationId(client, order)},
                    {"%customer.signuplocationid%", () => GetCustomerSignUpLocationId(client, order)},
                    {"%customer.signupdate%", () => GetCustomerSignUpDate(client, order)},
                    {"%StoreID%", () => GetStoreId()},
                    {"%OrderClosed%", GetStringOrderClosed},
                    {"%PromiseTime%", () => GetPromiseTime(order)},
                    {"%OrderTotal%", () => order.Total.ToString()},
                    {"%EmployeeDisplayName%", () => GetCurrentUser(client, order)},
                    {"%OrderNumberCallOut%", () => GetOrderName(client, order)},
                    {"%customer.loyaltycard%", () => GetCustomerLoyaltyCard(client, order)},
                    {"%ChitNumberTotalXofY%", () => GetChitXofY(orderPrintState)}
                };

                // Tokens are tried in the order they were added. Each key is used as a
                // case-insensitive regex pattern, so "%orderid%" matches too, and every occurrence
                // in the line is replaced.
                foreach (var printerMessageFormatFunction in defaultPrinterMessageFormatFunctionsByNames)
                {
                    if (Regex.IsMatch(formattedMessage, printerMessageFormatFunction.Key, RegexOptions.IgnoreCase))
                    {
                        string formattedMessageField;
                        // If a helper throws, the error is logged and its token is left unchanged
                        // in the text, while the other tokens are still processed.
                        var isSuccess = TryExecutePrinterMessageFunction(printerMessageFormatFunction.Value, printerMessageFormatFunction.Key, out formattedMessageField);
                        if (isSuccess)
                        {
                            formattedMessage = Regex.Replace(formattedMessage, printerMessageFormatFunction.Key, formattedMessageField, RegexOptions.IgnoreCase);
                        }
                    }
                }

                return formattedMessage;
            }
            catch (Exception exception)
            {
                // The empty return makes the printed line blank instead of stopping the print job.
                _logger?.LogError(exception, "Failed to format message in Ordering Print Service");
                return "";
            }
        }

        /// <summary>
        /// Runs one token helper and turns any exception into a false result with an empty string,
        /// so a single failing token cannot abort the whole line.
        /// </summary>
        private bool TryExecutePrinterMessageFunction(Func<string> printerMessageFormatFunction, string nameOfMessage, out string replacedString)
        {
            replacedString = string.Empty;
            try
            {
                replacedString = printerMessageFormatFunction.Invoke();
                return true;
            }
            catch (Exception exception)
            {
                _logger?.LogError(exception, "Failed to execute printer format function for printer message: {printerMessage}", nameOfMessage);
                return false;
            }
        }

        private string GetCoinChange(decimal balance)
        {
            // A zero or negative balance gives "0.00".
            if (balance <= 0)
            {
                return 0.00M.ToString("0.00");
            }

            // This is the amount needed to reach the next multiple of 0.10. Example: balance 4.37
            // has remainder 0.07, giving 0.03. An exact multiple such as 4.30 gives 0.00.
            return decimal.Remainder(0.10M - decimal.Remainder(balance, 0.10M), 0.10M).ToString("0.00");
        }

        /// <summary>
        /// Like the other lookup helpers below, this falls back to a fixed text when the client is
        /// null or the record or its name is missing.
        /// </summary>
        private string GetOrderOwner(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Order Owner";
            }

            var orderOwner = client.Settings.Employees.GetById(order.OwnerId);
            if (orderOwner != null && !string.IsNullOrWhiteSpace(orderOwner.DisplayName))
            {
                return orderOwner.DisplayName;
            }

            return "No Order Owner";
        }

        private string GetCurrentUser(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Current User";
            }


            // With a session manager, the employee signed in on the order's terminal is preferred,
            // and the order owner is used when there is no session. A default Key means no match,
            // which falls through to order.OwnerDisplayName.
            var sessionManager = InStoreClientService.Hosting.Sessioning.SessionManager.Instance;
            if (sessionManager != null)
            {
                var terminalSession = sessionManager.GetTerminalSession(client.LocationId, order.TerminalId);
                var employee = terminalSession != null
                    ? client.Employees.FirstOrDefault(i => i.Key == terminalSession.EmployeeId)
                    : client.Employees.FirstOrDefault(i => i.Key == order.OwnerId);
                if (employee.Key != default)
                {
                    return employee.Value.DisplayName;
                }
            }
            else
            {
                // Without a session manager the owner is looked up directly; if that throws,
                // TryExecutePrinterMessageFunction catches it and the token stays in the text.
                return client.Employees.GetById(order.OwnerId).DisplayName;
            }

            return order.OwnerDisplayName;
        }

        private string GetDestination(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "Unknown Destination";
            }

            var destination = client.Destinations.GetById(order.DestinationId);
            if (destination != null && !string.IsNullOrWhiteSpace(destination.Name))
            {
                return destination.Name;
            }

            return "Unknown Destination";
        }

        private string GetLane(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "Unknown Lane";
            }

            var lane = client.Lanes.GetById(order.LaneId);
            if (lane != null && !string.IsNullOrWhiteSpace(lane.Name))
            {
                return lane.Name;
            }

            return "Unknown Lane";
        }

        private string GetRegister(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "Unknown Register";
            }

            var terminal = client.Terminals.GetById(order.TerminalId);
            if (terminal != null && !string.IsNullOrWhiteSpace(terminal.Name))
            {
                return terminal.Name;
            }

            return "Unknown Register";
        }

        private string GetSection(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "Unknown Section";
            }

            var section = client.Sections.GetById(order.SectionId);
            if (section != null && !string.IsNullOrWhiteSpace(section.Name))
            {
                return section.Name;
            }

            return "Unknown Section";
        }

        /// <summary>
        /// Uses the order's own name first, then the customer's full name, then the lane name plus
        /// order number; a lane "Front" with number 42 gives "Front - 42".
        /// </summary>
        private string GetOrderName(ClientInterface client, Order order)
        {
            var orderName = order.Name;

            if (string.IsNullOrWhiteSpace(orderName))
            {
                if (client == null)
                {
                    return "No Order Name";
                }

                if (order.CustomerId != Guid.Empty)
                {
                    orderName = client.GetCustomerById(order.CustomerId).FullName;
                }
                else
                {
                    var lane = client.Lanes.GetById(order.LaneId);
                    orderName = $"{lane.Name} - {order.Number}";
                }
            }
            return orderName;
        }

        private string GetSentTime(Order order)
        {
            // A LastSendTime of DateTime.MinValue means the order was sent only once, so the first
            // send time is shown instead.
            return order.LastSendTime == DateTime.MinValue 
                ? order.FirstSendTime.ToLocalTime().ToString()
                : order.LastSendTime.ToLocalTime().ToString();
        }

        /// <summary>
        /// Gives the selected item's one-based position; the third of five entries prints "3 Of 5".
        /// With no selection it returns an empty string.
        /// </summary>
        private string GetItemXofY(List<OrderItem> orderedItems, OrderItem selectedItem)
        {
            if (selectedItem == null)
            {
                return "";
            }
            return $"{orderedItems.IndexOf(selectedItem) + 1} Of {orderedItems.Count}";
        }

        private string GetChitXofY(OrderPrintState orderPrintState)
        {
            if (orderPrintState == null)
            {
                return "";
            }

            var chitPrintState = orderPrintState.ChitPrintState;
            // ItemIndex is printed as is, without the +1 used for %ItemXofY%.
            return $"{chitPrintState.ItemIndex} Of {chitPrintState.TotalItemChitCount}";
        }

        private string GetFutureOrderDate(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Future Order";
            }

            // A PickupTime of DateTime.MinValue counts as no future order; %FutureOrderTime% uses
            // the same rule.
            if (order.FutureOrder != null && order.FutureOrder.PickupTime != DateTime.MinValue)
            {
                return order.FutureOrder.PickupTime.ToLocalTime().ToShortDateString();
            }

            return "No Future Order";
        }

        private string GetFutureOrderPhoneNum(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Phone Number";
            }

            if (order.FutureOrder != null && !string.IsNullOrEmpty(order.FutureOrder.CustomerPhone))
            {
                return order.FutureOrder.CustomerPhone;
            }

            return "No Phone Number";
        }

        private string GetFutureOrderTime(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Future Order";
            }

            if (order.FutureOrder != null && order.FutureOrder.PickupTime != DateTime.MinValue)
            {
                // Twelve-hour clock with seconds and an AM/PM designator.
                return order.FutureOrder.PickupTime.ToLocalTime().ToString("hh:mm:ss tt");
            }

            return "No Future Order";
        }

        private string GetCustomerEmail(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Email";
            }

            if (order.CustomerId != Guid.Empty)
            {
                Customer customer = client.GetCustomerById(order.CustomerId);
                if (customer != null && !string.IsNullOrWhiteSpace(customer.EmailAddress))
                {
                    return customer.EmailAddress;
                }

                return "No Email";
            }

            return "No Email";
        }

        private string GetCustomerFullName(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Full Name";
            }

            if (order.CustomerId != Guid.Empty)
            {
                Customer customer = client.GetCustomerById(order.CustomerId);
                if (customer != null && !string.IsNullOrWhiteSpace(customer.FullName))
                {
                    return customer.FullName;
                }

                return "No Full Name";
            }

            return "No Full Name";
        }

        private string GetCustomerFirstName(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No First Name";
            }

            if (order.CustomerId != Guid.Empty)
            {
                Customer customer = client.GetCustomerById(order.CustomerId);
                if (customer != null && !string.IsNullOrWhiteSpace(customer.FirstName))
                {
                    return customer.FirstName;
                }

                return "No First Name";
            }

            return "No First Name";
        }

        private string GetCustomerId(Order order)
        {
            if (order.CustomerId != Guid.Empty)
            {
                return order.CustomerId.ToString();
            }

            return "No Customer";
        }

        private string GetCustomerLoyaltyCard(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Loyalty Card";
            }

            if (order.CustomerId != Guid.Empty)
            {
                Customer customer = client.GetCustomerById(order.CustomerId);
                // A LoyaltyCardId of 0 means no card; a card id with no matching entry in
                // LocationSettings falls through to the final fallback.
                if (customer != null && customer.LoyaltyCardId != 0)
                {
                    LoyaltyCard card = LocationSettings.LoyaltyCards.FirstOrDefault(i => i.Key == customer.LoyaltyCardId).Value;
                    if (card != null)
                    {
                        return card.Name;
                    }

                }
                else { return "No Loyalty Card"; }
            }

            return "No Loyalty Card";
        }

        private string GetCustomerPreferredLocationId(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Preferred Location";
            }

            if (order.CustomerId != Guid.Empty)
            {
                Customer customer = client.GetCustomerById(order.CustomerId);
                if (customer != null && customer.PreferredLocationId != Guid.Empty)
                {
                    return customer.PreferredLocationId.ToString();
                }

                return "No Preferred Location";
            }

            return "No Preferred Location";
        }

        private string GetCustomerSignUpLocationId(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Sign-up Location";
            }

            if (order.CustomerId != Guid.Empty)
            {
                Customer customer = client.GetCustomerById(order.CustomerId);
                if (customer != null && customer.SignupLocationId != Guid.Empty)
                {
                    return customer.SignupLocationId.ToString();
                }

                return "No Sign-up Location";
            }

            return "No Sign-up Location";
        }

        private string GetCustomerSignUpDate(ClientInterface client, Order order)
        {
            if (client == null)
            {
                return "No Sign-up Date";
            }

            if (order.CustomerId != Guid.Empty)
            {
                Customer customer = client.GetCustomerById(order.CustomerId);
                // A SignupTime of DateTime.MaxValue counts as no sign-up date.
                if (customer != null && customer.SignupTime != DateTime.MaxValue)
                {
                    return customer.SignupTime.ToShortDateString();
                }

                return "No Sign-up Date";
            }

            return "No Sign-up Date";
        }

        private string GetStoreId()
        {
            // A null Location object also takes the fallback, through the ?. operator.
            if (!string.IsNullOrEmpty(LocationSettings.Options.Location?.StoreId))
            {
                return LocationSettings.Options.Location.StoreId;
            }

            return "No StoreID";
        }

        private string GetPromiseTime(Order order)
        {
            // Unlike the future-order date and time tokens, this does not test for
            // DateTime.MinValue. The format is a two-digit day, an abbreviated month, a two-digit
            // year and a 24-hour time, with no separators between them.
            return order.FutureOrder == null
                ? "No Promise Time"
                : order.FutureOrder.PickupTime.ToLocalTime().ToString("ddMMMyyHH:mm");
        }

        public void FinishPrintJob(PrintJob job)
        {
            // Six blank lines are fed before the cut command.
            for (int i = 0; i < 6; i++)
            {
                job.AddNewLine();
            }

            job.AddCut(0x55);
        }

        /// <summary>
        /// Hands the job and its expiration to the shared OrderingClient instance; no state of this
        /// service is used.
        /// </summary>
        public void PrintJob(PrintJob job, DateTime expirationDate)
        {
            OrderingClient.Instance.ProcessPrintJob(job, expirationDate);
        }
    }
}
