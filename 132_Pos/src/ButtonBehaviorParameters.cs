/*
 * Serves as the base type for the per-behavior parameter classes, each of which serializes itself
 * to an XML string through ToXml and is rebuilt through its own static FromXml. Create is the
 * single dispatch point: it switches on the ButtonBehavior value and hands the stored XML string,
 * unchanged, to the matching factory. Several behaviors share a parameter class, so the behavior
 * value, not the parameter type, has to be kept alongside the XML to rebuild the right object.
 */
using Pos.Settings.Layout.Buttons.Parameters;
using System;
using System.Linq;

namespace Pos
{
    /// <summary>
    /// ToXml is the only member subclasses are forced to supply, because static FromXml factories
    /// cannot be declared abstract; each subclass provides one by convention for Create to call.
    /// SerializableAttribute is not inherited, so each subclass that is to be serialized needs the
    /// attribute itself, as the ones here carry.
    /// </summary>
    [Serializable]
    public abstract class ButtonBehaviorParameters
    {
        /// <summary>
        /// Serializes the parameters to an XML string.
        /// </summary>
        /// <returns>Parameters in XML.</returns>
        public abstract string ToXml();

        /// <summary>
        /// Factory to generate parameters class from behavior enum and parameter XML string.
        /// </summary>
        /// <param name="behavior">The button behavior.</param>
        /// <param name="xml">The parameters XML string.</param>
        /// <returns>Button behavior parameters.</returns>
        public static ButtonBehaviorParameters Create(ButtonBehavior behavior, string xml)
        {
            // Each case returns the parsed object directly, so there is no fall-through; a
            // behavior with no case here reaches default even if a parameter class for it exists.
            switch (behavior)
            {
                // The xml argument is passed on untouched; for AddPanelsToScreen, ChangeMenu,
                // Checkout, Charity and the other factories that test string.IsNullOrEmpty first,
                // a null or empty string gives a default-configured instance rather than an
                // exception.
                case ButtonBehavior.Hold:
                    return HoldParameters.FromXml(xml);
                case ButtonBehavior.AddPanelsToScreen:
                    return AddPanelsToScreenParameters.FromXml(xml);
                case ButtonBehavior.ChangeMenu:
                    return ChangeMenuParameters.FromXml(xml);
                case ButtonBehavior.Checkout:
                    return CheckoutParameters.FromXml(xml);
                case ButtonBehavior.EmployeeDiscount:
                    return EmployeeDiscountParameters.FromXml(xml);
                case ButtonBehavior.Note:
                    return NoteParameters.FromXml(xml);
                case ButtonBehavior.NewOrder:
                    return NewOrderParameters.FromXml(xml);
                case ButtonBehavior.NewTab:
                    return NewTabParameters.FromXml(xml);
                case ButtonBehavior.NameParty:
                    return NamePartyParameters.FromXml(xml);
                case ButtonBehavior.OpenPanels:
                    return OpenPanelsParameters.FromXml(xml);
                case ButtonBehavior.PrintOrder:
                    return PrintOrderParameters.FromXml(xml);
                // OpenPanelsWithSavedReturn reuses OpenPanelsParameters, so its XML has the same
                // shape as OpenPanels and the two cannot be told apart by parameter type.
                case ButtonBehavior.OpenPanelsWithSavedReturn:
                    return OpenPanelsParameters.FromXml(xml);
                case ButtonBehavior.OrderItem:
                    return OrderItemParameters.FromXml(xml);
                case ButtonBehavior.RecallOrder:
                    return RecallOrderParameters.FromXml(xml);
                case ButtonBehavior.OrderModifier:
                    return OrderModifierParameters.FromXml(xml);
                case ButtonBehavior.Promotion:
                    return PromotionParameters.FromXml(xml);
                // Repeat maps to RepeatItemsParameters; the enum name and class name differ here,
                // as they do for PaymentDevice and ExecuteScript below.
                case ButtonBehavior.Repeat:
                    return RepeatItemsParameters.FromXml(xml);
                case ButtonBehavior.ReprintAllCreditDrafts:
                    return ReprintAllCreditDraftsParameters.FromXml(xml);
                case ButtonBehavior.ReprioritizeKitchenOrder:
                    return ReprioritizeKitchenOrderParameters.FromXml(xml);
                case ButtonBehavior.SendOrder:
                    return SendOrderParameters.FromXml(xml);
                case ButtonBehavior.SetFutureOrderParameters:
                    return SetFutureOrderParametersParameters.FromXml(xml);
                case ButtonBehavior.ShowScreen:
                    return ShowScreenParameters.FromXml(xml);
                case ButtonBehavior.Surcharge:
                    return SurchargeParameters.FromXml(xml);
                case ButtonBehavior.Tender:
                    return TenderParameters.FromXml(xml);
                case ButtonBehavior.UsePaidOrderSequencing:
                    return UsePaidOrderSequencingParameters.FromXml(xml);
                case ButtonBehavior.ChangeLane:
                    return ChangeLaneParameters.FromXml(xml);
                case ButtonBehavior.CloseOrder:
                    return CloseOrderParameters.FromXml(xml);
                case ButtonBehavior.Combo:
                    return ComboParameters.FromXml(xml);
                case ButtonBehavior.Destination:
                    return DestinationParameters.FromXml(xml);
                case ButtonBehavior.DynamicComponentItem:
                    return DynamicComponentItemParameters.FromXml(xml);
                case ButtonBehavior.DynamicIncludedModifier:
                    return DynamicIncludedModifierParameters.FromXml(xml);
                case ButtonBehavior.ModifierCode:
                    return ModifierCodeParameters.FromXml(xml);
                // PaymentDevice is parsed by PaymentMethodParameters.
                case ButtonBehavior.PaymentDevice:
                    return PaymentMethodParameters.FromXml(xml);
                case ButtonBehavior.SmartItem:
                    return SmartItemParameters.FromXml(xml);
                case ButtonBehavior.SmartSelect:
                    return SmartSelectParameters.FromXml(xml);
                case ButtonBehavior.Charity:
                    return CharityParameters.FromXml(xml);
                // ExecuteScript is parsed by the general StringListParameters class.
                case ButtonBehavior.ExecuteScript:
                    return StringListParameters.FromXml(xml);
                case ButtonBehavior.ExecuteMacro:
                    return ExecuteMacroParameters.FromXml(xml);
                case ButtonBehavior.OrderWeightedItems:
                    return OrderWeightedItemsParameters.FromXml(xml);
                case ButtonBehavior.Discount:
                    return DiscountParameters.FromXml(xml);
                case ButtonBehavior.RerouteKitchenDisplay:
                    return RerouteKitchenDisplayParameters.FromXml(xml);
                case ButtonBehavior.RerouteKitchenQueue:
                    return RerouteKitchenQueueParameters.FromXml(xml);
                case ButtonBehavior.UpdateTableStatus:
                    return UpdateTableStatusParameters.FromXml(xml);
                case ButtonBehavior.CheckGiftCardBalance:
                    return CheckGiftCardBalanceParameters.FromXml(xml);
                case ButtonBehavior.ChangeKitchenLoadBalancing:
                    return ChangeKitchenLoadBalancingParameters.FromXml(xml);
                case ButtonBehavior.ChangeItemSize:
                    // Fully qualifying the class pins it to the
                    // Pos.Settings.Layout.Buttons.Parameters namespace; an unqualified name would
                    // resolve to a type of the same name in Pos first, because an enclosing
                    // namespace takes precedence over a using directive.
                    return Pos.Settings.Layout.Buttons.Parameters.ChangeItemSizeParameters.FromXml(xml);
                case ButtonBehavior.SendParty:
                    return SendPartyParameters.FromXml(xml);
                case ButtonBehavior.SendWithDestination:
                    return SendWithDestinationParameters.FromXml(xml);
                case ButtonBehavior.SystemInformation:
                    return SystemInformationParameters.FromXml(xml);
                case ButtonBehavior.OpenCashDrawer:
                    return OpenCashDrawerParameters.FromXml(xml);
                case ButtonBehavior.Quantity:
                    return QuantityParameters.FromXml(xml);
                case ButtonBehavior.SetLogin:
                    return Pos.Settings.Layout.Buttons.Parameters.SetLoginParameters.FromXml(xml);
                case ButtonBehavior.OverrideOrderConfirmationDisplay:
                    return Pos.Settings.Layout.Buttons.Parameters.OverrideOrderConfirmationDisplayParameters.FromXml(xml);
                case ButtonBehavior.ClaimOrderConfirmationDisplay:
                    return Pos.Settings.Layout.Buttons.Parameters.ClaimOrderConfirmationDisplayParameters.FromXml(xml);
                case ButtonBehavior.ExecutePaymentDeviceAction:
                    return Pos.Settings.Layout.Buttons.Parameters.ExecutePaymentDeviceActionParameters.FromXml(xml);
                case ButtonBehavior.SetPartyContactData:
                    return Pos.Settings.Layout.Buttons.Parameters.SetPartyContactDataParameters.FromXml(xml);
                // Any behavior without a case yields null rather than an exception, so callers
                // must check the result before calling ToXml on it.
                default:
                    return null;
            }
        }
    }
}
