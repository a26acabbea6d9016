/*
 * Builds customer receipts, member summaries and payment drafts for orders, and submits them for
 * printing. PrintReceipt is the main path. It resolves the target printer and follows any reroute,
 * then appends the header, items, totals, payments, card details, footer, loyalty and QR blocks in
 * a fixed order, feeds blank lines, cuts, and submits the job with an expiry time. House account
 * drafts are built here copy by copy, while credit card and gift card drafts are handed to tasks
 * from the ordering task factory. The helpers share one PrintJob, so a font flag switched on for a
 * block must be switched off again before the next block.
 */
using Syrator.Collections.Generic;
using Payment.Common;
using Payment.Common.Interfaces;
using Payment.Common.Services.ContactlessPayment;
using Payment.ExternalProcessor;
using Pos.Clients;
using Pos.CompCard.Core;
using Pos.Groups;
using Pos.Settings;
using Pos.Windows;
using Pos.Windows.Exceptions;
using Pos.Windows.Helper;
using Pos.Windows.Common.Resources;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Tasks;
using Pos.Windows.Ordering.Tasks.PrintTasks;
using Pos.Windows.Service;
using Pos.Windows.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Ordering.Printing
{
    /// <summary>
    /// Holds no per-call state: every method works only on the order and PrintJob passed in, plus
    /// the static service handles and expiry setting declared below.
    /// </summary>
    public static class OrderingPrintHelper
    {
        /// <summary>
        /// Count of blank lines appended before each cut by FinishPrintJob, PrintHouseAccountDraft
        /// and PrintMemberSummary.
        /// </summary>
        public const int PostPrintFeedLines = 6;

        public static int PrintJobExpireLongTime = 7200;

        /// <summary>
        /// Minutes added by GetPrintExpireTime and PrintMemberSummary when they compute a job's
        /// expiry time. It is a mutable static, so changing it affects every job created
        /// afterwards.
        /// </summary>
        public static int PrintJobExpireShortTime = 10;

        /// <summary>
        /// Resolved once, when the class is first used. It adds the shared receipt header and
        /// printer messages, and it submits finished receipt and member summary jobs.
        /// </summary>
        public static IOrderingPrintService ServiceInstance { get;  } = Syrator.Services.ServiceProvider.Instance.GetService<IOrderingPrintService>();

        /// <summary>
        /// Resolved once, when the class is first used. PrintReceipt null-checks it before calling
        /// AddPaymentQRCodeToPrintJob, which is the only method here that calls into it.
        /// </summary>
        public static IContactlessPaymentService contactlessPaymentService { get; } = Syrator.Services.ServiceProvider.Instance.GetService<IContactlessPaymentService>();

        /// <summary>
        /// Re-read from PosWindowsClient on every access, so it always reflects the current client.
        /// </summary>
        private static IClientInterface ClientInterface
        {
            get { return PosWindowsClient.ClientInterface; }
        }

        private static IOrderingTaskFactory OrderingTaskFactory
        {
            get { return Pos.Windows.Ordering.Tasks.OrderingTaskFactory.Instance; }
        }

        /// <summary>
        /// The same settings object as ClientInterface.Settings. Some helpers read receipt options
        /// through this property and others through client.Options.
        /// </summary>
        private static ILocationSettings Settings
        {
            get { return PosWindowsClient.ClientInterface.Settings; }
        }
        /// <summary>
        /// Prints the order's display name between two dashed rules. The size and bold flags from
        /// the receipt's order number font options are switched on only around the name, so the
        /// closing rule and everything after it print at the normal size.
        /// </summary>
        internal static void AddCallOutNumber(PrintJob job, Pos.State.Order order)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            job.AddNewLine();
            job.AddFilledLine('-');
            SetPrintJobSize(job, clientInterface.Options.Printing.Receipt.OrderNumberFontSize, true);
            SetPrintJobStyle(job, clientInterface.Options.Printing.Receipt.OrderNumberFontTypeface, true);
            job.AddCenteredLine(clientInterface.GetOrderName(order.Id));
            SetPrintJobSize(job, clientInterface.Options.Printing.Receipt.OrderNumberFontSize, false);
            SetPrintJobStyle(job, clientInterface.Options.Printing.Receipt.OrderNumberFontTypeface, false);
            job.AddFilledLine('-');
        }

        /// <summary>
        /// Prints nothing when the raw text is null, empty or whitespace, so an order with no comp
        /// card data adds no lines.
        /// </summary>
        private static void AddCompCardDetailsToPrintJob(PrintJob job, string compCardDataRaw)
        {
            if (!string.IsNullOrWhiteSpace(compCardDataRaw))
            {
                job.AddNewLine();

                // The first comma-separated field is printed as the card number. Each later field
                // is a payment method, optionally followed by a colon and its balance.
                List<string> compCardData = compCardDataRaw.Split(',').ToList();

                job.AddLine("    CompCard Number: " + compCardData[0]);
                foreach (string paymentMethod in compCardData.Skip(1))
                {
                    string[] paymentData = paymentMethod.Split(':');
                    // For example, the text "123,Meal:5.00,Snack" prints "CompCard Number: 123",
                    // then "Meal - Balance: $5.00", then "Snack - Balance: $N/A", because the last
                    // field has no colon.
                    string balance = paymentData.Length > 1 ? paymentData[1] : "N/A";

                    job.AddLine("    " + paymentData[0] + " - Balance: $" + balance);
                }
            }
        }

        /// <summary>
        /// The whole delivery block prints in double height, double width and bold. All three flags
        /// are cleared before the closing rule so that the header which follows prints normally.
        /// The first name line is the customer's full name when a customer was found, otherwise the
        /// order's display name.
        /// </summary>
        public static void AddDeliveryDetailsToPrintJob(PrintJob job, Pos.State.Order order, Customer customer)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            CustomerAddress address = null;
            CustomerPhoneNumber phone = null;

            job.DoubleHeight = true;
            job.DoubleWidth = true;
            job.Bold = true;

            job.AddCenteredLine("Delivery Order");
            job.AddNewLine();

            if (customer != null)
            {
                job.AddCenteredLine(customer.FullName);
            }
            else
            {
                job.AddCenteredLine(clientInterface.GetOrderName(order.Id));
            }

            if (order.Delivery != null)
            {
                // An address stored on the delivery itself takes priority. Otherwise the
                // customer's saved address whose Id equals the delivery's AddressId is used. With
                // neither, no address lines print.
                address = order.Delivery.Address ?? customer?.Addresses.Where(a => a.Id == order.Delivery.AddressId).FirstOrDefault();
                // The phone number is chosen the same way as the address: the delivery's own
                // number first, then the customer's saved number with the matching PhoneNumberId.
                phone = order.Delivery.PhoneNumber ?? customer?.PhoneNumbers.Where(p => p.Id == order.Delivery.PhoneNumberId).FirstOrDefault();
            }

            if (address != null)
            {
                job.AddCenteredLine(address.Address1);
                if (!String.IsNullOrEmpty(address.Address2))
                {
                    job.AddCenteredLine(address.Address2);
                }
                job.AddCenteredLine(address.City + ", " + address.State);
                job.AddCenteredLine(address.PostalCode);
            }

            if (phone != null)
            {
                job.AddCenteredLine(phone.FormattedPhoneNumberWithExtension);
            }

            if (order.FutureOrder != null)
            {
                // The pickup time is converted to the location's local time before its date and
                // time are printed.
                var clientTime = clientInterface.Options.Location.GetLocalTime(order.FutureOrder.PickupTime);
                job.AddNewLine();
                job.AddCenteredLine("Requested Time");
                job.AddNewLine();
                job.AddCenteredLine(clientTime.ToShortDateString() + " " + clientTime.ToShortTimeString());
            }

            job.DoubleHeight = false;
            job.DoubleWidth = false;
            job.Bold = false;

            job.AddNewLine();
            job.AddFilledLine('-');
        }

        /// <summary>
        /// Discounts that are no longer found in the client's discount list, or whose amount is
        /// zero or negative, are skipped without any line.
        /// </summary>
        private static void AddDiscountsToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            job.AddNewLine();
            foreach (var orderDiscount in order.Discounts)
            {
                var discount = clientInterface.Discounts.GetById(orderDiscount.DiscountId);
                if ((discount != null) && (orderDiscount.Amount > 0M))
                {
                    // The amount is printed with a leading minus sign using the current culture's
                    // currency format. For example, an amount of 2.5 prints as -$2.50 under a US
                    // culture.
                    job.AddLeftAndRightLine(discount.PrintedName, String.Format("-{0:C}", orderDiscount.Amount));
                    if (!string.IsNullOrWhiteSpace(orderDiscount.Name))
                    {
                        job.AddLine("    Name: " + orderDiscount.Name);
                    }
                }
            }
        }

        private static void AddDonationsToPrintJob(PrintJob job, Pos.State.Order order)
        {
            job.AddNewLine();
            job.Bold = true;
            // The heading is singular only when the order has exactly one donation.
            job.AddCenteredLine(order.Donations.Count == 1 ? "Charitable Donation" : "Charitable Donations");
            job.Bold = false;
            job.AddNewLine();

            foreach (var donations in order.Donations)
            {
                job.AddLeftAndRightLine(donations.Name, donations.Amount.ToString("C"));
            }
        }

        /// <summary>
        /// Card processor (EMV) text is printed only for payments that are not deleted and carry
        /// additional data. Each block gets its own leading blank line.
        /// </summary>
        private static void AddEMVDataToPrintJob(PrintJob job, Pos.State.Order order)
        {
            foreach (var payment in order.Payments.Where(k => k.Deleted == false).ToList())
            {
                if (payment.AdditionalData != null)
                {
                    // When no payment device service is registered, the null-conditional call
                    // yields null, and the whitespace check below skips the payment.
                    string extractedEMVData = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IPaymentDeviceService>()?.ExtractEMVData(payment);

                    if (!string.IsNullOrWhiteSpace(extractedEMVData))
                    {
                        job.AddNewLine();
                        job.AddLine(extractedEMVData);
                    }
                }
            }
        }

        /// <summary>
        /// Prints pickup details only while the order is not fired. A fired future order gets its
        /// phone line from AddHeaderToPrintJob instead.
        /// </summary>
        private static void AddFutureOrderDetailsToJob(PrintJob job, Pos.State.Order order, Customer customer)
        {
            var client = PosWindowsClient.ClientInterface;

            if (!order.IsFired)
            {
                var customerName = order.Name;
                // The defaults are the order's Name and the future order's phone, or "Unknown"
                // when that phone is null. A customer found for the order overrides both: the name
                // always, and the phone only when the customer has a preferred phone number.
                var customerPhone = order.FutureOrder.CustomerPhone ?? "Unknown";
                if (customer != null)
                {
                    customerName = customer.FullName;
                    CustomerPhoneNumber preferredPhone = customer.PreferredPhoneNumber;
                    if (preferredPhone != null)
                    {
                        customerPhone = preferredPhone.FormattedPhoneNumberWithExtension;
                    }
                }

                var clientTime = client.Options.Location.GetLocalTime(order.FutureOrder.PickupTime);

                job.AddLine("Future Order: " + customerName);
                job.AddLine("Phone: " + customerPhone);
                job.AddLine("Pickup Date: " + clientTime.ToShortDateString());
                job.AddLine("Pickup Time: " + clientTime.ToShortTimeString());
                job.AddNewLine();
            }
        }

        /// <summary>
        /// Frames "Future Order" between two rules of asterisks. As a header (the default), it also
        /// adds a blank line after the frame; the footer call passes false.
        /// </summary>
        private static void AddFutureOrderBlockToPrintJob(PrintJob job, bool isHeader = true)
        {
            job.AddNewLine();
            job.AddFilledLine('*');
            job.AddCenteredLine("Future Order");
            job.AddFilledLine('*');
            if (isHeader)
            {
                job.AddNewLine();
            }
        }

        /// <summary>
        /// Sets the order of the receipt top: delivery block, top printer messages, the shared
        /// header, future and training banners, order id, order name, phone, employee, item count
        /// and call-out number, then a blank line and the future order pickup details.
        /// </summary>
        private static void AddHeaderToPrintJob(PrintJob job, Pos.State.Order order, Customer customer)
        {
            var client = PosWindowsClient.ClientInterface;
            // The order's destination decides two things: whether the delivery block prints here,
            // and whether the call-out number prints further down.
            var destination = client.Destinations.GetById(order.DestinationId);

            if (destination.IsDelivery)
            {
                AddDeliveryDetailsToPrintJob(job, order, customer);
            }

            ServiceInstance.AddPrinterMessages(job, order, PrinterMessagePosition.Top, PrinterMessageType.Receipts);
            // The header is stamped with the time of printing, not with the order's open time.
            ServiceInstance.AddHeaderToPrintJob(job, DateTime.Now.ToLocalTime(), order: order);

            // An unfired future order gets this banner here and again in the footer, through
            // AddFooterTextToPrintJob.
            if (order.IsFutureOrder && !order.IsFired)
            {
                AddFutureOrderBlockToPrintJob(job);
            }
            if (order.Training)
            {
                AddTrainingOrderBlockToPrintJob(job);
            }

            // Order id size and bold are enabled only around this single line.
            if (Settings.Options.Printing.Receipt.ShowOrderId)
            {
                SetPrintJobSize(job, client.Options.Printing.Receipt.OrderIdFontSize, true);
                SetPrintJobStyle(job, client.Options.Printing.Receipt.OrderIdFontTypeface, true);
                job.AddLine(string.Format(ReportContent.ReceiptOrderId, order.GetIdFormatted(ClientInterface.GroupSettings)));
                SetPrintJobSize(job, client.Options.Printing.Receipt.OrderIdFontSize, false);
                SetPrintJobStyle(job, client.Options.Printing.Receipt.OrderIdFontTypeface, false);
            }

            if (Settings.Options.Printing.Receipt.PrintOrderName)
            {
                AddOrderNameToPrintJob(job, order);
            }

            // This line prints only for fired orders. Once an order is fired,
            // AddFutureOrderDetailsToJob prints nothing, so the phone appears here instead.
            if (!string.IsNullOrEmpty(order.FutureOrder?.CustomerPhone) && order.IsFired)
            {
                job.AddLine("Phone: " + order.FutureOrder.CustomerPhone);
            }

            if (Settings.Options.Printing.Receipt.ShowEmployeeDisplayName)
            {
                var employee = Settings.Employees.GetById(order.OwnerId);
                if (employee != null)
                {
                    SetPrintJobSize(job, client.Options.Printing.Receipt.EmployeeDisplayNameFontSize, true);
                    SetPrintJobStyle(job, client.Options.Printing.Receipt.EmployeeDisplayNameFontTypeface, true);
                    job.AddLine(string.Format(ReportContent.ReceiptEmployee, employee.DisplayName));
                    SetPrintJobSize(job, client.Options.Printing.Receipt.EmployeeDisplayNameFontSize, false);
                    SetPrintJobStyle(job, client.Options.Printing.Receipt.EmployeeDisplayNameFontTypeface, false);
                }
            }

            if (Settings.Options.Printing.Receipt.PrintTotalItems)
            {
                // The item count uses the configured item group id together with the settings, so
                // it counts only what TotalItemsToPrint selects.
                job.AddLine(string.Format(ReportContent.TotalItems, order.Entries.TotalItemsToPrint(Settings.Options.Printing.Receipt.PrintTotalItemsForItemGroupId, Settings)));
            }

            // Delivery orders never get the call-out number, even when the option is on; their
            // name already prints in the delivery block.
            if (client.Options.Printing.Receipt.PrintCallOutNumber && !destination.IsDelivery)
            {
                AddCallOutNumber(job, order);
            }

            job.AddNewLine();

            if (order.IsFutureOrder)
            {
                // For a fired future order this call adds nothing, because the method checks
                // IsFired itself.
                AddFutureOrderDetailsToJob(job, order, customer);
            }
        }

        /// <summary>
        /// Prints the closed marker centred, with the receipt's closed-order font size and style
        /// switched on only around it.
        /// </summary>
        private static void AddOrderClosedTextToPrintJob(PrintJob job)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            job.AddNewLine();
            SetPrintJobSize(job, clientInterface.Options.Printing.Receipt.OrderClosedFontSize, true);
            SetPrintJobStyle(job, clientInterface.Options.Printing.Receipt.OrderClosedFontTypeface, true);
            job.AddCenteredLine("--> Order Closed <--");
            SetPrintJobSize(job, clientInterface.Options.Printing.Receipt.OrderClosedFontSize, false);
            SetPrintJobStyle(job, clientInterface.Options.Printing.Receipt.OrderClosedFontTypeface, false);
        }

        /// <summary>
        /// Sections print in receipt order: items, then surcharges, reductions and totals, then
        /// payments and balance. Donations, the reprint marker and the tax-exempt message follow
        /// only when they apply.
        /// </summary>
        private static void AddOrderDetailsToPrintJob(PrintJob job, Pos.State.Order order, ReceiptOrderEntryListBuilder orderBuilder)
        {
            orderBuilder.AddItemListToPrintJob(job);
            AddReductionsAndTotalsToPrintJob(job, order);
            AddPaymentsAndBalanceToPrintJob(job, order);
            if (order.Donations.Count > 0)
            {
                AddDonationsToPrintJob(job, order);
            }
            // PrintCount includes the first print, so the marker appears from the second print on.
            // For example, a PrintCount of 3 prints "Reprint #2".
            if (order.PrintCount > 1)
            {
                AddReprintCountToPrintJob(job, order);
            }
            if (order.HasTaxFreeItems || order.TaxExempt)
            {
                AddTaxExemptTextToPrintJob(job);
            }
        }

        /// <summary>
        /// Also used by PrintHouseAccountDraft, so a change to the name format changes both
        /// receipts and drafts.
        /// </summary>
        internal static void AddOrderNameToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            var party = clientInterface.Parties.GetById(order.PartyId);

            Destination destination = null;
            // The destination is taken from the first order entry only. An order with no entries
            // prints just the name.
            var orderItem = order.Entries.Items.FirstOrDefault();
            if (orderItem != null)
            {
                destination = clientInterface.Destinations.GetById(orderItem.DestinationId);
            }

            var orderName = clientInterface.GetOrderName(order.Id);

            // When the party holds more than one order, the party's number for this order is
            // appended after a colon. For example, a name of A and a party number of 2 print as
            // "A:2".
            if (party != null && party.Orders.Count > 1)
            {
                orderName = orderName + ":" + party.GetOrderNumber(order.Id);
            }

            // The destination name is appended only when there is no party or the party has a
            // TableId of 0. Orders seated at a table print the name alone.
            if (destination != null && (party == null || party.TableId == 0))
            {
                job.AddLine(orderName + " - " + destination.Name);
            }
            else
            {
                job.AddLine(orderName);
            }

            // The order number line is added only when this option is on and the party exists with
            // a non-empty name.
            if (Settings.Options.Printing.Receipt.PrintOrderNumberWithCheckName)
            {
                if (!string.IsNullOrEmpty(party?.Name))
                {
                    job.AddLine(string.Format("{0}: {1}", EditorCaptions.OrderNumber, order.Number));
                }
            }
        }

        /// <summary>
        /// Lists each undeleted payment whose tender is still known, then prints either the balance
        /// due or the change due.
        /// </summary>
        private static void AddPaymentsAndBalanceToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var client = PosWindowsClient.ClientInterface;
            // Ends up holding the value from the last undeleted payment whose tender is known. A
            // card payment after a cash payment can therefore turn off the change line.
            var allowChange = false;

            if (order.Payments.Count > 0)
            {
                foreach (var payment in order.Payments)
                {
                    if (!payment.Deleted)
                    {
                        var tender = client.Tenders.GetById(payment.TenderId);

                        if (tender != null)
                        {
                            var refundText = " - " + ReportContent.Refund;
                            // Taken from the tender before ShowTender is checked, so the change
                            // line can still print when tender lines are hidden. When ShowTender
                            // is on, the cash case below sets it to true whatever the tender's own
                            // flag says.
                            allowChange = tender.AllowChange;

                            if (Settings.Options.Printing.Receipt.ShowTender)
                            {
                                job.AddNewLine();
                                SetPrintJobSize(job, client.Options.Printing.Receipt.TenderFontSize, true);
                                SetPrintJobStyle(job, client.Options.Printing.Receipt.TenderFontTypeface, true);
                                // The tender font size and style wrap the whole payment block,
                                // including the tip, authorized amount and card lines each helper
                                // adds.
                                switch (tender.Type)
                                {
                                    case TenderType.Cash:
                                        allowChange = SetTenderCash(order, refundText, job, payment);
                                        break;
                                    case TenderType.Check:
                                        SetTenderCheck(payment, order, refundText, job);
                                        break;
                                    case TenderType.CreditCard:
                                        SetTenderCreditCard(payment, tender, order, refundText, job, "TIP AMOUNT", "AUTHORIZED AMOUNT");
                                        break;
                                    case TenderType.Debit:
                                        SetTenderDebit(payment, tender, order, refundText, job, "TIP AMOUNT", "AUTHORIZED AMOUNT");
                                        break;
                                    case TenderType.External:
                                        SetTenderExternal(tender, order, refundText, job, payment, "TIP AMOUNT", "AUTHORIZED AMOUNT");
                                        break;
                                    case TenderType.GiftCard:
                                        SetTenderGiftCard(payment, job, tender, "TIP AMOUNT", "AUTHORIZED AMOUNT");
                                        break;
                                    case TenderType.GiftCertificate:
                                        SetTenderGiftCertificate(job, tender, payment, "TIP AMOUNT", "AUTHORIZED AMOUNT");
                                        break;
                                    case TenderType.HouseAccount:
                                        SetTenderHouseAccount(payment, job, tender, "TIP AMOUNT", "AUTHORIZED AMOUNT");
                                        break;
                                    case TenderType.Ebt:
                                        SetTenderEbt(payment, tender, order, refundText, job, "TIP AMOUNT", "AUTHORIZED AMOUNT");
                                        break;
                                    default:
                                        // Reached only when ShowTender is on. A tender type not
                                        // listed above stops the whole receipt with this
                                        // exception.
                                        throw new NotSupportedException();
                                }
                                SetPrintJobSize(job, client.Options.Printing.Receipt.TenderFontSize, false);
                                SetPrintJobStyle(job, client.Options.Printing.Receipt.TenderFontTypeface, false);
                            }
                        }
                    }
                }
                job.AddNewLine();
            }

            // A positive balance prints Balance Due in bold double height and is followed by
            // suggested tips. In that case no Change Due line prints.
            if (order.Balance > 0M)
            {
                job.Bold = true;
                job.DoubleHeight = true;
                job.AddLeftAndRightLine("Balance Due", order.Balance.ToString("C"));
                // The tip lines print inside the bold double-height section, because the two flags
                // are cleared only after this call.
                AddSuggestedTipsToPrintJob(job, order.GetTippableTotal(50.0160M), "Tip Amounts");
                job.Bold = false;
                job.DoubleHeight = false;
            }
            else if (allowChange && !order.Refund)
            {
                job.AddLeftAndRightLine("Change Due", Math.Abs(order.Balance).ToString("C"));
            }
        }

        /// <summary>
        /// Footer banners print in this order: closed marker, future order banner, training banner.
        /// The banners use their footer form (isHeader false).
        /// </summary>
        private static void AddFooterTextToPrintJob(PrintJob job, Pos.State.Order order)
        {
            if (order.Closed && Settings.Options.Printing.Receipt.ShowOrderClosed)
            {
                AddOrderClosedTextToPrintJob(job);
            }

            if (order.IsFutureOrder && !order.IsFired)
            {
                AddFutureOrderBlockToPrintJob(job, false);
            }

            if (order.Training)
            {
                AddTrainingOrderBlockToPrintJob(job, false);
            }
        }

        /// <summary>
        /// Prints card processor (EMV) blocks first, then comp card balances when a comp card
        /// service is registered.
        /// </summary>
        private static void AddCCDetailsToPrintJob(PrintJob job, Pos.State.Order order)
        {
            // This check covers all payments, deleted ones included, while AddEMVDataToPrintJob
            // itself prints only the undeleted ones.
            if (order.Payments.Any(i => !i.AdditionalData.IsNullOrEmpty()))
            {
                AddEMVDataToPrintJob(job, order);
            }

            // Without a registered comp card service, no comp card lines print. With one, its
            // PrintBalance text is parsed by AddCompCardDetailsToPrintJob.
            ICompCardService compCardService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ICompCardService>();
            if (compCardService != null)
            {
                AddCompCardDetailsToPrintJob(job, compCardService.PrintBalance(order));
            }
        }

        /// <summary>
        /// A promotion is skipped when it is no longer known, is a MixMatch promotion, or has no
        /// positive amount.
        /// </summary>
        private static void AddPromotionsToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            job.AddNewLine();
            foreach (var orderPromotion in order.Promotions)
            {
                var promotion = clientInterface.Promotions.GetById(orderPromotion.PromotionId);
                if ((promotion != null) &&
                    promotion.Type != PromotionType.MixMatch &&
                    (orderPromotion.Amount > 0M))
                {
                    if (promotion is OrderReductionPromotion orderReductionPromotion)
                    {
                        var orderReductionType = orderReductionPromotion.ReductionType;
                        // Order reduction promotions of the Auto or Coupon type are also left off
                        // this list.
                        if (orderReductionType == OrderReductionType.Auto || orderReductionType == OrderReductionType.Coupon)
                        {
                            continue;
                        }
                    }

                    job.AddLeftAndRightLine(promotion.PrintedName, String.Format("-{0:C}", orderPromotion.Amount));
                    // A promotion's name line is added whenever its Name differs from the empty
                    // string.
                    if (orderPromotion.Name != String.Empty)
                    {
                        job.AddLine("    Name: " + orderPromotion.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the configured receipt URL as a QR code. Center is switched on here and is not
        /// switched off again.
        /// </summary>
        private static void AddQRCodeToPrintJob(PrintJob job)
        {
            job.AddNewLine();
            job.Center = true;
            job.AddQRCode(Settings.Options.Printing.Receipt.Url);
        }

        /// <summary>
        /// Adds a "scan to pay" QR code only when the contactless payment service accepts the order
        /// and returns non-blank QR data; otherwise it adds nothing.
        /// </summary>
        private static void AddPaymentQRCodeToPrintJob(PrintJob job, Pos.State.Order order)
        {
            if (!contactlessPaymentService.ProcessContactlessPaymentOrder(order))
            {
                return;
            }
            string paymentQRCodeData = contactlessPaymentService.GetPaymentQRCodeData(order);
            if (string.IsNullOrWhiteSpace(paymentQRCodeData))
            {
                return;
            }
            job.AddNewLine();
            job.AddCenteredLine("--> SCAN TO PAY <--");
            job.AddNewLine();
            job.Center = true;
            job.AddQRCode(paymentQRCodeData);
        }

        /// <summary>
        /// Builds the QR content from the receipt URL, the order's %SurveyCode% additional data
        /// value as the cn query parameter, and a fixed source parameter. An order without a survey
        /// code still gets a QR code, with whatever that lookup returns.
        /// </summary>
        private static void AddQRCodeToPrintJob(PrintJob job, Pos.State.Order order)
        {
            string surveyCode = order.GetAdditionalDataValue("%SurveyCode%");
            string url = Settings.Options.Printing.Receipt.Url;
            string fullQr = $"{url}/?cn={surveyCode}&source=SmartQR";

            job.AddNewLine();
            job.Center = true;
            job.AddQRCode(fullQr);
        }

        /// <summary>
        /// Discounts print before promotions, and each list is skipped entirely when the order has
        /// none.
        /// </summary>
        private static void AddReductionsToPrintJob(PrintJob job, Pos.State.Order order)
        {
            if (order.Discounts.Count > 0)
            {
                AddDiscountsToPrintJob(job, order);
            }

            if (order.Promotions.Count > 0)
            {
                AddPromotionsToPrintJob(job, order);
            }
        }

        /// <summary>
        /// With PrintSubtotalBeforeReductions on, the adjusted subtotal prints first and the
        /// reductions after it. Otherwise the reductions print first, followed by the order's plain
        /// SubTotal. Tax, rounding and the total follow in both cases.
        /// </summary>
        private static void AddReductionsAndTotalsToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var client = PosWindowsClient.ClientInterface;

            // Surcharges always print above the subtotal. The non-cash adjustment is excluded from
            // that block and added separately below.
            AddSurchargesToPrintJob(job, order);

            if (client.Options.Printing.Receipt.PrintSubtotalBeforeReductions)
            {
                AddSubtotalBeforeReductionToPrintJob(job, order);
                AddReductionsToPrintJob(job, order);
            }
            else
            {
                AddReductionsToPrintJob(job, order);
                job.AddNewLine();
                job.AddLeftAndRightLine("Sub Total", order.SubTotal.ToString("C"));
            }

            // The non-cash adjustment prints after the subtotal and reductions, between them and
            // the tax lines.
            AddNonCashAdjustmentToPrintJob(job, order);

            if (client.Options.Printing.Receipt.PrintTaxDetail)
            {
                AddTaxDetailsToPrintJob(job, order);
            }
            else
            {
                // This blank line is added only in the subtotal-first layout, to separate the
                // reductions from the tax line.
                if (client.Options.Printing.Receipt.PrintSubtotalBeforeReductions)
                {
                    job.AddNewLine();
                }
                // A zero tax prints only when ShowZeroTaxAmount is on.
                if (order.Tax != 0M || client.Options.Printing.Receipt.ShowZeroTaxAmount)
                {
                    job.AddLeftAndRightLine("Sales Tax", order.Tax.ToString("C"));
                }
            }

            // The rounding line appears only for a non-zero rounding amount, whichever sign it
            // has.
            if (order.Rounding != 0M)
            {
                job.AddLeftAndRightLine(EditorCaptions.Rounding, order.Rounding.ToString("C"));
            }

            // The total's font size and bold are switched on only around the total line.
            if (Settings.Options.Printing.Receipt.ShowTotal)
            {
                job.AddNewLine();
                SetPrintJobSize(job, client.Options.Printing.Receipt.TotalFontSize, true);
                SetPrintJobStyle(job, client.Options.Printing.Receipt.TotalFontTypeface, true);
                job.AddLeftAndRightLine(EditorCaptions.OrderTotal, order.Total.ToString("C"));
                SetPrintJobSize(job, client.Options.Printing.Receipt.TotalFontSize, false);
                SetPrintJobStyle(job, client.Options.Printing.Receipt.TotalFontTypeface, false);
            }
        }

        private static void AddReprintCountToPrintJob(PrintJob job, Pos.State.Order order)
        {
            job.AddNewLine();
            job.AddCenteredLine(string.Format("--> Reprint #{0} <--", order.PrintCount - 1));
            job.AddNewLine();
        }

        /// <summary>
        /// Prints up to three suggested tip lines when SuggestTips is on. Each percentage comes
        /// from the credit printing options, and percentages of zero or less are skipped.
        /// </summary>
        public static void AddSuggestedTipsToPrintJob(PrintJob printJob, decimal tippableTotal, string header = null)
        {
            var client = PosWindowsClient.ClientInterface;
            var options = client.Options.Printing.Credit;

            if (!options.SuggestTips)
            {
                return;
            }

            printJob.AddNewLine();
            if (!string.IsNullOrEmpty(header))
            {
                printJob.AddCenteredLine(header);
            }
            // The optional header is centred between two blank lines; without a header, two blank
            // lines still print.
            printJob.AddNewLine();

            Action<decimal> addTip = (i) =>
            {
                if (i > 0)
                {
                    // For example, a tippable total of 40 and a percentage of 18 give 40 × 0.18 =
                    // 7.20, printed right-aligned as "18% Tip = $7.20".
                    var tipAmount = tippableTotal * (i / 100);
                    // The alignment {1,-5} left-justifies the currency text in at least five
                    // characters; longer amounts are not cut.
                    printJob.AddRightLine(string.Format("{0}% Tip = {1,-5}", i, tipAmount.ToString("C")));
                }
            };
            addTip(options.SuggestedTipPercent1);
            addTip(options.SuggestedTipPercent2);
            addTip(options.SuggestedTipPercent3);
        }

        /// <summary>
        /// Rebuilds a subtotal from before reductions by adding discounts and most promotion
        /// amounts back onto the order SubTotal and taking the non-cash adjustment out.
        /// </summary>
        private static void AddSubtotalBeforeReductionToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var client = PosWindowsClient.ClientInterface;
            decimal discountAmount = 0M;
            decimal orderReductionDiscountAmount = 0M;
            foreach (Pos.State.Ordering.OrderPromotion orderPromotion in order.Promotions)
            {
                Promotion promotion = client.Promotions.GetById(orderPromotion.PromotionId);
                // MixMatch promotion amounts are kept apart from discountAmount, so they are not
                // added back into the printed subtotal.
                if (promotion != null && promotion.Type == PromotionType.MixMatch)
                {
                    orderReductionDiscountAmount += orderPromotion.Amount;
                    continue;
                }

                discountAmount += orderPromotion.Amount;
            }

            // Both sums are rounded to 2 places, away from zero, so 1.005 becomes 1.01.
            discountAmount = MoneyHelper.Round(discountAmount, RoundingMethod.AwayFromZero, 2);
            orderReductionDiscountAmount = MoneyHelper.Round(orderReductionDiscountAmount, RoundingMethod.AwayFromZero, 2);
            Surcharge nonCashAdjustmentSurcharge = GetNonCashAdjustmentSurchargeFromSettings();
            // Only the first undeleted order surcharge with the non-cash adjustment id counts here.
            // If no such surcharge is configured or on the order, the adjustment is 0.
            decimal adjustmentAmount = order.Surcharges.Find((Pos.State.Ordering.OrderSurcharge i) => !i.Deleted && i.SurchargeId == nonCashAdjustmentSurcharge?.Id)?.Amount ?? 0M;
            // For example, a SubTotal of 20.00, a DiscountTotal of 3.00, non-MixMatch promotions
            // of 2.00 and an adjustment of 0.50 print as "Sub Total $24.50".
            decimal subTotalValue = order.SubTotal + order.DiscountTotal + discountAmount - adjustmentAmount;
            job.AddNewLine();
            job.AddLeftAndRightLine("Sub Total", subTotalValue.ToString("C"));
        }

        /// <summary>
        /// Prints nothing unless at least one undeleted surcharge entry on the order has a positive
        /// amount.
        /// </summary>
        private static void AddSurchargesToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var client = PosWindowsClient.ClientInterface;
            if (order.Surcharges.Any(i => !i.Deleted && i.Amount > 0M))
            {
                job.AddNewLine();
                Surcharge nonCashAdjustmentSurcharge = GetNonCashAdjustmentSurchargeFromSettings();
                // Walks every configured surcharge sorted by name, not only those on the order.
                // Surcharges absent from the order, and the non-cash adjustment, sum to 0, and
                // AddSurchargeToPrintJob skips zero amounts.
                foreach (Surcharge surcharge in client.Surcharges.Values.OrderBy(i => i.Name).ToList())
                {
                    // current total amount per surcharge to add
                    decimal amount = order.Surcharges
                        .Where(i => !i.Deleted && i.SurchargeId == surcharge.Id && i.SurchargeId != nonCashAdjustmentSurcharge?.Id)
                        .Sum(i => i.Amount);
                    AddSurchargeToPrintJob(job, order, surcharge.Name, amount);
                }
            }
        }

        /// <summary>
        /// Prints the non-cash adjustment on its own line, using the same entry filter as the
        /// surcharge block. It prints nothing when no such surcharge is configured or its total on
        /// the order is not positive.
        /// </summary>
        private static void AddNonCashAdjustmentToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var client = PosWindowsClient.ClientInterface;
            if (order.Surcharges.Any(i => !i.Deleted && i.Amount > 0M))
            {
                Surcharge nonCashAdjustmentSurcharge = GetNonCashAdjustmentSurchargeFromSettings();
                if (nonCashAdjustmentSurcharge != null)
                {
                    // Deleted entries are filtered out here, as in the surcharge block above.
                    decimal amount = order.Surcharges.Where(s => !s.Deleted && s.SurchargeId == nonCashAdjustmentSurcharge.Id).Sum(s => s.Amount);
                    if (amount > 0M)
                    {
                        job.AddNewLine();
                        AddSurchargeToPrintJob(job, order, nonCashAdjustmentSurcharge.Name, amount);
                    }
                }
            }
        }

        /// <summary>
        /// A zero or negative amount adds no line. On a refund, the amount prints in parentheses;
        /// for example, 1.50 prints as "($1.50)".
        /// </summary>
        private static void AddSurchargeToPrintJob(PrintJob job, Pos.State.Order order, string surchargeName, decimal surchargeAmount)
        {
            if (surchargeAmount > 0)
            {
                if (order.Refund)
                {
                    job.AddLeftAndRightLine(surchargeName, string.Format("({0:C})", surchargeAmount));
                }
                else
                {
                    job.AddLeftAndRightLine(surchargeName, surchargeAmount.ToString("C"));
                }
            }
        }

        /// <summary>
        /// The message prints only when it is enabled and non-blank; the null-conditional chain
        /// treats missing settings as disabled.
        /// </summary>
        private static void AddTaxExemptTextToPrintJob(PrintJob job)
        {
            if (Settings?.Options?.Printing?.Receipt?.TaxFreeMessageEnabled == true &&
                Settings?.Options?.Printing?.Receipt?.TaxFreeMessage is string msg &&
                !string.IsNullOrWhiteSpace(msg))
            {
                job.AddNewLine();
                job.AddCenteredLine(Settings.Options.Printing.Receipt.TaxFreeMessage);
            }
        }

        /// <summary>
        /// Prints one line per tax display name, as grouped by GetTaxTotalsByDisplayName. Zero
        /// amounts are dropped unless ShowZeroTaxAmount is on, and an optional Total Tax line
        /// follows.
        /// </summary>
        private static void AddTaxDetailsToPrintJob(PrintJob job, Pos.State.Order order)
        {
            var client = PosWindowsClient.ClientInterface;
            job.AddNewLine();

            order.GetTaxTotalsByDisplayName(client.Taxes)
                .Where(x => client.Options.Printing.Receipt.ShowZeroTaxAmount || x.Amount != 0M)
                .ForEach(x => job.AddLeftAndRightLine(x.Name, x.Amount.ToString("C")));

            if (client.Options.Printing.Receipt.PrintTotalTax)
            {
                // Total Tax is summed from the item and surcharge tax entries by
                // GetTotalTaxAmount, not from the per-name lines above.
                decimal totalTaxAmount = GetTotalTaxAmount(order);
                job.AddNewLine();
                job.AddLeftAndRightLine("Total Tax", totalTaxAmount.ToString("C"));
            }
        }

        /// <summary>
        /// The training frame adds "Do Not Pay" only in its footer form. Only the header form adds
        /// the trailing blank line.
        /// </summary>
        private static void AddTrainingOrderBlockToPrintJob(PrintJob job, bool isHeader = true)
        {
            job.AddNewLine();
            job.AddFilledLine('*');
            job.AddCenteredLine("Training Order");
            if (!isHeader)
            {
                job.AddCenteredLine("Do Not Pay");
            }
            job.AddFilledLine('*');
            if (isHeader)
            {
                job.AddNewLine();
            }
        }

        /// <summary>
        /// Every receipt and member summary ends this way: the PostPrintFeedLines blank lines, then
        /// the cut command with the value the other jobs also pass.
        /// </summary>
        private static void FinishPrintJob(PrintJob job)
        {
            for (int i = 0; i < PostPrintFeedLines; i++)
            {
                job.AddNewLine();
            }
            job.AddCut(85);
        }

        /// <summary>
        /// Returns null when there is no above-store connectivity, when the order has no customer,
        /// or when the lookup throws ClientException. Other exception types propagate to the
        /// caller.
        /// </summary>
        private static Customer GetCustomerFromService(Pos.State.Order order)
        {
            if (HasAboveStoreConnectivity() && order.CustomerId != Guid.Empty)
            {
                try
                {
                    return CustomerService.GetById(order.CustomerId, true, true);
                }
                catch (ClientException)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// A future order picked up later than now expires PrintJobExpireShortTime minutes after
        /// its pickup time. Every other job expires that many minutes from now. For example, a
        /// pickup at 18:00 viewed at 12:00 expires at 18:10, while a past pickup expires 10 minutes
        /// from the present moment.
        /// </summary>
        public static DateTime GetPrintExpireTime(Pos.State.Order order)
        {
            if (order.FutureOrder != null)
            {
                DateTime pickupTime = order.FutureOrder.PickupTime.ToLocalTime();
                if (pickupTime.CompareTo(DateTime.Now) > 0)
                {
                    return order.FutureOrder.PickupTime.ToLocalTime().AddMinutes(PrintJobExpireShortTime);
                }
            }

             return DateTime.Now.AddMinutes(PrintJobExpireShortTime);
        }

        /// <summary>
        /// Adds each item's own tax entries plus, through GetModifierTaxAmounts, the tax on its
        /// nested modifiers.
        /// </summary>
        private static decimal GetItemTaxAmounts(IEnumerable<Pos.State.Ordering.OrderItem> orderItems)
        {
            decimal totalTax = 0M;
            foreach (var item in orderItems)
            {
                totalTax += item.Taxes.Sum(i => i.Amount);
                if (item.Modifiers.Count > 0)
                {
                    totalTax += GetModifierTaxAmounts(item.Modifiers);
                }
            }
            return totalTax;
        }

        /// <summary>
        /// Recurses through modifiers of any depth. For example, an item tax of 0.50, a modifier
        /// tax of 0.10 and a tax of 0.05 on that modifier's modifier total 0.65.
        /// </summary>
        private static decimal GetModifierTaxAmounts(IEnumerable<Pos.State.Ordering.OrderItemModifier> modifiers)
        {
            decimal totalTax = 0M;
            foreach (var modifier in modifiers)
            {
                totalTax += modifier.Taxes.Sum(i => i.Amount);
                if (modifier.Modifiers.Count > 0)
                {
                    totalTax += GetModifierTaxAmounts(modifier.Modifiers);
                }
            }
            return totalTax;
        }

        /// <summary>
        /// Resolves a printer for the current terminal. A printerId of -1 means the terminal's
        /// local printer. It returns null when the current terminal is not found.
        /// </summary>
        private static Printer GetPrinterById(int printerId)
        {
            var client = PosWindowsClient.ClientInterface;
            var orderingTerminal = (OrderingTerminal)client.Terminals.GetById(client.CurrentTerminalId);
            if (orderingTerminal == null)
            {
                return null;
            }
            if (printerId == -1)
            {
                return client.Printers.GetById(orderingTerminal.LocalPrinterId);
            }
            return client.Printers.GetById(printerId);
        }

        private static decimal GetSurchargeTaxAmounts(IEnumerable<Pos.State.Ordering.OrderSurcharge> surcharges)
        {
            // Sums the tax entries of each surcharge entry in the list it is given.
            return surcharges.SelectMany(i => i.Taxes).Sum(i => i.Amount);
        }

        private static decimal GetTotalTaxAmount(Pos.State.Order order)
        {
            // Only the order's active items are counted, as returned by GetActiveItems.
            return GetItemTaxAmounts(order.GetActiveItems()) + GetSurchargeTaxAmounts(order.Surcharges);
        }

        /// <summary>
        /// Reports true when the primary connection reaches the data center. Otherwise it falls
        /// back to the heartbeat service's health, and reports false when no heartbeat service is
        /// registered.
        /// </summary>
        internal static bool HasAboveStoreConnectivity()
        {
            IHeartbeatService heartbeatService = Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>();
            if (!OrderingClient.Instance.PrimaryConnection.IsConnectedToDataCenter)
            {
                if (heartbeatService == null)
                {
                    return false;
                }
                return heartbeatService.IsHealthy;
            }
            return true;
        }

        /// <summary>
        /// Builds the credit card draft task and runs it at once, on the calling thread.
        /// </summary>
        public static void PrintCreditCardDraft(Pos.State.Order order, Pos.State.Ordering.CreditCardPayment cardPayment, bool checkCeiling, int? printerId = new int?())
        {
            OrderingTaskFactory.CreatePrintCreditCardDraftTask(cardPayment, order, checkCeiling, printerId).Execute();
        }

        /// <summary>
        /// Finds the payment by id among the order's payments, then falls back to a deposit with
        /// that id and uses its Payment. An id matching neither prints nothing.
        /// </summary>
        public static void PrintDraft(Pos.State.Order order, int paymentId, bool checkCeiling = true, int? printerId = new int?())
        {
            var payment = order.GetPaymentById(paymentId);
            if (payment == null)
            {
                var deposit = order.Deposits.GetById(paymentId);
                if (deposit != null)
                {
                    payment = deposit.Payment;
                }
            }

            if (payment == null)
            {
                return;
            }

            // Each branch passes on the payment found above, including one found only through a
            // deposit.
            if (payment.Type == Pos.State.Ordering.PaymentType.HouseAccount)
            {
                PrintHouseAccountDraft(order, (Pos.State.Ordering.HouseAccountPayment)payment, printerId);
            }
            else if (payment.Type == Pos.State.Ordering.PaymentType.CreditCard)
            {
                PrintCreditCardDraft(order, (Pos.State.Ordering.CreditCardPayment)payment, checkCeiling, printerId);
            }
            else
            {
                // Any payment type other than house account, credit card or gift card prints no
                // draft.
                if (payment.Type == Pos.State.Ordering.PaymentType.GiftCard)
                {
                    PrintGiftCardDraft(order, (Pos.State.Ordering.GiftCardPayment)payment, printerId);
                }
            }
        }

        /// <summary>
        /// Builds the gift card draft task and runs it at once, on the calling thread.
        /// </summary>
        public static void PrintGiftCardDraft(Pos.State.Order order, Pos.State.Ordering.GiftCardPayment payment, int? printerId = new int?())
        {
            OrderingTaskFactory.CreatePrintGiftCardDraftTask(payment, order, printerId).Execute();
        }

        /// <summary>
        /// Builds one signed draft per configured copy for a house account payment and submits all
        /// the copies together. It returns without printing when the current terminal or the
        /// printer is not found, or when the payment is null.
        /// </summary>
        public static void PrintHouseAccountDraft(Pos.State.Order order, Pos.State.Ordering.HouseAccountPayment houseAccountPayment, int? printerId = new int?())
        {
            var client = PosWindowsClient.ClientInterface;
            var settings = client.Settings;
            var terminal = (OrderingTerminal)settings.Terminals.GetById(client.CurrentTerminalId);
            if (terminal == null)
            {
                return;
            }
            // An explicit printerId wins; without one, the terminal's local printer is used.
            var printer = settings.Printers.GetById(printerId ?? terminal.LocalPrinterId);
            if (printer == null)
            {
                return;
            }
            if (houseAccountPayment == null)
            {
                return;
            }
            var tender = settings.Tenders.GetById(houseAccountPayment.TenderId);
            // A known tender that is not set to print credit vouchers prints no draft.
            if (tender != null && !tender.PrintCreditVouchers)
            {
                return;
            }
            // The reroute state is read once. A ReroutePrinterId of 0 means that no reroute
            // applies.
            Pos.State.PrinterState printerState = client.GetPrinterState(printer.Id);
            List<PrintJob> jobs = new List<PrintJob>();
            // DraftCopies sets the number of jobs; a value of 0 or less submits an empty list.
            for (int i = 0; i < settings.Options.Printing.Credit.DraftCopies; i++)
            {
                int routedPrinterId = printerState.ReroutePrinterId == 0 ? printer.Id : printerState.ReroutePrinterId;
                PrintJob job = new PrintJob(client.CurrentTerminalId, routedPrinterId);
                // Unlike receipts, the draft header is stamped with the order's open time.
                ServiceInstance.AddHeaderToPrintJob(job, order.OpenTime.ToLocalTime());
                job.AddLine(string.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptOrderId, order.GetIdFormatted(ClientInterface.GroupSettings)));
                OrderingPrintHelper.AddOrderNameToPrintJob(job, order);
                if (settings.Options.Printing.Credit.ShowEmployeeName)
                {
                    Employee employee = settings.Employees.GetById(order.OwnerId);
                    if (employee != null)
                    {
                        job.AddLine(string.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptEmployee, employee.DisplayName));
                    }
                    // When the payment's first employee differs from the order owner, an extra
                    // line names the employee who processed it.
                    var employeeId = houseAccountPayment.GetFirstEmployeeId();

                    if (employeeId != order.OwnerId)
                    {
                        Employee processoBy = settings.Employees.GetById(employeeId);
                        job.AddLine($"Process by: {processoBy}");
                    }
                }
                job.AddNewLine();
                if (tender != null)
                {
                    job.AddLine(tender.Name);
                }
                job.AddLine("Account: " + houseAccountPayment.AccountNumber);
                // The same amount line serves both cases: it is labelled Refund or Sale according
                // to the order's Refund flag.
                job.AddLeftAndRightLine(order.Refund ? "Refund" : "Sale", houseAccountPayment.Amount.ToString("C"));
                job.AddLine("\n\n\n");
                job.AddLine(Pos.Windows.Common.Resources.ReportContent.SignatureLine);
                job.AddCenteredLine(Pos.Windows.Common.Resources.ReportContent.AgreeToPayAbove);
                job.AddCenteredLine(Pos.Windows.Common.Resources.ReportContent.TotalAmountAccording);
                job.AddCenteredLine("to the house account agreement");
                // Only copies 0 to 3 have configured text. A fifth copy or later keeps the empty
                // string and gets no text line.
                string draftText = string.Empty;
                switch (i)
                {
                    case 0:
                        draftText = settings.Options.Printing.Credit.DraftTextCopy1;
                        break;
                    case 1:
                        draftText = settings.Options.Printing.Credit.DraftTextCopy2;
                        break;
                    case 2:
                        draftText = settings.Options.Printing.Credit.DraftTextCopy3;
                        break;
                    case 3:
                        draftText = settings.Options.Printing.Credit.DraftTextCopy4;
                        break;
                }
                if (draftText != string.Empty)
                {
                    job.AddNewLine();
                    job.AddCenteredLine(draftText);
                }
                for (int j = 0; j < PostPrintFeedLines; j++)
                {
                    job.AddNewLine();
                }
                job.AddCut(85);
                jobs.Add(job);
            }
            // All copies share one expiry time, taken from GetPrintExpireTime.
            PrintJobs(jobs, GetPrintExpireTime(order));
        }

        /// <summary>
        /// Receipts and member summaries go out through ServiceInstance.PrintJob instead; this path
        /// is used for the draft copies.
        /// </summary>
        internal static void PrintJobs(IEnumerable<PrintJob> jobs, DateTime expirationDate)
        {
            OrderingClient.Instance.ProcessPrintJobs(jobs, expirationDate);
        }

        /// <summary>
        /// Prints a loyalty member summary on the terminal's local printer. Without connectivity,
        /// or when the customer lookup throws ClientException, the job still prints, with only the
        /// header, printer messages and cut.
        /// </summary>
        public static void PrintMemberSummary(Guid customerId, long orderId)
        {
            var client = PosWindowsClient.ClientInterface;
            var orderingTerminal = (OrderingTerminal)client.Terminals.GetById(client.CurrentTerminalId);
            Customer customer = null;
            if (orderingTerminal == null)
            {
                return;
            }
            Printer printer = client.Printers.GetById(orderingTerminal.LocalPrinterId);
            if (printer == null)
            {
                return;
            }
            // Goes through StartNewPrintJob, so a reroute set for the local printer is honoured.
            PrintJob job = StartNewPrintJob(printer.Id);
            ServiceInstance.AddHeaderToPrintJob(job, DateTime.Now);
            job.AddNewLine();
            if (HasAboveStoreConnectivity())
            {
                try
                {
                    customer = CustomerService.GetById(customerId, true, true);
                }
                catch(ClientException)
                {
                }
            }
            if (customer != null)
            {
                // The summary is built for the order with the given id, as looked up in the
                // client's orders.
                LoyaltyDetailsBuilder loyaltyBuilder = new LoyaltyDetailsBuilder(client.Orders.GetById(orderId), customer, job);
                loyaltyBuilder.AddMemeberSummaryToPrintJob();
            }
            ServiceInstance.AddPrinterMessages(job, null, PrinterMessagePosition.Bottom, PrinterMessageType.Receipts);
            for (int i = 0; i < PostPrintFeedLines; i++)
            {
                job.AddNewLine();
            }
            job.AddCut(85);
            // Expires PrintJobExpireShortTime minutes after printing, whatever the order's pickup
            // time.
            ServiceInstance.PrintJob(job, DateTime.Now.AddMinutes(PrintJobExpireShortTime));
        }

        internal static void PrintPaymentVoid(Pos.State.Order order, Pos.State.Ordering.IPayment payment, decimal amount)
        {
            PrintPaymentVoidTask printPaymentVoidTask = new PrintPaymentVoidTask(PosWindowsClient.ClientInterface, order, payment, amount);
            printPaymentVoidTask.Execute();
        }

        public static void PrintReceipt(Pos.State.Order order)
        {
            // The value -1 selects the terminal's local printer in GetPrinterById.
            PrintReceipt(order, -1);
        }

        public static void PrintReceipt(Pos.State.Order order, int printerId)
        {
            PrintReceipt(order, printerId, null, null);
        }

        /// <summary>
        /// After the receipt is printed, the order's payments from the external processor are
        /// handed to the payment device listener service to print their own transaction receipts.
        /// </summary>
        public static void PrintReceipt(Pos.State.Order order, PrintJob additionalJob, LoyaltyAwards awards)
        {
            PrintReceipt(order, -1, additionalJob, awards);
            Payment.Common.Interfaces.IPaymentDeviceListenerService paymentDeviceListenerService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<Payment.Common.Interfaces.IPaymentDeviceListenerService>();
            List<Pos.State.Ordering.IPayment> paymentTransactions = order.Payments.Where(payment => payment.Source == Pos.State.Ordering.PaymentSource.ExternalProcessor).ToList();
            paymentDeviceListenerService.PrintTransactionReceipt(order.Id, paymentTransactions);
        }

        /// <summary>
        /// Main receipt path. The combo component prices are rolled up first, and every section
        /// below works on that returned order, not on the caller's instance.
        /// </summary>
        public static void PrintReceipt(Pos.State.Order order, int printerId, PrintJob additionalJob, LoyaltyAwards awards)
        {
            IGiftCardService giftCardService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IGiftCardService>();
            order = new RollUpComboComponentPricesTask(order, (ILocationSettings)PosWindowsClient.ClientInterface).Execute();
            Customer customer = GetCustomerFromService(order);

            // An order with no printable entries produces no receipt at all, not even a header.
            if (!ReceiptOrderEntryListBuilder.HasPrintableItems(order))
            {
                return;
            }

            // Returns null when the terminal or printer cannot be found; the receipt is then
            // silently skipped.
            PrintJob job = StartNewPrintJobWithImage(printerId);
            if (job == null)
            {
                return;
            }

            // Both builders write into the same job. The loyalty builder is created early but adds
            // its section only after the footer text.
            LoyaltyDetailsBuilder loyaltyBuilder = new LoyaltyDetailsBuilder(order, customer, job);
            ReceiptOrderEntryListBuilder orderBuilder = new ReceiptOrderEntryListBuilder(order, job);

            AddHeaderToPrintJob(job, order, customer);
            AddOrderDetailsToPrintJob(job, order, orderBuilder);
            AddCCDetailsToPrintJob(job, order);
            AddFooterTextToPrintJob(job, order);
            loyaltyBuilder.AddLoyaltyInfoToPrintJob(additionalJob, awards);

            // The survey QR code takes priority. It needs the Calvavex option, a non-empty URL and
            // bar code printing turned off. Otherwise the plain URL QR code is considered.
            if (Settings.Options.Printing.Receipt.CalvavexCode && !string.IsNullOrEmpty(Settings.Options.Printing.Receipt.Url) && !Settings.Options.Printing.Receipt.PrintBarCode)
            {
                AddQRCodeToPrintJob(job, order);
            }
            else if (Settings.Options.Printing.Receipt.ShowQrCode)
            {
                // The plain QR code prints when AlwaysPrint is on, or when the order has no
                // customer account number.
                if (Settings.Options.Printing.Receipt.AlwaysPrint || string.IsNullOrEmpty(order.CustomerAccountNumber))
                {
                    AddQRCodeToPrintJob(job);
                }
            }
            // A null contactless service, or one that is not enabled, adds no payment QR code.
            if (contactlessPaymentService?.IsContactlessPaymentEnabled ?? false)
            {
                AddPaymentQRCodeToPrintJob(job, order);
            }
            // The gift card service's custom footer is merged in before the final feed and cut, so
            // it prints above them.
            job.Merge(giftCardService?.GetCustomReceiptFooter(order));
            FinishPrintJob(job);
            ServiceInstance.PrintJob(job, GetPrintExpireTime(order));
        }

        /// <summary>
        /// Only the three TM88 models listed print the stored logo; other models get nothing.
        /// Center is switched on for the image and off again afterwards.
        /// </summary>
        private static void PrintStoredImage(PrintJob job, Printer printer)
        {
            if (printer.Model == PrinterModel.TM88V || printer.Model == PrinterModel.TM88III || printer.Model == PrinterModel.TM88IV)
            {
                job.Center = true;
                job.AddImage((byte)printer.StoredImageNumber);
                job.Center = false;
            }
        }

        /// <summary>
        /// As with the other tender helpers, the authorized amount is the tip (when positive) plus
        /// the payment amount. The account number follows on its own line.
        /// </summary>
        private static void SetTenderHouseAccount(Pos.State.Ordering.IPayment payment, PrintJob job, Tender tender, string tipAmountText, string authorizedAmountText)
        {
            Pos.State.Ordering.HouseAccountPayment houseAccountPayment = (Pos.State.Ordering.HouseAccountPayment)payment;
            decimal authorizedTenderAmount = 0M;
            job.AddLeftAndRightLine(tender.Name, houseAccountPayment.Amount.ToString("C"));
            // AuthorizeTenderAmount returns the tip when it is positive and otherwise leaves the
            // running value at 0.
            authorizedTenderAmount = AuthorizeTenderAmount(job, houseAccountPayment.TipAmount, tipAmountText, authorizedTenderAmount);
            authorizedTenderAmount += payment.Amount;
            job.AddLeftAndRightLine(authorizedAmountText, authorizedTenderAmount.ToString("C"));
            job.AddLine("    Account Number: " + houseAccountPayment.AccountNumber);
        }

        /// <summary>
        /// For example, an amount of 20.00 and a tip of 3.00 print the tender line $20.00, then
        /// "TIP AMOUNT $3.00" and "AUTHORIZED AMOUNT $23.00".
        /// </summary>
        private static void SetTenderGiftCertificate(PrintJob job, Tender tender, Pos.State.Ordering.IPayment payment, string tipAmountText, string authorizedAmountText)
        {
            job.AddLeftAndRightLine(tender.Name, payment.Amount.ToString("C"));
            decimal authorizedTenderAmount = 0M;
            authorizedTenderAmount = AuthorizeTenderAmount(job, payment.TipAmount, tipAmountText, authorizedTenderAmount);
            authorizedTenderAmount += payment.Amount;
            job.AddLeftAndRightLine(authorizedAmountText, authorizedTenderAmount.ToString("C"));
        }

        /// <summary>
        /// Adds the masked card number and the remaining gift card balance below the amount lines.
        /// </summary>
        private static void SetTenderGiftCard(Pos.State.Ordering.IPayment payment, PrintJob job, Tender tender, string tipAmountText, string authorizedAmountText)
        {
            Pos.State.Ordering.GiftCardPayment giftCardPayment = (Pos.State.Ordering.GiftCardPayment)payment;
            decimal authorizedTenderAmount = 0M;
            job.AddLeftAndRightLine(tender.Name, giftCardPayment.Amount.ToString("C"));
            authorizedTenderAmount = AuthorizeTenderAmount(job, giftCardPayment.TipAmount, tipAmountText, authorizedTenderAmount);
            authorizedTenderAmount += giftCardPayment.Amount;
            job.AddLeftAndRightLine(authorizedAmountText, authorizedTenderAmount.ToString("C"));
            job.AddLine("    Card Number: " + Syrator.Credit.CardHelper.MaskNumber(giftCardPayment.CardNumber));
            job.AddLine("    Balance Remaining: " + giftCardPayment.BalanceRemaining.ToString("C"));
        }

        /// <summary>
        /// Refund orders get the refund suffix on the tender name, as card and cash tenders do.
        /// </summary>
        private static void SetTenderExternal(Tender tender, Pos.State.Order order, string refundText, PrintJob job, Pos.State.Ordering.IPayment payment, string tipAmountText, string authorizedAmountText)
        {
            string tenderName = tender.Name;
            if (order.Refund)
            {
                tenderName += refundText;
            }

            decimal authorizedTenderAmount = 0M;
            job.AddLeftAndRightLine(tenderName, payment.Amount.ToString("C"));
            authorizedTenderAmount = AuthorizeTenderAmount(job, payment.TipAmount, tipAmountText, authorizedTenderAmount);
            authorizedTenderAmount += payment.Amount;
            job.AddLeftAndRightLine(authorizedAmountText, authorizedTenderAmount.ToString("C"));
        }

        /// <summary>
        /// Prints the tip line only for a positive tip. It returns the tip in that case, and
        /// otherwise returns the value passed in, which every caller here sets to 0.
        /// </summary>
        private static decimal AuthorizeTenderAmount(PrintJob job, decimal tipAmount, string tipAmountText, decimal authorizedTenderAmount)
        {
            if (tipAmount > 0M)
            {
                job.AddLeftAndRightLine(tipAmountText, tipAmount.ToString("C"));
                authorizedTenderAmount = tipAmount;
            }

            return authorizedTenderAmount;
        }

        /// <summary>
        /// Debit always prints the card number and authorization lines, regardless of the tender's
        /// RequiresAuthorization flag.
        /// </summary>
        private static void SetTenderDebit(Pos.State.Ordering.IPayment payment, Tender tender, Pos.State.Order order, string refundText, PrintJob job, string tipAmountText, string authorizedAmountText)
        {
            Pos.State.Ordering.DebitPayment debitPayment = (Pos.State.Ordering.DebitPayment)payment;
            string tenderName = tender.Name;
            decimal authorizedTenderAmount = 0M;
            if (order.Refund)
            {
                tenderName += refundText;
            }
            job.AddLeftAndRightLine(tenderName, debitPayment.Amount.ToString("C"));
            authorizedTenderAmount = AuthorizeTenderAmount(job, debitPayment.TipAmount, tipAmountText, authorizedTenderAmount);
            authorizedTenderAmount += debitPayment.Amount;
            job.AddLeftAndRightLine(authorizedAmountText, authorizedTenderAmount.ToString("C"));
            job.AddLine(string.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptCardNumber, debitPayment.MaskedCardNumber));
            job.AddLine(string.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptAuthorization, debitPayment.AuthorizationCode));
        }

        private static void SetTenderCreditCard(Pos.State.Ordering.IPayment payment, Tender tender, Pos.State.Order order, string refundText, PrintJob job, string tipAmountText, string authorizedAmountText)
        {
            Pos.State.Ordering.CreditCardPayment creditCardPayment = (Pos.State.Ordering.CreditCardPayment)payment;
            string tenderName = tender.Name;
            decimal authorizedTenderAmount = 0M;
            if (order.Refund)
            {
                tenderName += refundText;
            }
            job.AddLeftAndRightLine(tenderName, creditCardPayment.Amount.ToString("C"));
            authorizedTenderAmount = AuthorizeTenderAmount(job, creditCardPayment.TipAmount, tipAmountText, authorizedTenderAmount);
            authorizedTenderAmount += creditCardPayment.Amount;
            job.AddLeftAndRightLine(authorizedAmountText, authorizedTenderAmount.ToString("C"));
            // Card number, authorization and balance lines print only for tenders that require
            // authorization.
            if (tender.RequiresAuthorization)
            {
                if (!string.IsNullOrWhiteSpace(creditCardPayment.MaskedCardNumber))
                {
                    job.AddLine(String.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptCardNumber, creditCardPayment.MaskedCardNumber));
                }
                else
                {
                    // When no masked card number is available, a masked, shortened card token
                    // prints in its place.
                    job.AddLine(String.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptToken, StringMaskingHelper.GetMaskedShortenedCreditCardToken(creditCardPayment.CardToken)));
                }
                job.AddLine(String.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptAuthorization, creditCardPayment.AuthorizationCode));
                if (creditCardPayment.Balance != null)
                {
                    // The balance prints with its default formatting, not the "C" currency format
                    // used elsewhere.
                    job.AddLine($"    Balance: {creditCardPayment.Balance.Value}");
                }
            }
        }

        /// <summary>
        /// EBT follows the credit card layout but has no token fallback: a payment with no masked
        /// number simply prints no card line.
        /// </summary>
        private static void SetTenderEbt(Pos.State.Ordering.IPayment payment, Tender tender, Pos.State.Order order, string refundText, PrintJob job, string tipAmountText, string authorizedAmountText)
        {
            Pos.State.Ordering.EbtCardPayment ebtCardPayment = (Pos.State.Ordering.EbtCardPayment)payment;
            string tenderName = tender.Name;
            decimal authorizedTenderAmount = 0M;
            if (order.Refund)
            {
                tenderName += refundText;
            }
            job.AddLeftAndRightLine(tenderName, ebtCardPayment.Amount.ToString("C"));
            authorizedTenderAmount = AuthorizeTenderAmount(job, ebtCardPayment.TipAmount, tipAmountText, authorizedTenderAmount);
            authorizedTenderAmount += ebtCardPayment.Amount;
            job.AddLeftAndRightLine(authorizedAmountText, authorizedTenderAmount.ToString("C"));
            if (tender.RequiresAuthorization)
            {
                if (!string.IsNullOrWhiteSpace(ebtCardPayment.MaskedCardNumber))
                {
                    job.AddLine(String.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptCardNumber, ebtCardPayment.MaskedCardNumber));
                }
                job.AddLine(String.Format(Pos.Windows.Common.Resources.ReportContent.ReceiptAuthorization, ebtCardPayment.AuthorizationCode));
                if (ebtCardPayment.Balance != null)
                {
                    job.AddLine($"    Balance: {ebtCardPayment.Balance.Value}");
                }
            }
        }

        private static void SetTenderCheck(Pos.State.Ordering.IPayment payment, Pos.State.Order order, string refundText, PrintJob job)
        {
            // The label comes from the Check resource text rather than from the tender's name.
            Pos.State.Ordering.CheckPayment checkPayment = (Pos.State.Ordering.CheckPayment)payment;
            string check = Pos.Windows.Common.Resources.ReportContent.Check;
            if (order.Refund)
            {
                check += refundText;
            }
            job.AddLeftAndRightLine(check, payment.Amount.ToString("C"));
            job.AddLine("    Check #: " + checkPayment.CheckNumber);
        }

        /// <summary>
        /// Always returns true, so a cash payment shown on the receipt always allows a change line.
        /// </summary>
        private static bool SetTenderCash(Pos.State.Order order, string refundText, PrintJob job, Pos.State.Ordering.IPayment payment)
        {
            bool allowChange = true;
            string tenderName = Pos.Windows.Common.Resources.ReportContent.Cash;
            if (order.Refund)
            {
                tenderName += refundText;
            }
            job.AddLeftAndRightLine(tenderName, payment.Amount.ToString("C"));
            return allowChange;
        }

        /// <summary>
        /// Targets the rerouted printer when one is set. StartNewPrintJobWithImage confirms the
        /// printer exists before calling this.
        /// </summary>
        internal static PrintJob StartNewPrintJob(int printerId)
        {
            var client = PosWindowsClient.ClientInterface;
            Printer printer = GetPrinterById(printerId);
            Pos.State.PrinterState printerState = client.GetPrinterState(printer.Id);
            printerId = (printerState.ReroutePrinterId == 0 ? printer.Id : printerState.ReroutePrinterId);
            return new PrintJob(client.CurrentTerminalId, printerId);
        }

        internal static Pos.PrintJob StartNewPrintJobWithImage(int printerId)
        {
            Printer printer = GetPrinterById(printerId);
            if (printer == null)
            {
                return null;
            }
            Pos.PrintJob printJob = StartNewPrintJob(printerId);
            // A stored image number of 0 or less means that no logo is printed.
            if ((int)printer.StoredImageNumber > 0)
            {
                PrintStoredImage(printJob, printer);
            }
            return printJob;
        }

        /// <summary>
        /// Switches only the flag that belongs to the chosen size: Small uses FontB. A size not
        /// listed changes nothing, so switching it off is harmless as well.
        /// </summary>
        public static void SetPrintJobSize(PrintJob job, OptionsFontSize size, bool enabled)
        {
            switch (size)
            {
                case OptionsFontSize.Small:
                    job.FontB = enabled;
                    break;

                case OptionsFontSize.DoubleHeight:
                    job.DoubleHeight = enabled;
                    break;

                case OptionsFontSize.DoubleWidth:
                    job.DoubleWidth = enabled;
                    break;

                case OptionsFontSize.DoubleHeightWidth:
                    job.DoubleHeight = enabled;
                    job.DoubleWidth = enabled;
                    break;
            }
        }

        /// <summary>
        /// Only Bold changes the job; Normal and any other face leave it as it is.
        /// </summary>
        public static void SetPrintJobStyle(PrintJob job, FontTypeface face, bool enabled)
        {
            switch (face)
            {
                case FontTypeface.Normal:
                    break;

                case FontTypeface.Bold:
                    job.Bold = enabled;
                    break;
            }
        }

        /// <summary>
        /// Returns the first undeleted surcharge of the non-cash adjustment type. When none exists,
        /// FirstOrDefault yields a default pair whose Value is null, so callers receive null.
        /// </summary>
        private static Surcharge GetNonCashAdjustmentSurchargeFromSettings()
        {
            return ClientInterface.Settings.Surcharges.Where(s => s.Value.Type == SurchargeType.NonCashAdjustment && !s.Value.IsDeleted).FirstOrDefault().Value;
        }
    }
}
