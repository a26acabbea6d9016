/*
 * Styles the order list from its source control's colors, measures how many list rows each kind of
 * order entry needs, and clears selections. BindVisualAttributes copies size and canvas position
 * from SourceControl and then calls ApplyOrderListStyle, which chooses a branch by OrderListStyle
 * and paints the headers, footer, grids and scroll buttons. CalculateItemHeight sends each entry
 * by runtime type to a per-type height method; order items recurse through nested modifiers,
 * composite components and the partners of one BOGO promotion. CalculateFirstDeferredModifierPage
 * and ClearSelections both read the shared _pages map, and ClearSelections also works on the
 * _selections trackers while holding _lockObject.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using Pos.State;
using Pos.State.Ordering;
using Syrator.Windows;
using Pos;
using Pos.Settings;
using Pos.Windows.Models;
using Syrator.Integration.Notifications;
using PanelControl = Pos.PanelControl;
using PanelOrder = Pos.PanelOrder;
using PrepaidItemHelper = Pos.PrepaidItems.PrepaidItemHelper;
using PanelOrderVerticalAlignmentType = Pos.VerticalAlignmentType;
using LoyaltyProvider = Pos.LoyaltyProvider;
using Syrator.Integration.Settings;
using Microsoft.Extensions.DependencyInjection;
using Syrator.Services;

namespace Pos.Windows
{
    public partial class UIOrderList : BaseUserControl, IUIControl
    {
        /// <summary>
        /// Builds two frozen brushes from a single base color and applies them by style. If
        /// OrderListStyle matches none of the four tested values, no element is changed.
        /// </summary>
        private void ApplyOrderListStyle()
        {
            // In training mode the training color replaces the background color for every painted
            // element, so the list looks different while training.
            var backgroundColor = IsTrainingMode
                ? SourceControl.TrainingColor.ToColor()
                : SourceControl.BackgroundColor.ToColor();


            // The background brush keeps the source alpha. For example, A = 128 gives a
            // half-transparent fill, while the border brush built below with FromRgb is fully
            // opaque.
            var backgroundBrush = new SolidColorBrush(
                System.Windows.Media.Color.FromArgb(backgroundColor.A,
                    backgroundColor.R,
                    backgroundColor.G,
                    backgroundColor.B));

            // A frozen brush is immutable and can be shared by all the elements below. Trying to
            // modify it afterwards throws.
            backgroundBrush.Freeze();

            var borderBrush = new SolidColorBrush(
                System.Windows.Media.Color.FromRgb(backgroundColor.R,
                backgroundColor.G,
                backgroundColor.B));

            borderBrush.Freeze();
            // Both exterior styles shade the same eight panels. They differ only in how the two
            // grids are treated.
            if (OrderListStyle == OrderListStyleType.Exterior || OrderListStyle == OrderListStyleType.ExteriorWithBorder)
            {
                ApplyShadedStyle(borderBrush, backgroundBrush, this._statusHeader);
                ApplyShadedStyle(borderBrush, backgroundBrush, this._header);
                ApplyShadedStyle(borderBrush, backgroundBrush, this._footer);
                ApplyShadedStyle(borderBrush, backgroundBrush, this._orderPanel);
                ApplyShadedStyle(borderBrush, backgroundBrush, this._scrollDown);
                ApplyShadedStyle(borderBrush, backgroundBrush, this._scrollUp);
                ApplyShadedStyle(borderBrush, backgroundBrush, this._orderPanelScrollNext);
                ApplyShadedStyle(borderBrush, backgroundBrush, this._orderPanelScrollPrev);

                if (OrderListStyle == OrderListStyleType.ExteriorWithBorder)
                {
                    ApplyShadedStyle(borderBrush, backgroundBrush, this._listGrid);
                    ApplyShadedStyle(borderBrush, backgroundBrush, this._orderPanelGrid);
                }
                else
                {
                    // Plain Exterior gives the grids a flat fill with no shaded border, so only
                    // the framed panels stand out.
                    this._listGrid.Background = backgroundBrush;
                    this._orderPanelGrid.Background = backgroundBrush;
                }
            }
            else if (OrderListStyle == OrderListStyleType.Gradient)
            {
                ApplyGradientStyle(borderBrush, backgroundBrush, this._statusHeader);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._header);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._footer);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._orderPanel);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._scrollDown);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._scrollUp);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._listGrid);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._orderPanelGrid);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._orderPanelScrollNext);
                ApplyGradientStyle(borderBrush, backgroundBrush, this._orderPanelScrollPrev);
            }
            else if (OrderListStyle == OrderListStyleType.Simple)
            {
                // The status header and the scroll buttons are filled with the opaque border
                // color, so they read as solid bars. The other panels get the background fill.
                this._statusHeader.Background = borderBrush;
                this._statusHeader.BorderBrush = borderBrush;
                this._listGrid.Background = backgroundBrush;
                this._header.BorderBrush = borderBrush;
                this._header.Background = backgroundBrush;
                this._footer.BorderBrush = borderBrush;
                this._footer.Background = backgroundBrush;
                this._orderPanel.BorderBrush = borderBrush;
                this._orderPanel.Background = backgroundBrush;
                this._listGridBorder.BorderBrush = borderBrush;
                // Side thickness is 2 on every piece, so the stacked pieces line up into one
                // frame. Edges where two pieces meet are 0 or 1 wide, so no doubled line forms
                // between them.
                this._listGridBorder.BorderThickness = new Thickness(2, 0, 2, 0);
                this._statusHeader.BorderThickness = new Thickness(2, 2, 2, 0);
                this._header.BorderThickness = new Thickness(2, 2, 2, 1);
                this._footer.BorderThickness = new Thickness(2, 1, 2, 2);
                this._orderPanel.BorderThickness = new Thickness(2, 0, 2, 2);

                this._scrollDown.BorderThickness = new Thickness(2, 1, 2, 0);
                this._scrollDown.Background = borderBrush;
                this._scrollDown.BorderBrush = borderBrush;
                this._scrollUp.BorderThickness = new Thickness(2, 0, 2, 1);
                this._scrollUp.Background = borderBrush;
                this._scrollUp.BorderBrush = borderBrush;

                this._orderPanelScrollNext.Background = borderBrush;
                this._orderPanelScrollNext.BorderBrush = borderBrush;
                this._orderPanelScrollPrev.Background = borderBrush;
                this._orderPanelScrollPrev.BorderBrush = borderBrush;
            }
        }

        /// <summary>
        /// Both shades come from backgroundBrush's color, not from the border brush passed in.
        /// Lightness is multiplied by 1.25 for the border and by 0.75 for the fill. For example, L
        /// = 80 gives a border at 100 and a fill at 60. The short cast truncates, so L = 7 becomes
        /// 8 (from 8.75).
        /// </summary>
        private void ApplyShadedStyle(SolidColorBrush borderBrush, SolidColorBrush backgroundBrush, UIElement element)
        {
            var shadedBorderBrushHsl = backgroundBrush.Color.RGBtoHSL();
            shadedBorderBrushHsl.L = (short)(shadedBorderBrushHsl.L * 1.25);
            var shadedBorderBrushRgb = Utility.HSLtoRGB(shadedBorderBrushHsl);
            var shadedBorderBrush = new SolidColorBrush(shadedBorderBrushRgb);

            shadedBorderBrush.Freeze();

            // The values are set through the dependency property identifiers with SetValue. This
            // lets one method serve elements of different types that are passed as UIElement.
            element.SetValue(BorderBrushProperty, shadedBorderBrush);

            var shadedBackgroundBrushHsl = backgroundBrush.Color.RGBtoHSL();
            shadedBackgroundBrushHsl.L = (short)(shadedBackgroundBrushHsl.L * 0.75);
            var shadedBackgroundBrushRgb = Utility.HSLtoRGB(shadedBackgroundBrushHsl);

            // The center and origin sit just below the bottom middle (y ≈ 1.054), so the gradient
            // rises from the bottom edge. Stops are interpolated by offset, not by their listed
            // order. The result is the base color at 0, a darker band from 0.4 to 0.65, and the
            // base color again at 1.
            var shadedBackgroundBrush = new RadialGradientBrush
            {
                RadiusX = 1.05605,
                RadiusY = 1,
                Center = new System.Windows.Point(0.495396, 1.05418),
                GradientOrigin = new System.Windows.Point(0.495396, 1.05418),
                GradientStops = new GradientStopCollection()
                {
                    new GradientStop(shadedBackgroundBrushRgb, 0.4),
                    new GradientStop(shadedBackgroundBrushRgb, 0.65),
                    new GradientStop(backgroundBrush.Color, 0),
                    new GradientStop(backgroundBrush.Color, 1)
                }
            };

            shadedBackgroundBrush.Freeze();

            element.SetValue(BackgroundProperty, shadedBackgroundBrush);
        }

        /// <summary>
        /// Call this to reset the control positions and colors
        /// </summary>
        public void BindVisualAttributes()
        {
            // Without a source control there is nothing to copy, so size, position and colors stay
            // as they are.
            if (SourceControl == null)
                return;

            Width = SourceControl.Width;
            Height = SourceControl.Height;

            // Left and Top are canvas attached properties. They place the control only when its
            // parent is a Canvas.
            SetValue(Canvas.LeftProperty, (double)SourceControl.Left);
            SetValue(Canvas.TopProperty, (double)SourceControl.Top);

            ApplyOrderListStyle();
            // After styling, later size changes of the label grid are routed to
            // OnLabelGridSizeChanged.
            this._labelGrid.SizeChanged += this.OnLabelGridSizeChanged;

            // If the resource is missing or is not a Grid, this step is skipped. Each text block's
            // color shifts every RGB channel by 128 modulo 256 and keeps alpha, so the mark
            // contrasts with the background. For example, R = 200 becomes 72 and R = 50 becomes
            // 178.
            if (Resources["RefundWatermark"] is Grid refundWatermark)
            {
                foreach (var textBlock in refundWatermark.Children.OfType<TextBlock>())
                {
                    var refundMarkColor = System.Windows.Media.Color.FromArgb(
                        SourceControl.BackgroundColor.A,
                        (byte)((SourceControl.BackgroundColor.R + 128) % 256),
                        (byte)((SourceControl.BackgroundColor.G + 128) % 256),
                        (byte)((SourceControl.BackgroundColor.B + 128) % 256));

                    textBlock.Foreground = new SolidColorBrush(refundMarkColor);
                    // The brush is frozen after assignment, through the Foreground getter, so it
                    // is immutable.
                    textBlock.Foreground.Freeze();
                }
            }
            // The training watermark uses the same channel shift, but on TrainingColor, which
            // matches the background used in training mode.
            if (Resources["TrainingWatermark"] is Grid trainingWatermark)
            {
                foreach (var textBlock in trainingWatermark.Children.OfType<TextBlock>())
                {
                    var trainingMarkColor = System.Windows.Media.Color.FromArgb(
                        SourceControl.TrainingColor.A,
                        (byte)((SourceControl.TrainingColor.R + 128) % 256),
                        (byte)((SourceControl.TrainingColor.G + 128) % 256),
                        (byte)((SourceControl.TrainingColor.B + 128) % 256));

                    textBlock.Foreground = new SolidColorBrush(trainingMarkColor);
                    textBlock.Foreground.Freeze();
                }
            }
        }

        /// <summary>
        /// Heights are counted in list rows. A cash payment takes one row, or two when a tip is
        /// present.
        /// </summary>
        private int CalculateCashPaymentHeight(IPayment payment)
        {
            int height = 1; // Line 1: Description + Tender Amount

            if (payment.TipAmount > 0)
            {
                height++;
            }

            return height;
        }

        /// <summary>
        /// A check payment can reach three rows. For example, a tip of 2.00 plus any non-empty
        /// check number gives 1 + 1 + 1 = 3.
        /// </summary>
        private int CalculateCheckPaymentHeight(CheckPayment payment)
        {
            int height = 1; // Line 1: Description + Tender Amount

            if (payment.TipAmount > 0)
            {
                height++;
            }

            if (!string.IsNullOrEmpty(payment.CheckNumber))
            {
                height++;
            }

            return height;
        }

        /// <summary>
        /// Authorized tenders add two rows, and a balance row is counted only inside that branch.
        /// For example, a tip, an authorized tender and a non-null Balance give 1 + 1 + 2 + 1 = 5.
        /// The tender must exist in the location settings, because the GetById result is used
        /// directly.
        /// </summary>
        private int CalculateCreditCardPaymentHeight(CreditCardPayment payment)
        {
            int height = 1; // Line 1: Description + Tender Amount
            if (payment.TipAmount > 0)
            {
                height++;
            }
            var locationSettings = (LocationSettings)PosWindowsClient.ClientInterface;
            if (locationSettings.Tenders.GetById(payment.TenderId).RequiresAuthorization)
            {
                height += 2;
                if (payment.Balance != null)
                {
                    height++;
                }
            }
            return height;
        }

        private int CalculateDebitPaymentHeight(DebitPayment payment)
        {
            // Debit starts at three rows whatever the tender settings are, so a debit payment with
            // a tip takes 4.
            int height = 3; // Line 1: Description + Tender Amount
            // Account including Format
            if (payment.TipAmount > 0)
            {
                height++;
            }
            return height;
        }

        private int CalculateExternalPaymentHeight(ExternalPayment payment)
        {
            // An external payment is sized like cash: one row plus one for a tip.
            int height = 1; // Line 1: Description + Tender Amount

            if (payment.TipAmount > 0)
            {
                height++;
            }

            return height;
        }

        private int CalculateGiftCardPaymentHeight(GiftCardPayment payment)
        {
            // Like credit cards, an authorized gift card tender adds two rows, but no balance row
            // is counted here.
            int height = 1; // Line 1: Description + Tender Amount
            if (payment.TipAmount > 0)
            {
                height++;
            }
            var locationSettings = (LocationSettings)PosWindowsClient.ClientInterface;
            if (locationSettings.Tenders.GetById(payment.TenderId).RequiresAuthorization)
            {
                height += 2;
            }
            return height;
        }

        private int CalculateHouseAccountPaymentHeight(IPayment payment)
        {
            // A house account always needs at least two rows, and a tip makes it three.
            int height = 2; // Line 1 & 2: Description + 2 Line Account + Tender Amount

            if (payment.TipAmount > 0)
            {
                height++;
            }

            return height;
        }

        /// <summary>
        /// The order of the type tests matters. Each specific payment class is tested before the
        /// IPayment branch, which sizes any other payment like cash. An entry matching none of
        /// these types contributes 0 rows.
        /// </summary>
        private int CalculateItemHeight(ObjectBaseInt32 item,
            Dictionary<int, List<OrderItem>> compositeItemMappings,
            Dictionary<int, List<OrderItem>> promotionItemMappings)
        {
            int height = 0;

            if (item is OrderItem)
            {
                height = CalculateOrderItemHeight(item as OrderItem, compositeItemMappings, promotionItemMappings);
            }
            else if (item is OrderGiftCard)
            {
                height = CalculateOrderGiftCardHeight(item as OrderGiftCard);
            }
            else if (item is OrderDiscount)
            {
                height = CalculateOrderDiscountHeight(item as OrderDiscount);
            }
            else if (item is OrderDonation)
            {
                height = CalculateOrderDonationHeight(item as OrderDonation);
            }
            else if (item is OrderPromotion)
            {
                height = CalculateOrderPromotionHeight(item as OrderPromotion);
            }
            else if (item is OrderSurcharge)
            {
                height = CalculateOrderSurchargeHeight(item as OrderSurcharge);
            }
            else if (item is CreditCardPayment)
            {
                height = CalculateCreditCardPaymentHeight(item as CreditCardPayment);
            }
            else if (item is DebitPayment)
            {
                height = CalculateDebitPaymentHeight(item as DebitPayment);
            }
            else if (item is GiftCardPayment)
            {
                height = CalculateGiftCardPaymentHeight(item as GiftCardPayment);
            }
            else if (item is HouseAccountPayment)
            {
                height = CalculateHouseAccountPaymentHeight((IPayment)item);
            }
            else if (item is CheckPayment)
            {
                height = CalculateCheckPaymentHeight(item as CheckPayment);
            }
            else if (item is ExternalPayment)
            {
                height = CalculateExternalPaymentHeight(item as ExternalPayment);
            }
            else if (item is IPayment)
            {
                height = CalculateCashPaymentHeight((IPayment)item);
            }
            else if (item is OrderDeposit)
            {
                height = CalculateOrderDepositHeight(item as OrderDeposit);
            }

            return height;
        }

        /// <summary>
        /// Scans _pages in order for the first page whose maps hold this item's rows, falling back
        /// to combo component rows on that page. The scan stops at the first page that yields rows.
        /// With no rows it returns _currentPage, and with one row it returns that row's page.
        /// </summary>
        private int CalculateFirstDeferredModifierPage(OrderItem orderItem)
        {
            List<PageMapRow> rows = new List<PageMapRow>();

            foreach (var page in _pages)
            {
                foreach (var pageMap in page.Value)
                {
                    if (pageMap.Item.Id == orderItem.Id)
                    {
                        rows = ConvertRelativeRowsToPageMappedRows(pageMap);
                        // This break leaves only the map loop. The combo check and the page-level
                        // break below decide whether scanning continues to the next page.
                        break;
                    }
                }

                if (rows.IsNullOrEmpty())
                    rows = this.GetComboComponentPageMappedRows(orderItem, page.Value);

                if (!rows.IsNullOrEmpty())
                {
                    break;
                }
            }

            if (rows.IsNullOrEmpty())
            {
                return _currentPage;
            }

            if (rows.Count == 1)
            {
                return rows[0].PageIndex;
            }

            // Deferred modifiers occupy the item's last rows, so this indexes the first of them
            // counting from the end. For example, 5 rows and 2 deferred modifiers give index 5 - 1
            // - 1 = 3. With 0 deferred, Math.Max keeps the offset at 0, which picks the last row.
            return rows[rows.Count - 1 - Math.Max(0, orderItem.DeferredModifiers.Count - 1)].PageIndex;
        }

        /// <summary>
        /// Each modifier takes one row, plus its nested modifiers counted recursively, plus one row
        /// per deferred modifier. For example, a modifier with two children, one of which has a
        /// child, and one deferred modifier gives 1 + (1 + 2) + 1 = 5.
        /// </summary>
        private int CalculateModifiersHeight(OrderItemModifiers modifiers)
        {
            int height = 0;

            if (modifiers.Count > 0)
            {
                foreach (OrderItemModifier mod in modifiers)
                {
                    CalculateModifierHeight(mod, ref height);

                    height += mod.DeferredModifiers.Count;
                }
            }

            return height;
        }

        /// <summary>
        /// The running total is passed by reference, and the recursion goes back through
        /// CalculateModifiersHeight. That way deferred modifiers at every nesting level are
        /// counted.
        /// </summary>
        private void CalculateModifierHeight(OrderItemModifier mod, ref int height)
        {
            height = height + 1;

            if (mod.Modifiers.Count > 0)
                height = height + CalculateModifiersHeight(mod.Modifiers);
        }

        /// <summary>
        /// The tip is read from the deposit's own payment. Authorization adds two rows only for
        /// debit, credit and gift card tenders; other authorized tender types add nothing.
        /// </summary>
        private int CalculateOrderDepositHeight(OrderDeposit deposit)
        {
            int height = 1; // Line 1: Description + Tender Amount
            var locationSettings = (LocationSettings)PosWindowsClient.ClientInterface;
            var tender = locationSettings.Tenders.GetById(deposit.TenderId);
            if (deposit.Payment.TipAmount > 0)
            {
                height++;
            }
            if (tender.RequiresAuthorization)
            {
                switch (tender.Type)
                {
                    case TenderType.Debit:
                        height += 2;
                        break;
                    case TenderType.Credit:
                        height += 2;
                        break;
                    case TenderType.GiftCard:
                        height += 2;
                        break;
                }
            }
            return height;
        }

        private int CalculateOrderDiscountHeight(OrderDiscount orderDiscount)
        {
            // A system-applied discount of zero takes no rows, so it is hidden from the list.
            if (DiscountHelper.IsSystemSource(orderDiscount.Source) && orderDiscount.Amount == 0)
            {
                return 0; // Don't show if we don't need to
            }

            int height = 1; // Line 1: Description and Tender

            // A named discount gets a second row, and MustEnterPercent adds another. The discount
            // must exist in the location settings, because the GetById result is used directly.
            if (!orderDiscount.Name.IsNullOrEmpty())
                height++;  // Optiona

            var locationSettings = (LocationSettings)PosWindowsClient.ClientInterface;

            Discount discount = locationSettings.Discounts.GetById(orderDiscount.DiscountId);
            if (discount.MustEnterPercent)
                height++;

            return height;
        }

        private int CalculateOrderDonationHeight(OrderDonation orderDonation)
        {
            // As with discounts, a zero-amount donation that the system applied is hidden.
            if(orderDonation.IsSystemApplied && orderDonation.Amount == 0)
            {
                return 0; // Don't show if we don't need to
            }

            return 1; // Line 1: Description and Tender
        }

        /// <summary>
        /// This is a rare case, so we don't have a function to calculate a control's page height
        /// </summary>
        private int CalculateOrderGiftCardHeight(OrderGiftCard item)
        {
            // The height is fixed, regardless of the gift card's contents.
            return 2;   // After testing, to make it look okay, we need 2 pages
        }

        private int CalculateOrderItemHeight(OrderItem item, Dictionary<int, List<OrderItem>> compositeItemMappings, Dictionary<int, List<OrderItem>> promotionItemMappings)
        {
            // Prepaid items add their detail text lines on top of the regular item height.
            if (PrepaidItemHelper.IsPrepaidItem(item, this._settings))
            {
                return this.CalculatePrepaidItemHeight(item, compositeItemMappings, promotionItemMappings);
            }
            else
            {
                // Only this top-level call passes checkPromos as true. Components and promotion
                // partners are measured without auto-number and promotion rows.
                return this.CalculateOrderItemHeight(item, true, compositeItemMappings, promotionItemMappings);
            }
        }

        /// <summary>
        /// Counts rows for one item, then adds the rows of anything printed under it. Composite
        /// components are counted first. Only an item without components has its first BOGO
        /// promotion expanded, and only when checkPromos is true.
        /// </summary>
        private int CalculateOrderItemHeight(
            OrderItem item,
            bool checkPromos,
            Dictionary<int, List<OrderItem>> compositeItemMappings,
            Dictionary<int, List<OrderItem>> promotionItemMappings)
        {
            var locationSettings = (LocationSettings)PosWindowsClient.ClientInterface;

            int height = 1;   // Line 1: Sales Item, Default Price, Course, SeatNumber, Name

            // Any non-zero Units, including negative values, adds a units row.
            if (item.Units != 0.0m)
                height++;   // optional: Units + Measure Unit Calc Value

            if (!item.Note.IsNullOrEmpty())
                height++;    // Optional

            // The auto-number row appears only for top-level items, and only when the location's
            // auto-numbering option shows it on the order list.
            if (item.AutoNumber > 0 && checkPromos && locationSettings.Options.Ordering.AutoNumbering.ShowOnOrderList)
                height++;    // Optional

            // If the factory cannot be resolved, the name is null and no card-number row is
            // counted.
            var LoyaltyProviderName = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false)?.GetLoyaltyProviderName(this._settings);
            if (!string.IsNullOrEmpty(LoyaltyProviderName))
            {
                // The comparison is case-insensitive through ToUpper. A card-number row is counted
                // only when the provider is neither of the two excluded ones, the item is marked
                // as a loyalty item in settings, and a card number is present.
                if (LoyaltyProviderName.ToUpper() != LoyaltyProvider.Arrivia.ToString().ToUpper())
                {
                    if (LoyaltyProviderName.ToUpper() != LoyaltyProvider.CheddarUp.ToString().ToUpper())
                    {
                        var settingsItem = locationSettings.Items.GetById(item.ItemId);
                        if (settingsItem != null && settingsItem.IsLoyaltyItem && !string.IsNullOrEmpty(item.CardNumber))
                            height++;   // Optional
                    }
                }
            }

            height += CalculateModifiersHeight(item.Modifiers);

            // These are the item's own deferred modifiers, one row each. They are separate from
            // the deferred modifiers counted inside each modifier.
            height += item.DeferredModifiers.Count;

            // When discounts show on items, each discount with item granularity adds one row.
            // Discounts at other granularities are not counted here.
            if (this.SourceControl != null && this.SourceControl.ShowDiscountOnItem == true)
                height += item.Discounts.Where(d => locationSettings.Discounts.GetById(d.DiscountId).Granularity == DiscountGranularity.Item).Count();

            // The components' heights are added with checkPromos false. Because of the else
            // branch, an item with components never gets promotion rows of its own.
            if (compositeItemMappings.TryGetValue(item.Id, out List<OrderItem> components))
            {
                components.ForEach(orderItem => height += CalculateOrderItemHeight(
                                   orderItem, 
                                   false, 
                                   compositeItemMappings, 
                                   promotionItemMappings));
            }
            else if (checkPromos)
            {
                if(item.Promotions?.Count > 0)
                {
                    // Only the first BOGO promotion found is counted, after which the loop breaks.
                    // promotionItemMappings must contain its OrderPromotionId, because the indexer
                    // throws for a missing key.
                    foreach (OrderItemPromotion orderItemPromotion in item.Promotions)
                    {
                        Promotion promotion = PosWindowsClient.ClientInterface.Promotions.GetById(orderItemPromotion.PromotionId);
                        if (promotion != null && promotion.Type == PromotionType.Bogo)
                        {
                            // One header row is added, plus each other item in the promotion,
                            // measured without promotions. For example, a partner item with a note
                            // adds 1 + (1 + 1) = 3 rows in total.
                            height += 1;

                            var items = promotionItemMappings[orderItemPromotion.OrderPromotionId];

                            foreach (OrderItem subOrderItem in
                                items.Where(i => i.Id != item.Id))
                            {
                                height += CalculateOrderItemHeight(subOrderItem,
                                                    false,
                                                    compositeItemMappings,
                                                    promotionItemMappings);
                            }

                            break;
                        }
                    }
                }
            }

            return height;
        }

        private int CalculateOrderPromotionHeight(OrderPromotion orderPromotion)
        {
            // A promotion takes two rows when it has a name and one otherwise.
            if (!string.IsNullOrEmpty(orderPromotion.Name))
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        private int CalculateOrderSurchargeHeight(OrderSurcharge orderSurcharge)
        {
            return 1;   // Line 1: Description and Tender
        }

        /// <summary>
        /// Sets the page map for the specified order item,
        /// as well as all the sub order items associated with the order item
        /// </summary>
        private int CalculatePrepaidItemHeight(
            OrderItem orderItem,
            Dictionary<int, List<OrderItem>> allCompositeOrderItems,
            Dictionary<int, List<OrderItem>> allPromotionItems)
        {
            // The row count is the number of prepaid detail text lines plus the regular item
            // height without promotion rows. For example, 3 detail lines for a plain item give 3 +
            // 1 = 4.
            int height = GetPrepaidItemDetailText(orderItem).Length;

            height += this.CalculateOrderItemHeight(
                            orderItem,
                            false,
                            allCompositeOrderItems,
                            allPromotionItems);

            return height;
        }

        /// <summary>
        /// Convenience method to clear selections on gift cards only
        /// </summary>
        public void ClearSelectedGiftCards()
        {
            ClearSelectedTypes(OrderListItemType.OrderGiftCard);
        }

        /// <summary>
        /// Convenience method to clear selections on order items only
        /// </summary>
        public void ClearSelectedOrderItems()
        {
            ClearSelectedTypes(OrderListItemType.OrderItem);
        }

        /// <summary>
        /// Set of types to clear the selections for
        /// </summary>
        /// <param name="orderItemTypes"></param>
        private void ClearSelectedTypes(params OrderListItemType[] orderItemTypes)
        {
            // An empty array returns early. Each type given must be a key in _selections, because
            // it is read through the indexer.
            if (!orderItemTypes.Any())
                return;

            foreach (var type in orderItemTypes)
            {
                var items = _selections[type];
                ClearSelections(items, type);
            }
        }

        /// <summary>
        /// Implementation for clearing the items based on the type and the collection
        /// </summary>
        /// <param name="items"></param>
        /// <param name="type"></param>
        private void ClearSelections(OrderListSelectionTracker.OrderItemBaseCollection items, OrderListItemType type)
        {
            // An empty collection returns without taking the lock.
            if (!items.Any())
                return;

            // Holding _lockObject keeps _pages and the selection collection from changing while
            // rows are located and cleared.
            lock (_lockObject)
            {
                bool breakToOuter = false;

                // The loop walks a copy, because the collection itself is cleared once every item
                // is handled.
                foreach (var item in items.ToList())
                {
                    foreach (var page in _pages)
                    {
                        // Maps without page rows cannot be deselected, so they are skipped.
                        foreach (var map in page.Value.Where(x => x.PageMap.Any()))
                        {
                            List<PageMapRow> pageRows = null;

                            // Special maps hold several sub-entries. The item's rows are found
                            // through its sub-item mapping, matching both the runtime type and the
                            // Id.
                            if (map.IsSpecial && map.SubItemRowMappings.Keys.Any(subItem => subItem.GetType() == GetTypeFromItemType(type) && subItem.Id == item.Id))
                            {
                                pageRows = this.GetSpecialRowMappings(map, item);
                            }
                            else
                            {
                                // A modifier is matched through its parent entry's map, so the
                                // parent item's rows are updated. For the Modifier type, the
                                // collection must hold OrderItemModifier instances for this cast
                                // to succeed.
                                if ((map.Item.GetType() == GetTypeFromItemType(type) && map.Item.Id == item.Id) ||
                                    (type == OrderListItemType.Modifier && map.Item.Id == ((OrderItemModifier)item).ParentEntryId))
                                    pageRows = this.ConvertRelativeRowsToPageMappedRows(map);
                            }

                            if (pageRows != null)
                            {
                                // The first matching map wins. The flag then ends the page scan,
                                // and it is reset so the next item starts searching again.
                                this.UpdateSelectionState(pageRows, item, true, false, null, false, true);
                                breakToOuter = true;
                                break;
                            }
                        }

                        if (breakToOuter)
                        {
                            breakToOuter = false;
                            break;
                        }
                    }
                }
                // The collection is emptied even for items whose rows were not found on any page.
                items.Clear();
            }

            return;
        }
    }
}
