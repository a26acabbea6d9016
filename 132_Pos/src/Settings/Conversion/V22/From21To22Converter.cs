/*
 * Upgrades settings from version 21 to version 22. Execute parses the raw xml and then runs ten
 * fixes in a fixed order. Only the item kitchen color step reads that XML; the other steps work on
 * the loaded settings objects alone. Each fix sets the shared _changed flag when it alters
 * something, and Execute returns that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;
using Pos.Globalization;
using Pos.Settings.Layout.Buttons;
using Pos.Security;
using Syrator.Settings.Common;

namespace Pos.Settings.Conversion.V22
{
    using ButtonBehavior = Pos.ButtonBehavior;
    using FreeItemType = Pos.FreeItemType;
    using Item = Pos.Item;
    using OrderReductionType = Pos.OrderReductionType;
    using PanelControlType = Pos.PanelControlType;
    using PaymentDeviceModel = Pos.PaymentDeviceModel;
    using PromotionType = Pos.PromotionType;
    using SingleUsePromotionProcessor = Pos.SingleUsePromotionProcessor;
    using TaxType = Pos.TaxType;

	internal class From21To22Converter : ISettingsConverter
	{
		private bool _changed;

		#region Implementation of ISettingsConverter

		public bool Execute(ILocationSettings settings, string xml)
		{
			var xmlReader = new XmlReader();
			xmlReader.Load(xml);


			FixCashDrawerPrinterId(settings);
			FixScheduledEvents(settings);
			FixTaxAmounts(settings);
			UpdateItemKitchenColor(settings, xmlReader);
			UpdateLabelPrinters(settings);
			UpdateOrderReductionPromotions(settings);
			UpdatePaymentDevicePromptForTip(settings);
			UpdatePromotionCodeButtonBehavior(settings);
			UpdatePromotionCanSpanMultipleSeats(settings);
			UpdateTimeZoneIdForLocation(settings);

			return _changed;
		}

		#endregion

		private void FixCashDrawerPrinterId(ILocationSettings settings)
		{
			// Only drawers of type PrinterInterface may keep a printer id. All other drawers have
			// it reset to 0.
			var invalidDrawers = settings.CashDrawers.Where(i => i.Value.Type != DrawerType.PrinterInterface && i.Value.PrinterId > 0).ToList();
			if (invalidDrawers.Count > 0) {
				invalidDrawers.ForEach(i => i.Value.PrinterId = 0);
				_changed = true;
			}
		}

		private void FixScheduledEvents(ILocationSettings settings)
		{
		    // Events are matched by their type name. ToList takes a snapshot first, so removing
		    // entries does not change the collection being enumerated.
		    var invalidEvents = settings.ScheduledEvents.Where(evt => evt.Value.Type.ToString() == "ActivatePriceChange" || evt.Value.Type.ToString() == "DeactivatePriceChange").ToList();
		    if (invalidEvents.Count > 0) {
		        invalidEvents.ForEach(evt => settings.ScheduledEvents.Remove(evt.Key));
		        _changed = true;
		    }
		}

		private void FixTaxAmounts(ILocationSettings settings)
		{
			// Only exclusive taxes are touched, and only those whose amount or minimum has more
			// than two decimal places. In each such tax, a value with more than two places is cut
			// to two with Truncate, and the other value is kept as it is.
			var taxes = settings.Taxes.Where(i => !i.Value.Inclusive && (i.Value.Amount.GetPlaceCount() > 2 || i.Value.MinimumAmount.GetPlaceCount() > 2)).ToList();
			if (!taxes.Any()) {
				return;
			}

			foreach (var tax in taxes) {
				tax.Value.Amount = tax.Value.Amount.GetPlaceCount() > 2 ? tax.Value.Amount.Truncate(2) : tax.Value.Amount;
				tax.Value.MinimumAmount = tax.Value.MinimumAmount.GetPlaceCount() > 2 ? tax.Value.MinimumAmount.Truncate(2) : tax.Value.MinimumAmount;
				_changed = true;
			}
		}

		private void UpdateItemKitchenColor(ILocationSettings settings, XmlReader xmlReader)
		{
			var itemsReader = xmlReader.GetObjectReader("Items");
			if (itemsReader == null || !settings.Items.Any()) {
				return;
			}

			// Items whose old XML already holds a KitchenColor with an R value are skipped, as are
			// XML items with no match in settings. Every other item is given red (255, 0, 0).
			itemsReader.ReadChildren(i => {
				var itemId = itemsReader.ReadInt32("Id");
				var colorReader = itemsReader.GetObjectReader("KitchenColor");
				if (colorReader != null && colorReader.ReadByteNull("R") != null) {
					return;
				}

				Item item;
				if (!settings.Items.TryGetValue(itemId, out item)) {
					return;
				}

				item.KitchenColor = new ColorInfo(255, 0, 0);
				_changed =  true;
			});
		}

		private void UpdateLabelPrinters(ILocationSettings settings)
		{
			// Printers that are not deleted and not kitchen printers but have an item or summary
			// label id become kitchen printers that print all items. A null label id counts as 0.
			var printers = settings.Printers.Values.Where(i => !i.IsDeleted && !i.IsKitchen && (i.ItemLabelId.GetValueOrDefault() > 0 || i.SummaryLabelId.GetValueOrDefault() > 0)).ToList();
			if (!printers.Any()) {
				return;
			}

			printers.ForEach(i => { i.IsKitchen = true; i.PrintAllItems = true; });
			_changed = true;
		}

		private void UpdateOrderReductionPromotions(ILocationSettings settings)
		{
			var promotions = settings.Promotions.Values.Where(i => !i.IsDeleted).OfType<OrderReductionPromotion>();
			if (!promotions.Any()) {
				return;
			}

		    // Amount reductions keep any existing item count and type, falling back to 1 and
		    // LowestPrice when none is set. Every other reduction type clears those fields.
		    foreach (var promotion in promotions) {
		        if (promotion.ReductionType == OrderReductionType.Amount) {
		            promotion.DiscountedItemCount = promotion.DiscountedItemCount ?? 1;
		            promotion.DiscountedItemType = promotion.DiscountedItemType ?? FreeItemType.LowestPrice;
		            promotion.LimitDiscountedItems = true;
		        } else {
		            promotion.DiscountedItemCount = null;
		            promotion.DiscountedItemType = null;
		            promotion.LimitDiscountedItems = false;
                }
		    }

		    // This is set whenever at least one order reduction promotion that is not deleted
		    // exists, even if its values were already right.
		    _changed = true;
		}

		private void UpdatePaymentDevicePromptForTip(ILocationSettings settings)
		{
			foreach (var device in settings.PaymentDevices.Values) {
				if (device.Model == PaymentDeviceModel.DatacapCanadianEmv || device.Model == PaymentDeviceModel.DatacapUSEmv || device.Model == PaymentDeviceModel.PaxPosLink) {
					if (device.PromptForTip == null) {
						//default is true but only if it isn't already set
						device.PromptForTip = true;
						_changed = true;
					}
				}
				else if (device.Model == PaymentDeviceModel.DatacapPdcx || device.Model == PaymentDeviceModel.TenderRetail || device.Model == PaymentDeviceModel.VeriFonePoint) {
					if (device.PromptForTip != null) {
						device.PromptForTip = null;
						_changed = true;
					}
				}
			}
		}

		private void UpdatePromotionCanSpanMultipleSeats(ILocationSettings settings)
		{
			// Coupons are excluded. Of the other types, only automatically applied Bogo, Combo,
			// GiftCard and OrderReduction promotions can span multiple seats; any other type falls
			// through the switch unchanged.
			var promotions = settings.Promotions.Values.Where(p => !p.IsDeleted && p.Type != PromotionType.Coupon);
			foreach (var uPromotion in promotions) {
				switch (uPromotion.Type) {
					case PromotionType.Bogo:
						var bogoPromotion = (BogoPromotion)uPromotion;
						if (bogoPromotion.AutomaticallyApply) {
							bogoPromotion.CanSpanMultipleSeats = true;
							_changed = true;
						}
						break;
					case PromotionType.Combo:
						var comboPromotion = (ComboPromotion)uPromotion;
						if (comboPromotion.AutomaticallyApply) {
							comboPromotion.CanSpanMultipleSeats = true;
							_changed = true;
						}
						break;
					case PromotionType.GiftCard:
						var giftCardPromotion = (GiftCardPromotion)uPromotion;
						if (giftCardPromotion.AutomaticallyApply) {
							giftCardPromotion.CanSpanMultipleSeats = true;
							_changed = true;
						}
						break;
					case PromotionType.OrderReduction:
						var orderReductionPromotion = (OrderReductionPromotion)uPromotion;
						if (orderReductionPromotion.AutomaticallyApply) {
							orderReductionPromotion.CanSpanMultipleSeats = true;
							_changed = true;
						}
						break;
				}
			}
		}

		private void UpdatePromotionCodeButtonBehavior(ILocationSettings settings)
		{
			// The && makes the cast to PanelButton run only after ControlType is confirmed to be
			// Button. OfType then gives the sequence the PanelButton type.
			var promotionButtons = settings.Panels.Values.SelectMany(panel => panel.Controls.Values.Where(control => control.ControlType == PanelControlType.Button && ((PanelButton) control).Behavior == ButtonBehavior.PromotionCode).OfType<PanelButton>());
			foreach (var button in promotionButtons) {
				// Existing parameters are kept. Only empty ones get the default Syrator processor.
				if (!string.IsNullOrEmpty(button.BehaviorParameters)) {
					continue;
				}

				button.BehaviorParameters = new PromotionCodeParameters {
					Processor = SingleUsePromotionProcessor.Syrator
				}.ToXml();

				_changed = true;
			}
		}

		private void UpdateTimeZoneIdForLocation(ILocationSettings settings)
		{
			var locationOptions = settings.Options.Location;
			if (locationOptions == null) {
				return;
			}

			var oldTimeZoneId = locationOptions.TimeZoneId;
			// Legacy time zone ids are mapped to new ones. Because Equals is called on the old id,
			// TimeZoneId must not be null here.
			var newTimeZoneId = TimeZoneHelper.ConvertLegacyIdToNewId(oldTimeZoneId);
			if (oldTimeZoneId.Equals(newTimeZoneId)) {
				return; // nothing changed
			}

			locationOptions.TimeZoneId = newTimeZoneId;
			_changed = true;
		}
	}
}
