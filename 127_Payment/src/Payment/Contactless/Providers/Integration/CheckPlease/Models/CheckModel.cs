/*
 * Declares the data shapes for a check sent to the remote order endpoint: CheckModel wraps one
 * Check under Order together with the fields inherited from BaseRequest, and the provider fills
 * LocationId and passes the whole object to ProcessRequest. A Check holds its totals plus lists of
 * discounts, donations, entries, payments, promotions and surcharges. Each entry or surcharge
 * carries its own nested taxes, and entries also carry discounts, donations, promotions and
 * modifiers. The types hold no logic and no initializers, so any list left unset stays null and
 * every number defaults to zero.
 */
using Payment.Contactless.Providers.Models;
using System;
using System.Collections.Generic;

namespace Payment.Contactless.Providers.Integration.CheckPlease.Models
{
    /// <summary>
    /// Order is assigned from the result of IOrderMapping.MapOrder, which the provider checks for
    /// null before building this wrapper.
    /// </summary>
    public class CheckModel : BaseRequest
    {
        public Check Order { get; set; }

    }
    /// <summary>
    /// Money fields are decimal so cent amounts stay exact. Balance, Subtotal, Tax, Total and
    /// Rounding are stored as given, and nothing here checks that they agree with the line lists.
    /// </summary>
    public class Check
    {
        public decimal Balance { get; set; }
        public DateTimeOffset BusinessDate { get; set; }
        public DateTimeOffset CreatedTime { get; set; }
        /// <summary>
        /// Each list starts out null rather than empty, since none has an initializer, so code that
        /// walks these lists has to null-check them first.
        /// </summary>
        public List<CheckDiscount> Discounts { get; set; }
        public List<CheckDonation> Donations { get; set; }
        public List<CheckItem> Entries { get; set; }
        public long Id { get; set; }
        public bool IsClosed { get; set; }
        public bool IsTaxExempt { get; set; }
        public string Name { get; set; }
        public long Number { get; set; }
        public List<CheckPayment> Payments { get; set; }
        public List<CheckPromotion> Promotions { get; set; }
        public decimal Subtotal { get; set; }
        public List<CheckSurcharge> Surcharges { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public Guid CustomerId { get; set; }
        public int DestinationId { get; set; }
        public bool IsSent { get; set; }
        public int LaneId { get; set; }
        public decimal Rounding { get; set; }
        public int SectionId { get; set; }
        /// <summary>
        /// To get Encoded Id
        /// </summary>
        public string IdEncoded { get; set; }
        /// <summary>
        /// Optional - Future Order contains yet to be completed items on a check. This occurs when an item was added
        /// but not completed on an already tendered or closed check.
        /// </summary>
        public Check FutureOrder { get; set; }
        /// <summary>
        /// This is a plain int, so an absent surcharge reads as 0 rather than null.
        /// </summary>
        public int DigitalServiceFeeSurchargeId { get; set; }

    }

    public class CheckDiscount
    {
        public decimal Amount { get; set; }
        public int DiscountId { get; set; }
        public int Id { get; set; }
        public int LoyaltyRewardId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Holds an OrderDiscountId number rather than a reference to a CheckDiscount object. The item
    /// donation and item promotion types follow the same pattern.
    /// </summary>
    public class CheckItemDiscount
    {
        public decimal Amount { get; set; }
        public int Id { get; set; }
        public int OrderDiscountId { get; set; }
    }

    public class CheckDonation
    {
        public decimal Amount { get; set; }
        public int CharityId { get; set; }
        public bool IsSystemApplied { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }
    }

    public class CheckItemDonation
    {
        public int OrderDonationId { get; set; }
        public int CharityId { get; set; }
        public int OrderItemId { get; set; }
        public decimal Amount { get; set; }
        public int Id { get; set; }

    }

    public class CheckItem
    {
        /// <summary>
        /// ComboItems nests CheckItem inside CheckItem, so any walk over entries has to recurse,
        /// and a null list ends that branch.
        /// </summary>
        public List<CheckItem> ComboItems { get; set; }
        public int ComponentId { get; set; }
        public int CompositeOrderItemId { get; set; }
        public int Denominator { get; set; }
        public int DestinationId { get; set; }
        public List<CheckItemDiscount> Discounts { get; set; }
        public List<CheckItemDonation> Donations { get; set; }
        public List<CheckItemModifier> Modifiers { get; set; }
        public string Note { get; set; }
        public int Seat { get; set; }
        public int SplitItemId { get; set; }
        public List<CheckItemTax> Taxes { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public int ItemId { get; set; }
        public decimal Price { get; set; }
        public List<CheckItemPromotion> Promotions { get; set; }

    }

    public class CheckPromotion
    {
        public decimal Amount { get; set; }
        public string Code { get; set; }
        public long Id { get; set; }
        public bool IsSystemApplied { get; set; }
        public string Name { get; set; }
        public int PromotionId { get; set; }
    }

    public class CheckItemPromotion
    {
        public decimal Amount { get; set; }
        public long Id { get; set; }
        public int OrderPromotionId { get; set; }
    }

    public class CheckItemTax
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public int TaxId { get; set; }
    }

    public class CheckPayment
    {
        /// <summary>
        /// Free-form string pairs carried with the payment; null when unset.
        /// </summary>
        public Dictionary<string, string> AdditionalData { get; set; }
        public decimal Amount { get; set; }
        public DateTimeOffset BusinessDate { get; set; }
        public long Id { get; set; }
        /// <summary>
        /// Nullable longs let ReferenceNumber, AccountNumber and AccountType be absent, unlike
        /// Amount and TipAmount, which default to zero.
        /// </summary>
        public long? ReferenceNumber { get; set; }
        public long TenderId { get; set; }
        public DateTimeOffset Time { get; set; }
        public decimal TipAmount { get; set; }
        public long? AccountNumber { get; set; }
        public long? AccountType { get; set; }
        /// <summary>
        /// Card details sit in a separate object that stays null unless it is assigned.
        /// </summary>
        public CheckCreditCardTransaction CreditCardTransactionInformtion { get; set; }

    }

    public class CheckSurcharge
    {
        public int Id { get; set; }
        public int SurchargeId { get; set; }
        public string Name { get; set; }

        public bool IsSystemApplied { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Surcharge taxes sit here, apart from entry taxes, which are held under CheckItem.Taxes.
        /// </summary>
        public List<CheckSurchargeTax> Taxes { get; set; }
    }

    public class CheckSurchargeTax
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public int TaxId { get; set; }
    }

    public class CheckCreditCardTransaction
    {
        public string AuthorizationCode { get; set; }
        public string CardToken { get; set; }
        public string ClientTransactionIdentifier { get; set; }
        /// <summary>
        /// Result is a free string, and nothing here constrains its values.
        /// </summary>
        public string Result { get; set; }
    }

    public class CheckItemModifier
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public int ItemId { get; set; }
        public int ModifierCodeId { get; set; }
        public int ModifierGroupId { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Modifiers nest recursively, and each level has its own Taxes list.
        /// </summary>
        public List<CheckItemModifier> Modifiers { get; set; }
        public List<CheckItemTax> Taxes { get; set; }
    }
}
