/*
 * Turns each entry of an order (items, modifiers, payments, deposits, discounts, donations, gift
 * cards) into numbered display rows for the order list, and blanks grid rows that have nothing to
 * show. Each builder writes into pageMap.RenderMap, keyed by a row index that starts at 0 for
 * every PageMapping. Each row is a RenderItem that holds the source object and gets one string per
 * cell. The payment builders first call CreatePaymentRenderMap, which advances the shared row
 * counter by ref, and then add their own detail rows below it. Item rows put description and price
 * in later cells, while payment and deposit rows put their text first.
 */
using Syrator.Credit;
using Pos.State;
using Pos.State.Ordering;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Pos.Windows
{
    public partial class UIOrderList : Syrator.Windows.BaseUserControl, IUIControl
    {
        /// <summary>
        /// Resets one row of _labelGrid. It removes the row's border (brush and thickness), clears
        /// the background of the column 0 TextBlock, and empties the text of the TextBlocks in
        /// columns 0 to 3, each found by its row and column number.
        /// </summary>
        private void ClearUnusedSlots(int row)
        {
            Border border = _labelGrid.Children.OfType<Border>()
                                              .Where(t => Grid.GetRow(t) == row)
                                              .FirstOrDefault();
            if (border != null)
            {
                border.BorderBrush = null;
                border.BorderThickness = new Thickness(0);
            }

            TextBlock item = _labelGrid.Children.OfType<TextBlock>()
                                                .Where(t => Grid.GetRow(t) == row && Grid.GetColumn(t) == 0)
                                                .FirstOrDefault();
            item.Background = null;
            item.Text = string.Empty;

            item = _labelGrid.Children.OfType<TextBlock>()
                                      .Where(t => Grid.GetRow(t) == row && Grid.GetColumn(t) == 1)
                                      .FirstOrDefault();
            item.Text = string.Empty;

            item = _labelGrid.Children.OfType<TextBlock>()
                                      .Where(t => Grid.GetRow(t) == row && Grid.GetColumn(t) == 2)
                                      .FirstOrDefault();
            item.Text = string.Empty;

            item = _labelGrid.Children.OfType<TextBlock>()
                                      .Where(t => Grid.GetRow(t) == row && Grid.GetColumn(t) == 3)
                                      .FirstOrDefault();
            item.Text = string.Empty;
        }

        /// <summary>
        /// Cash payments show only the shared payment rows.
        /// </summary>
        private void CreateCashPaymentRenderMap(PageMapping pageMap)
        {
            int row = 0;

            this.CreatePaymentRenderMap(pageMap, ref row);
        }

        /// <summary>
        /// The check number row goes below the shared payment rows, and only when a number was
        /// entered.
        /// </summary>
        private void CreateCheckPaymentRenderMap(PageMapping pageMap)
        {
            int row = 0;

            this.CreatePaymentRenderMap(pageMap, ref row);

            var payment = pageMap.Item as CheckPayment;
            if (!string.IsNullOrEmpty(payment.CheckNumber))
            {
                pageMap.RenderMap[row] = new RenderItem(payment);
                pageMap.RenderMap[row].Add("   Number " + payment.CheckNumber);
                pageMap.RenderMap[row].Add(string.Empty);
                row = row + 1;
            }
        }

        /// <summary>
        /// Card details are shown only for tenders that require authorization. The rows are the
        /// masked card, the authorization code and, when known, the remaining balance.
        /// </summary>
        private void CreateCreditCardPaymentRenderMap(PageMapping pageMap)
        {
            int row = 0;

            this.CreatePaymentRenderMap(pageMap, ref row);

            var payment = pageMap.Item as CreditCardPayment;

            var tender = ClientInterface.Tenders.GetById(payment.TenderId);
            if (tender.RequiresAuthorization)
            {
                pageMap.RenderMap[row] = new RenderItem(payment);
                // The stored masked number is preferred. When it is null or whitespace, a
                // shortened masked form of the card token is shown instead.
                pageMap.RenderMap[row].Add("   " + (!string.IsNullOrWhiteSpace(payment.MaskedCardNumber) ? payment.MaskedCardNumber : Helper.StringMaskingHelper.GetMaskedShortenedCreditCardToken(payment.CardToken)));
                pageMap.RenderMap[row].Add(string.Empty);
                row = row + 1;

                pageMap.RenderMap[row] = new RenderItem(payment);
                pageMap.RenderMap[row].Add(string.Format(Pos.Windows.Resources.UserMessages.OrderListAuthorizationCode, payment.AuthorizationCode));
                pageMap.RenderMap[row].Add(string.Empty);
                row = row + 1;

                // Balance is nullable, so the balance row appears only when a value is present. It
                // is formatted as currency in the current culture.
                if (payment.Balance != null)
                {
                    pageMap.RenderMap[row] = new RenderItem(payment);
                    pageMap.RenderMap[row].Add("   Balance: " + (payment.Balance.Value.ToString("C")));
                    pageMap.RenderMap[row].Add(string.Empty);
                    row = row + 1;
                }
            }
        }

        /// <summary>
        /// EBT payments always get the masked card and authorization code rows, whatever the tender
        /// says about authorization. A balance row is added when a balance is present.
        /// </summary>
        private void CreateEbtCardPaymentRenderMap(PageMapping pageMap)
        {
            int row = 0;

            this.CreatePaymentRenderMap(pageMap, ref row);

            var payment = pageMap.Item as EbtCardPayment;
            var tender = ClientInterface.Tenders.GetById(payment.TenderId);

            pageMap.RenderMap[row] = new RenderItem(payment);
            pageMap.RenderMap[row].Add("   " + (!string.IsNullOrWhiteSpace(payment.MaskedCardNumber) ? payment.MaskedCardNumber : Helper.StringMaskingHelper.GetMaskedShortenedCreditCardToken(payment.CardToken)));
            pageMap.RenderMap[row].Add(string.Empty);
            row = row + 1;

            pageMap.RenderMap[row] = new RenderItem(payment);
            pageMap.RenderMap[row].Add(string.Format(Pos.Windows.Resources.UserMessages.OrderListAuthorizationCode, payment.AuthorizationCode));
            pageMap.RenderMap[row].Add(string.Empty);
            row = row + 1;

            if (payment.Balance != null)
            {
                pageMap.RenderMap[row] = new RenderItem(payment);
                pageMap.RenderMap[row].Add("   Balance: " + (payment.Balance.Value.ToString("C")));
                pageMap.RenderMap[row].Add(string.Empty);
                row = row + 1;
            }
        }

        /// <summary>
        /// Debit payments always get a masked card row and an authorization code row below the
        /// shared payment rows.
        /// </summary>
        private void CreateDebitPaymentRenderMap(PageMapping pageMap)
        {
            int row = 0;

            this.CreatePaymentRenderMap(pageMap, ref row);

            var payment = pageMap.Item as DebitPayment;

            string text;

            text = "   " + payment.MaskedCardNumber;
            pageMap.RenderMap[row] = new RenderItem(payment);
            pageMap.RenderMap[row].Add(text);
            pageMap.RenderMap[row].Add(string.Empty);
            row = row + 1;

            text = string.Format(Pos.Windows.Resources.UserMessages.OrderListAuthorizationCode, payment.AuthorizationCode);
            pageMap.RenderMap[row] = new RenderItem(payment);
            pageMap.RenderMap[row].Add(text);
            pageMap.RenderMap[row].Add(string.Empty);
        }

        /// <summary>
        /// Adds one row per discount on an item, continuing the caller's row counter. Only
        /// discounts whose definition is found and has item granularity are shown. Skipped
        /// discounts do not advance the row, so no blank rows are left behind.
        /// </summary>
        private void CreateDiscountsRenderMap(ref int row, OrderItemDiscounts discounts, PageMapping pageMap)
        {
            foreach (var discount in discounts)
            {
                var discountInfo = ClientInterface.Discounts.GetById(discount.DiscountId);
                if (discountInfo != null && discountInfo.Granularity == DiscountGranularity.Item)
                {
                    // The first cell stays empty so the discount name lines up under item
                    // descriptions, indented by three spaces.
                    pageMap.RenderMap[row] = new RenderItem(discount);
                    pageMap.RenderMap[row].Add(string.Empty);
                    pageMap.RenderMap[row].Add("   " + discountInfo.Name);
                    pageMap.RenderMap[row].Add(string.Empty);
                    row = row + 1;
                }
            }
        }

        /// <summary>
        /// External payments show only the shared payment rows.
        /// </summary>
        private void CreateExternalPaymentRenderMap(PageMapping pageMap)
        {
            int row = 0;

            this.CreatePaymentRenderMap(pageMap, ref row);
        }

        /// <summary>
        /// Gift card number and authorization code rows are added only when the tender requires
        /// authorization. The card number is masked by CardHelper.
        /// </summary>
        private void CreateGiftCardPaymentRenderMap(PageMapping pageMap)
        {
            int row = 0;

            this.CreatePaymentRenderMap(pageMap, ref row);

            var payment = pageMap.Item as GiftCardPayment;

            var tender = ClientInterface.Tenders.GetById(payment.TenderId);
            if (tender.RequiresAuthorization)
            {
                pageMap.RenderMap[row] = new RenderItem(payment);
                pageMap.RenderMap[row].Add("   " + Syrator.Credit.CardHelper.MaskNumber(payment.CardNumber));
                pageMap.RenderMap[row].Add(string.Empty);
                row = row + 1;

                pageMap.RenderMap[row] = new RenderItem(payment);
                pageMap.RenderMap[row].Add(string.Format(Pos.Windows.Resources.UserMessages.OrderListAuthorizationCode, payment.AuthorizationCode));
                pageMap.RenderMap[row].Add(string.Empty);
                row = row + 1;
            }
        }

        /// <summary>
        /// House account payments add an account number row below the shared payment rows.
        /// </summary>
        private void CreateHouseAccountPaymentRenderMap(PageMapping pageMap)
        {
            int row = 0;

            this.CreatePaymentRenderMap(pageMap, ref row);

            var payment = pageMap.Item as HouseAccountPayment;

            pageMap.RenderMap[row] = new RenderItem(payment);
            pageMap.RenderMap[row].Add("   Account: " + payment.AccountNumber);
            pageMap.RenderMap[row].Add(string.Empty);
            row = row + 1;
        }

        /// <summary>
        /// Writes one modifier row, then recurses into its nested modifiers and deferred modifiers,
        /// all sharing the same ref row counter. Indentation is three spaces per level, where level
        /// is modifier.Level plus indentLevel. For example, Level 1 with indentLevel 1 gives six
        /// spaces.
        /// </summary>
        private void CreateModifierRenderMap(ref int row, int quantity, OrderItemModifier modifier, PageMapping pageMap, int indentLevel)
        {
            string spaces = String.Empty;
            int level = modifier.Level + indentLevel;
            for (int i = 0; i < level; i++)
            {
                spaces += "   ";
            }

            pageMap.RenderMap[row] = new RenderItem(modifier);
            pageMap.RenderMap[row].Add(string.Empty);
            pageMap.RenderMap[row].Add(spaces + DataHelper.GetFullDescription(modifier, false));
            // The price cell shows the modifier price times the item quantity, so quantity 2 at
            // 0.50 shows 1.00 in currency format. A zero price leaves the cell blank.
            pageMap.RenderMap[row].Add(modifier.Price != 0.0m ? ((quantity * modifier.Price)).ToString("C") : string.Empty);
            row = row + 1;

            if (modifier.Modifiers.Any())
            {
                // Nested modifiers get the same indentLevel, because their own Level already
                // carries the deeper nesting.
                this.CreateModifiersRenderMap(ref row, quantity, modifier.Modifiers, pageMap, indentLevel);
            }

            if (modifier.DeferredModifiers.Any())
            {
                // Deferred modifiers are indented one level deeper than this modifier. With level
                // 2, each deferred row gets nine spaces.
                this.CreateDeferredModifiersRenderMap(ref row, level + 1, modifier.DeferredModifiers, pageMap);
            }
        }

        /// <summary>
        /// Renders each modifier in turn. The shared ref row counter keeps their rows, and any rows
        /// added by recursion, in order.
        /// </summary>
        private void CreateModifiersRenderMap(ref int row, int quantity, OrderItemModifiers modifiers, PageMapping pageMap, int indentLevel)
        {
            foreach (OrderItemModifier modifier in modifiers)
            {
                this.CreateModifierRenderMap(ref row, quantity, modifier, pageMap, indentLevel);
            }
        }

        /// <summary>
        /// Writes a single row for a deferred modifier. The text is the indent followed by the
        /// modifier's string form, set between an empty first cell and an empty last cell.
        /// </summary>
        private void CreateDeferredModifierRenderMap(ref int row, int level, DeferredModifier modifier, PageMapping pageMap)
        {
            string spaces = String.Empty;

            for (int i = 0; i < level; i++)
            {
                spaces += "   ";
            }
            
            pageMap.RenderMap[row] = new RenderItem(modifier)
            {
                string.Empty
            };

            pageMap.RenderMap[row]
                .Add(spaces + modifier);

            pageMap.RenderMap[row]
                .Add(string.Empty);
                
            row++;
        }

        /// <summary>
        /// Renders each deferred modifier on its own row at the same indent level.
        /// </summary>
        private void CreateDeferredModifiersRenderMap(ref int row, int level, DeferredModifiers modifiers, PageMapping pageMap)
        {
            foreach (DeferredModifier modifier in modifiers)
            {
                this.CreateDeferredModifierRenderMap(ref row, level, modifier, pageMap);
            }
        }

        /// <summary>
        /// Renders a deposit made against the order. The first row holds the tender label and
        /// amount. A tip row and card detail rows may follow.
        /// </summary>
        private void CreateOrderDepositRenderMap(PageMapping pageMap)
        {
            int row = 0;
            var orderDeposit = pageMap.Item as OrderDeposit;

            var tender = ClientInterface.Tenders.GetById(orderDeposit.TenderId);
            string description;
            // Cash, check and EBT tenders get fixed labels. Any other tender type shows the
            // tender's configured name.
            if (tender.Type == TenderType.Cash)
            {
                description = "Cash";
            }
            else if (tender.Type == TenderType.Check)
            {
                description = "Check";
            }
            else if (tender.Type == TenderType.Ebt)
            {
                description = "EBT";
            }
            else
            {
                description = tender.Name;
            }

            pageMap.RenderMap[row] = new RenderItem(orderDeposit);
            pageMap.RenderMap[row].Add("Deposit: " + description);
            pageMap.RenderMap[row].Add(orderDeposit.Amount.ToString("C"));
            row = row + 1;

            // The tip row appears only for a positive tip. A zero tip adds no row.
            if (orderDeposit.Payment.TipAmount > 0)
            {
                pageMap.RenderMap[row] = new RenderItem(orderDeposit);
                pageMap.RenderMap[row].Add("   Tip");
                pageMap.RenderMap[row].Add(orderDeposit.Payment.TipAmount.ToString("C"));
                row = row + 1;
            }

            // Card and authorization rows are added only for tenders that need authorization, and
            // only for credit card or gift card payments. Any other payment type adds nothing
            // here.
            if (tender.RequiresAuthorization)
            {
                if (orderDeposit.Payment is CreditCardPayment)
                {
                    CreditCardPayment payment = orderDeposit.Payment as CreditCardPayment;

                    // These rows hold the payment rather than the deposit as their source object.
                    pageMap.RenderMap[row] = new RenderItem(payment);
                    pageMap.RenderMap[row].Add("   " + (!string.IsNullOrWhiteSpace(payment.MaskedCardNumber) ? payment.MaskedCardNumber : Helper.StringMaskingHelper.GetMaskedShortenedCreditCardToken(payment.CardToken)));
                    pageMap.RenderMap[row].Add(string.Empty);
                    row = row + 1;

                    pageMap.RenderMap[row] = new RenderItem(payment);
                    pageMap.RenderMap[row].Add(string.Format(Pos.Windows.Resources.UserMessages.OrderListAuthorizationCode, payment.AuthorizationCode));
                    pageMap.RenderMap[row].Add(string.Empty);
                    row = row + 1;
                }
                else if (orderDeposit.Payment is GiftCardPayment)
                {
                    GiftCardPayment payment = orderDeposit.Payment as GiftCardPayment;

                    pageMap.RenderMap[row] = new RenderItem(payment);
                    pageMap.RenderMap[row].Add("   " + Syrator.Credit.CardHelper.MaskNumber(payment.CardNumber));
                    pageMap.RenderMap[row].Add(string.Empty);
                    row = row + 1;

                    pageMap.RenderMap[row] = new RenderItem(payment);
                    pageMap.RenderMap[row].Add(string.Format(Pos.Windows.Resources.UserMessages.OrderListAuthorizationCode, payment.AuthorizationCode));
                    pageMap.RenderMap[row].Add(string.Empty);
                    row = row + 1;
                }
            }
        }

        /// <summary>
        /// Renders an order-level discount. A zero-amount discount from a system source is skipped
        /// entirely, and so is one whose definition cannot be found. Either way the page gets no
        /// rows.
        /// </summary>
        private void CreateOrderDiscountRenderMap(PageMapping pageMap)
        {
            int row = 0;
            var orderDiscount = pageMap.Item as OrderDiscount;

            if (DiscountHelper.IsSystemSource(orderDiscount.Source) && orderDiscount.Amount == 0)
            {
                return;
            }

            var discount = ClientInterface.Discounts.GetById(orderDiscount.DiscountId);
            if (discount != null)
            {
                pageMap.RenderMap[row] = new RenderItem(orderDiscount);
                pageMap.RenderMap[row].Add(discount.Name);
                // The amount is shown as an absolute value. It carries a minus sign on a normal
                // order and no sign on a refund, so -5 and 5 both show as "-$5.00" on a sale.
                pageMap.RenderMap[row].Add(CurrentOrder.Refund ? (Math.Abs(orderDiscount.Amount)).ToString("C") : "-" + (Math.Abs(orderDiscount.Amount)).ToString("C"));
                row = row + 1;

                // An extra row shows the name entered for this discount, when one was given.
                if (!string.IsNullOrEmpty(orderDiscount.Name))
                {
                    pageMap.RenderMap[row] = new RenderItem(orderDiscount);
                    pageMap.RenderMap[row].Add("   Name: " + orderDiscount.Name);
                    pageMap.RenderMap[row].Add(string.Empty);
                    row = row + 1;
                }

                // For percent-entry discounts, Percent is stored as a fraction and shown as a
                // whole percent. For example, 0.15 becomes "15%".
                if (discount.MustEnterPercent)
                {
                    pageMap.RenderMap[row] = new RenderItem(orderDiscount);
                    pageMap.RenderMap[row].Add("   Percent: " + (orderDiscount.Percent * 100.0M).ToString("F0") + "%");
                    pageMap.RenderMap[row].Add(string.Empty);
                    row = row + 1;
                }
            }
        }

        /// <summary>
        /// Renders a donation row naming the charity. A zero donation that the system applied is
        /// skipped, as is one whose charity is not found.
        /// </summary>
        private void CreateOrderDonationRenderMap(PageMapping pageMap)
        {
            int row = 0;

            var orderDonation = pageMap.Item as OrderDonation;

            if (orderDonation.IsSystemApplied && orderDonation.Amount == 0)
            {
                return;
            }

            var donation = ClientInterface.Charities.GetById(orderDonation.CharityId);

            if (donation != null)
            {
                pageMap.RenderMap[row] = new RenderItem(orderDonation);
                pageMap.RenderMap[row].Add("Donation to " + donation.Name);
                // The sign rule is the reverse of discounts. The amount shows without a sign on a
                // normal order and with a minus sign on a refund.
                pageMap.RenderMap[row].Add(CurrentOrder.Refund ? "-" + (Math.Abs(orderDonation.Amount)).ToString("C") : (Math.Abs(orderDonation.Amount)).ToString("C"));

                row = row + 1;
            }
        }

        /// <summary>
        /// Renders a gift card being sold as two rows. The first has a fixed quantity of "1", the
        /// description and the price. The second, indented, shows the masked card number.
        /// </summary>
        private void CreateOrderGiftCardRenderMap(PageMapping pageMap)
        {
            int row = 0;
            var orderGiftCard = pageMap.Item as OrderGiftCard;

            pageMap.RenderMap[row] = new RenderItem(orderGiftCard);
            pageMap.RenderMap[row].Add("1");
            pageMap.RenderMap[row].Add(orderGiftCard.Description);
            pageMap.RenderMap[row].Add(orderGiftCard.Price.ToString("C"));
            row = row + 1;
            pageMap.RenderMap[row] = new RenderItem(orderGiftCard);
            pageMap.RenderMap[row].Add(string.Empty);
            pageMap.RenderMap[row].Add("   " + Syrator.Credit.CardHelper.MaskNumber(orderGiftCard.Card.Number));
            pageMap.RenderMap[row].Add(string.Empty);
            row = row + 1;
        }

        /// <summary>
        /// Gift certificates show only the shared payment rows.
        /// </summary>
        private void CreateOrderGiftCertificateRenderMap(PageMapping pageMap)
        {
            int row = 0;
         
            this.CreatePaymentRenderMap(pageMap, ref row);            
        }

        /// <summary>
        /// Starts a fresh page at row 0 and hands the order item to the overload that takes a ref
        /// row counter, with both flags set to false.
        /// </summary>
        private void CreateOrderItemRenderMap(PageMapping pageMap)
        {
            int row = 0;
            this.CreateOrderItemRenderMap(ref row, pageMap, pageMap.Item as OrderItem, false, false);
        }
    }
}
