/*
 * Appends loyalty content to a receipt PrintJob for one order, based on the configured loyalty
 * provider. AddLoyaltyInfoToPrintJob is the main entry: it may add an order barcode, then user
 * printer messages. After that it either builds the Syrator-specific section or merges the
 * provider's own receipt summary. AddMemeberSummaryToPrintJob instead prints a standalone member
 * summary and needs a non-null customer. Every section writes into the shared _job in call order,
 * and _addFooterDivider carries state between the award and bonus sections and the closing
 * divider. Remote lookups run only with above-store connectivity, and a ClientException just
 * leaves that section out.
 */
using Syrator.Hardware;
using Syrator.Services;
using Payment.Common;
using Pos.Groups;
using Pos.Interfaces;
using Pos.Loyalty;
using Pos.Loyalty.Core;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.Windows.Exceptions;
using Pos.Windows.Common.Resources;
using Pos.Windows.Utilities;
using System;
using System.Linq;

namespace Pos.Windows.Ordering.Printing
{
    internal class LoyaltyDetailsBuilder
    {
        /// <summary>
        /// Formatted order ids longer than this many characters are replaced by the id without
        /// location, so the Code128 barcode stays short.
        /// </summary>
        private const int _barcodeMaxLength = 15;
        /// <summary>
        /// Blank lines fed after a separate reward slip's text, before the cut.
        /// </summary>
        private const int _postPrintFeedLines = 6;
        private ClientInterface _client;
        private ILocationSettings _settings;
        private IOrderingPrintService _serviceInstance;
        
        private Order _order;
        private PrintJob _job;
        private Customer _customer;
        /// <summary>
        /// Set by any inline award or bonus-event block, each of which starts with a dashed line.
        /// The matching closing dashed line is added only when no additional job is merged.
        /// </summary>
        private bool _addFooterDivider;

        /// <summary>
        /// Client, settings and print service come from static providers, not from parameters.
        /// Customer may be null, which selects the non-member path in the Syrator section.
        /// </summary>
        public LoyaltyDetailsBuilder(Order order, Customer customer, PrintJob job)
        {
            this._order = order;
            this._job = job;
            this._client = PosWindowsClient.ClientInterface;
            this._settings = this._client.Settings;
            this._serviceInstance = Syrator.Services.ServiceProvider.Instance.GetService<IOrderingPrintService>();

            this._customer = customer;
        }

        /// <summary>
        /// Only awards earned by this order are printed. Rewards with empty text are skipped. Each
        /// remaining award goes either on its own slip or inline on the receipt, depending on the
        /// provider options. If the options are not Syrator options, the award is printed inline.
        /// </summary>
        private void AddAwardsToPrintJob(LoyaltyAwards awards, SyratorLoyaltyOptions providerOptions)
        {
            foreach (LoyaltyAward award in awards)
            {
                if (award.EarnedOrderId == this._order.Id)
                {
                    // The check below uses the reward's configured Text, but the printed text is
                    // the award's RewardText.
                    LoyaltyReward reward = this._client.Settings.LoyaltyRewards.GetById(award.RewardId);
                    if (!string.IsNullOrEmpty(reward.Text))
                    {
                        // A separate slip goes through PrintReward as its own print job. Inline
                        // printing adds newline, dashed line, newline, then the aligned text to
                        // the receipt.
                        if (providerOptions != null && providerOptions.PrintRewardsSeparate)
                            PrintReward(reward, award);
                        else
                        {
                            this._job.AddNewLine();
                            this._job.AddFilledLine('-');
                            this._job.AddNewLine();
                            this.AddFormattedLoyaltyText(award.RewardText, reward.TextAlignment);
                            this._addFooterDivider = true;
                        }
                    }
                }
            }
        }

        private void AddBonusEventMessagesToPrintJob(LoyaltyCard card)
        {
            // Plans whose id is not found in settings are skipped. For each found plan, only bonus
            // events with voucher text that are valid for this order on the current business date
            // are printed, each in its own dashed block.
            foreach (LoyaltyCardPlan cardPlan in card.Plans)
            {
                LoyaltyPlan loyaltyPlan = this._client.Settings.LoyaltyPlans.GetById(cardPlan.LoyaltyPlanId);
                if (loyaltyPlan != null)
                {
                    foreach (BonusEvent bonusEvent in loyaltyPlan.BonusEvents.Where(i => !string.IsNullOrEmpty(i.VoucherText)))
                    {
                        if (Pos.State.LoyaltyHelper.IsBonusEventValidForOrder(bonusEvent, this._client.BusinessDate, this._client, this._order))
                        {
                            this._job.AddNewLine();
                            this._job.AddFilledLine('-');
                            this._job.AddNewLine();
                            this._job.AddCenteredLine(bonusEvent.VoucherText);
                            this._job.AddNewLine();
                            this._addFooterDivider = true;
                        }
                    }
                }
            }
        }

        private void AddSyratorLoyaltyToPrintJob(PrintJob additionalJob, LoyaltyAwards awards)
        {
            // Non-member path: it prints the optional non-member message and merges any additional
            // job, then returns. No footer divider or member summary is printed.
            if (this._customer == null)
            {
                SyratorLoyaltyOptions syratorOptions = this._client.Settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
                if (syratorOptions != null && syratorOptions.NonMemberReceiptMessage.IsEnabled && !string.IsNullOrEmpty(syratorOptions.NonMemberReceiptMessage.Message))
                {
                    var message = syratorOptions.NonMemberReceiptMessage;
                    this.AddLoyaltyProviderMessageToPrintJob(message.Message, message.Alignment);
                }
                if (additionalJob != null)
                    this._job.Merge(additionalJob);
                return;
            }

            // If the card is not found, bonus events, awards and the welcome message are skipped.
            // The additional job or footer divider and the member summary header still follow.
            LoyaltyCard card = this._client.Settings.LoyaltyCards.GetById(this._customer.LoyaltyCardId);
            LoyaltyActivitySummary summary = null;
            bool showsWelcomeMessage = false;
            if (card != null)
            {
                this.AddBonusEventMessagesToPrintJob(card);

                // The activity summary is fetched only when above-store connectivity exists. A
                // ClientException leaves it null, which removes the activity lines and the welcome
                // message.
                if (OrderingPrintHelper.HasAboveStoreConnectivity())
                {
                    try
                    {
                        summary = this._client.GetCustomerLoyaltyActivitySummary(this._customer.Id, card.Id, this._order.Id);
                    }
                    catch (ClientException) { }
                }

                // The welcome message needs both a retrieved summary and this order being the
                // customer's first order. Because this flag can only be set inside the card
                // branch, card is non-null where it is read below.
                if (summary != null && this._order.Id == this._customer.FirstOrderId)
                    showsWelcomeMessage = true;

                // When the caller passes no awards, they are fetched for the order's CustomerId.
                // On failure they stay null and no awards are printed.
                if(awards == null && OrderingPrintHelper.HasAboveStoreConnectivity())
                {
                    try
                    {
                        awards = this._client.GetLoyaltyAwards(this._order.CustomerId, false);
                    }
                    catch (ClientException) { }
                }
                if (awards != null)
                {
                    SyratorLoyaltyOptions syratorOptions = this._client.Settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
                    this.AddAwardsToPrintJob(awards, syratorOptions);
                }
            }

            // The closing divider is used only when no additional job is given. Otherwise the
            // additional job is merged in its place.
            if (additionalJob == null)
            {
                if (this._addFooterDivider)
                {
                    this._job.AddFilledLine('-');
                    this._job.AddNewLine();
                }
            }
            else
                this._job.Merge(additionalJob);

            SyratorLoyaltyOptions options = this._client.Settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
            // With PrintMemberSummaryOnReceipt set, the header is printed even when the card or
            // summary is missing; it then has an empty card name and no activity lines.
            if (options != null && options.PrintMemberSummaryOnReceipt)
            {
                this.AddLoyaltySummaryToPrintJob(card, summary);
            }

            if (showsWelcomeMessage)
            {
                GuestCheckMessage welcomeMessage = card.WelcomeMessage;
                if (welcomeMessage.IsEnabled && !string.IsNullOrEmpty(welcomeMessage.Message))
                {
                    // The %CustomerName% placeholder is replaced with the customer's full name
                    // before printing.
                    string customMessage = welcomeMessage.Message.Replace("%CustomerName%", this._customer.FullName);
                    this.AddLoyaltyProviderMessageToPrintJob(customMessage, card.WelcomeMessage.Alignment);
                }
            }
        }

        private void AddCustomerLoyaltyActivity(LoyaltyActivitySummary activitySummary)
        {
            // Each plan gets its own block opened by a dashed line and closed by a blank line.
            foreach (LoyaltyActivitySummaryPlanDetails planDetails in activitySummary.GetPlanDetails(this._client))
            {
                this._job.AddFilledLine('-');
                this._job.AddLeftAndRightLine("Plan:", planDetails.PlanName);
                this._job.AddLeftAndRightLine("Last Reward:", planDetails.LastReward);
                this._job.AddLeftAndRightLine("Current Balance:", planDetails.CurrentBalance);
                this._job.AddLeftAndRightLine("Earned this Visit:", planDetails.GrantedValueForOrder);
                if (!string.IsNullOrEmpty(planDetails.NextReward) || !string.IsNullOrEmpty(planDetails.NeededForNextReward))
                {
                    // Voucher period marquee plans omit the Next Reward line, but still print the
                    // amount needed when either value is non-empty.
                    if (planDetails.RewardType != LoyaltyPlanRewardType.VoucherPeriodMarquee)
                        this._job.AddLeftAndRightLine("Next Reward:", planDetails.NextReward);
                    this._job.AddLeftAndRightLine("Needed for Next Reward:", planDetails.NeededForNextReward);
                }
                this._job.AddNewLine();
            }
            // Only discount rewards whose summary option is not None are listed; other reward
            // kinds and unknown reward ids are skipped.
            if (activitySummary.Awards.Count > 0)
            {
                this._job.AddLine("Remaining Rewards:");
                foreach (LoyaltyAwardSummary award in activitySummary.Awards.Values)
                {
                    LoyaltyReward reward = this._client.Settings.LoyaltyRewards.GetById(award.RewardId);
                    if(reward != null)
                    {
                        DiscountReward discountReward = reward as DiscountReward;
                        if (discountReward != null && reward.PrintOnMemberSummaryOption != PrintOnMemberSummaryOption.None)
                        {
                            Discount discount = this._client.Settings.Discounts.GetById(discountReward.DiscountId);
                            string valueString;
                            // Count prints the award count with group separators, such as 1234
                            // printed as "1,234" under an English culture. Otherwise a non-zero
                            // discount MaximumAmount is printed as currency, and with a zero
                            // maximum the award's preformatted remaining value is used.
                            if(reward.PrintOnMemberSummaryOption == PrintOnMemberSummaryOption.Count)
                                valueString = award.Count.ToString("n0");
                            else if (discount.MaximumAmount != 0)
                                valueString = discount.MaximumAmount.ToString("c");
                            else
                                valueString = award.RemainingValueFormatted;
                            this._job.AddLeftAndRightLine(reward.Name, valueString);
                        }
                    }
                }
            }
        }

        private void AddFormattedLoyaltyText(string message, HorizontalAlignmentType alignment)
        {
            this.AddFormattedLoyaltyText(this._job, message, alignment);
        }

        private void AddFormattedLoyaltyText(PrintJob job, string message, HorizontalAlignmentType alignment)
        {
            if (string.IsNullOrEmpty(message))
                return;

            // Alignment values other than Left, Center and Right print nothing.
            switch (alignment)
            {
                case HorizontalAlignmentType.Left:
                    job.AddLine(message);
                    break;
                case HorizontalAlignmentType.Center:
                    job.AddCenteredLine(message);
                    break;
                case HorizontalAlignmentType.Right:
                    job.AddRightLine(message);
                    break;
            }
        }

        public void AddMemeberSummaryToPrintJob()
        {
            LoyaltyCard card = this._client.Settings.LoyaltyCards.GetById(this._customer.LoyaltyCardId);
            if (card != null)
            {
                // Bold is switched on only for the location and card name header, then switched
                // off again for the rest.
                this._job.Bold = true;
                this._job.AddCenteredLine(this._client.Settings.Options.Location.Name + " " + card.Name);
                this._job.Bold = false;
                this._job.AddNewLine();

                this._job.AddLine("Summary for " + this._customer.FullName);
                string lastVisitString;
                // A customer with no recorded visit prints "Never"; otherwise the stored time is
                // converted to local time and shown as short date and time.
                if (!this._customer.LastVisit.HasValue)
                    lastVisitString = "Never";
                else
                {
                    DateTime lastVisit = this._customer.LastVisit.Value.ToLocalTime();
                    lastVisitString = lastVisit.ToShortDateString() + " " + lastVisit.ToShortTimeString();
                }
                this._job.AddLine("Last Visit: " + lastVisitString);
                this._job.AddNewLine();

                LoyaltyActivitySummary activitySummary = null;
                // As on the receipt, activity is fetched only with above-store connectivity.
                // Without it, or on a ClientException, only the header and last-visit lines print.
                if (OrderingPrintHelper.HasAboveStoreConnectivity())
                {
                    try
                    {
                        activitySummary = this._client.GetCustomerLoyaltyActivitySummary(
                            this._customer.Id, card.Id, this._order.Id);
                    }
                    catch (ClientException) { }
                }
                if (activitySummary != null)
                    this.AddCustomerLoyaltyActivity(activitySummary);
            }
        }

        private void AddLoyaltyBarcodeToPrintJob(string loyaltyProviderName)
        {
            // The open-price PLU barcode takes precedence over the order-id barcode whenever it is
            // enabled and has PLU text.
            if (this._client.Settings.Options.Printing.Receipt.OpenPricePlu &&
                !string.IsNullOrEmpty(this._client.Settings.Options.Printing.Receipt.OpenPricePluText))
            {
                //Add barcode for open price using PLU and Order Total
                string plu = this._client.Settings.Options.Printing.Receipt.OpenPricePluText;

                //remove decimal characters and pad
                string total = this._order.SubTotal.ToString().Replace(".", "").PadLeft(4, '0');
                try
                {
                    string upcBarcode = BarcodeHelper.GetUPCEmbeddedBarcode(total, plu);
                    this._job.AddNewLine();
                    this._job.Center = true;
                    this._job.AddBarCode(upcBarcode, Syrator.Hardware.BarcodeSymbology.UPCSupplemental5);
                    this._job.Center = false;
                }
                catch (Exception)
                {
                    // A barcode failure is reported to the user with the PLU and total, and
                    // receipt printing continues without it.
                    PosClientMessageBox.Show(
                        "Error printing barcode with PLU " + plu + " and total " + total + ".");
                }
            }
            else
            {
                //Don't add barcodes for this loyalty provider.  User cannot enter
                // their own order id.  Id will continue to be printed at the bottom of receipts.
                if (loyaltyProviderName != LoyaltyProvider.SyratorLoyaltyV2.ToString().ToLower())
                {
                    //Don't add barcodes for Fenletec Loyalty.  User cannot enter
                    // their own order id.  Id will continue to be printed at the bottom of receipts.
                    if (loyaltyProviderName != LoyaltyProvider.Fenletec.ToString().ToLower())
                    {
                        string formattedId = this._order.GetIdFormatted(this._client.GroupSettings);
                        //Very large order ids turn into very long barcodes, so the id without location is used.
                        if (formattedId.Length > _barcodeMaxLength)
                            formattedId = Pos.Ordering.OrderIdHelper.GetNoLocation(this._order.Id).ToString();

                        this._job.AddNewLine();
                        this._job.Center = true;
                        this._job.AddBarCode(formattedId, Syrator.Hardware.BarcodeSymbology.Code128);
                        this._job.Center = false;
                    }
                }
            }
        }

        public void AddLoyaltyInfoToPrintJob(PrintJob additionalJob, LoyaltyAwards awards)
        {
            // ResolveInstance is called with false, and the null-conditional keeps a missing
            // service from being dereferenced here.
            ILoyaltyService loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>(false);
            string loyaltyProviderName = loyaltyService?.LoyaltyProviderName;
            Job job = this._client.DataSet.GetCurrentJob(this._client.CurrentEmployeeId);
            if (this._order == null)
                return;

            // The barcode needs the receipt option to be on and the current employee job not to
            // suppress receipt barcodes.
            if (this._client.Settings.Options.Printing.Receipt.PrintBarCode && !job.SuppressBarcodesOnReceipts)
            {
                this.AddLoyaltyBarcodeToPrintJob(loyaltyProviderName);
            }

            // User printer messages are added for every provider, before any loyalty section.
            this._serviceInstance.AddPrinterMessages(this._job, this._order, PrinterMessagePosition.Receipt, PrinterMessageType.UserMessage);
            if (loyaltyProviderName == LoyaltyProvider.Syrator.ToString().ToLower())
                this.AddSyratorLoyaltyToPrintJob(additionalJob, awards);
            else if (loyaltyProviderName != LoyaltyProvider.None.ToString().ToLower())
            {
                try
                {
                    PrintJob loyaltySummaryJob = loyaltyService?.GetReceiptSummary(this._order);
                    // For providers other than Syrator and None, the provider builds its own
                    // summary job, which is merged into the receipt.
                    this._job.Merge(loyaltySummaryJob);
                }
                catch (LoyaltyException le)
                {
                    // A LoyaltyException is shown to the user, and the receipt is left without the
                    // provider summary.
                    PosClientMessageBox.Show(le.Message);
                }
            }
        }

        private void AddLoyaltyProviderMessageToPrintJob(string message, HorizontalAlignmentType alignment)
        {
            if (string.IsNullOrEmpty(message))
                return;

            // The message is framed by one blank line before and one after.
            this._job.AddNewLine();

            this.AddFormattedLoyaltyText(message, alignment);

            this._job.AddNewLine();
        }

        private void AddLoyaltySummaryToPrintJob(LoyaltyCard card, LoyaltyActivitySummary activitySummary)
        {
            // A missing card leaves the header as the location name followed by a space.
            string cardName = string.Empty;
            if(card != null)
                cardName = card.Name;

            this._job.Bold = true;
            this._job.AddNewLine();
            this._job.AddCenteredLine(this._client.Settings.Options.Location.Name + " " + cardName);
            this._job.Bold = false;
            this._job.AddNewLine();

            if (activitySummary != null)
                this.AddCustomerLoyaltyActivity(activitySummary);
        }

        private void PrintReward(LoyaltyReward reward, LoyaltyAward award)
        {
            if (string.IsNullOrEmpty(reward.Text))
                return;

            // The separate slip is a new job for the same terminal and printer. It carries slip
            // messages, a header with the order's local open time, the order id and optionally the
            // owner's display name.
            PrintJob job = new PrintJob(this._job.OriginalTerminalId, this._job.PrinterId);
            this._serviceInstance.AddPrinterMessages(job, this._order, PrinterMessagePosition.KitchenAndSlip, PrinterMessageType.UserMessage);
            this._serviceInstance.AddHeaderToPrintJob(job, this._order.OpenTime.ToLocalTime());
            job.AddLine(string.Format(ReportContent.ReceiptOrderId, this._order.GetIdFormatted(this._client.GroupSettings)));
            if (this._settings.Options.Printing.Receipt.ShowEmployeeDisplayName)
            {
                Employee employee = this._settings.Employees.GetById(this._order.OwnerId);
                if (employee != null)
                    job.AddLine(string.Format(ReportContent.ReceiptEmployee, employee.DisplayName));
            }
            job.AddNewLine();
            job.AddNewLine();

            this.AddFormattedLoyaltyText(job, award.RewardText, reward.TextAlignment);

            job.AddNewLine();
            job.AddNewLine();

            // With the two blank lines above, this gives eight blank lines between the reward text
            // and the cut.
            int extraLines = _postPrintFeedLines;
            while (extraLines > 0)
            {
                job.AddNewLine();
                --extraLines;
            }
            job.AddCut(0x55);
            // The slip is queued with an expiry of now plus PrintJobExpireShortTime minutes.
            this._serviceInstance.PrintJob(job, DateTime.Now.AddMinutes(OrderingPrintHelper.PrintJobExpireShortTime));
        }
    }
}
