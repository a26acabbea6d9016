/*
 * Reduces a TransRequest to the fields that a caller's spec version accepts. Control runs down one
 * if/else-if chain of 36 tests inside a single try block. Each test reads the caller's key and a
 * fixed threshold key from the class's htReqSpecVersion lookup, so both keys must be there before
 * the call. The branch taken writes null into top-level properties, into nested objects such as
 * TransAmountDetails, CardDataInfo, FraudScoreInfo and SettlementInfo, and in most branches into
 * each Level3Product, which it moves into a fresh list. Failures reach only the class's log
 * member.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Web;
using static TransactionManager.MessageBuilder.APITransDetails;
#endregion

namespace TransactionManager.MessageBuilder
{
    public partial class ClValidationEngine
    {

        /// <summary>
        /// Strips from the request, in place, every field that the caller's spec version does not
        /// support, and returns the same instance. The caller's version key is looked up in
        /// htReqSpecVersion, and only the first range whose threshold rank is above the caller's
        /// rank runs. Ranges do not build on each other: each one lists every field it clears. A
        /// caller ranked at or above the "6.151" key passes through untouched.
        /// </summary>
        public TransRequest GetObjectForSpecVersion(string dblSpecVer, TransRequest objTransRequestRuleset)
        {

            // Any exception from the lookup, the parsing or the clearing is caught below and
            // logged at Info with its message only. The request is then returned with whatever was
            // cleared before the throw, so the caller cannot tell a partial strip from a full one.
            try
            {

                // Ranges are compared by the integer ranks stored in htReqSpecVersion, not by the
                // decimal value of the key strings. int.Parse throws unless both stored values
                // print as integers. For example, if the caller's key maps to 5 and "6.08" maps to
                // 7, this range runs and no later condition is evaluated. Each condition looks up
                // and parses the caller's rank again.
                if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.08"].ToString())))
                {
                    // This is the oldest range and clears the widest set. TransAmountDetails is
                    // written through without a null check throughout this method, so a request
                    // that lacks it throws here and ends up in the catch.
                    objTransRequestRuleset.TransAmountDetails.DonationAmount = null;
                    // CardExpiryDate, DonationAmount and the four DCC offer and rate fields are
                    // cleared only in this range. From "6.08" upward they are sent as given.
                    objTransRequestRuleset.CardExpiryDate = null;
                    // If objTransRequestRuleset itself is null, the first write of whichever
                    // branch is chosen throws, the catch logs it, and the null is handed back. A
                    // caller ranked at or above "6.151" enters no branch, so it gets the null back
                    // with no log line at all.
                    objTransRequestRuleset.DCCCurrencyCode = null;
                    objTransRequestRuleset.DCCExchangeRate = null;
                    objTransRequestRuleset.DCCFgnAmount = null;
                    objTransRequestRuleset.DCCOffered = null;
                    objTransRequestRuleset.CardDataInfo = null;
                    // ECOMMInfo is dereferenced without a check here and in the next two ranges,
                    // so a request without ECOMMInfo throws on this line. The catch then returns
                    // it with only the earlier writes of this range in place: DonationAmount,
                    // CardExpiryDate, the four DCC fields and CardDataInfo.
                    objTransRequestRuleset.ECOMMInfo.DomainId = null;
                    objTransRequestRuleset.ECOMMInfo.TemplateId = null;
                    objTransRequestRuleset.ECOMMInfo.URLType = null;
                    objTransRequestRuleset.TransAmountDetails.TenderAmount = null;
                    objTransRequestRuleset.DeviceId = null;
                    // Below "6.10" FraudScoreInfo is dropped whole. Later ranges keep the object
                    // and clear only some of its members.
                    objTransRequestRuleset.FraudScoreInfo = null;
                    objTransRequestRuleset.PrintOnlyMode = null;
                    objTransRequestRuleset.POSEnvironmentIndicator = null;
                    // Level3ProductsData and Level3Products are read without a check, so a request
                    // missing either throws here and no later line of the range runs. The current
                    // list is held in lstLevel3Product before the property is pointed at a new
                    // empty list. The loop then reads from the held list and appends into the new
                    // one, so it never adds to the collection it is enumerating, which List<T>
                    // would reject with an exception.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    // If the held list is null, this foreach throws after the property has already
                    // been replaced, so the request leaves through the catch with an empty
                    // Level3Product list. An empty held list runs the body zero times, and the
                    // property ends as the new, still empty list.
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        // This range and the next three start the item loop with these five amount
                        // members, for 27 members per item. The "6.111" range starts at L3ClassID
                        // and clears 22.
                        itm.L3FreightAmount = null;
                        itm.L3MonogramAmount = null;
                        itm.L3OtherAmount = null;
                        itm.L3GiftWrapAmount = null;
                        itm.L3TarriffAmount = null;
                        // L3ClassID, L3DepartmentID and L3OrderRefNumber stay in the item loop up
                        // to the "6.118" range. The "6.12" range starts its loop at L3ProductSKU
                        // and clears 19 members per item.
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        // L3ProductSKU and L3ProductUPC are cleared by every range through the
                        // "6.139" key. The "6.140" range starts its loop at L3PromoCode, and from
                        // the "6.141" range on neither member is written.
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        // L3PromoCode stays in the loop one range longer than L3ProductSKU, up to
                        // the "6.140" key.
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        // The eleven members from L3ProductDiscountFlag to L3ProductBrandName are
                        // cleared by every range up to the "6.148" key. L3IsGiftItem is cleared by
                        // every range up to the "6.150" key, where it is the only member the loop
                        // still touches.
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        // An item is appended only after all of its clears succeed. If an entry is
                        // null, the first write on it throws, and the property keeps just the
                        // items appended before that entry. For example, with three entries and
                        // the second one null, the request comes back with one item.
                        itm.L3IsGiftItem = null;

                        // Appending each item right after its clears keeps the rebuilt list in the
                        // original order and at the original count. An item listed twice in the
                        // held list is cleared twice and added twice.
                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.ThirdPartyURL = null;
                    objTransRequestRuleset.ThirdPartyID = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CRMToken = null;
                    objTransRequestRuleset.ADSDKSpecVer = null;
                    objTransRequestRuleset.AlternatePaymentData = null;
                    // SettlementInfo is dropped whole up to the "6.117" range. The "6.118" range
                    // clears three of its members, and later ranges clear only
                    // PromotionCodeExpiryDate.
                    objTransRequestRuleset.SettlementInfo = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.DCCTransParentId = null;
                    // From the "6.11" range to the "6.124" range, this guarded write is the only
                    // ECOMMInfo access, so a request without ECOMMInfo passes those ranges. From
                    // the "6.125" range on, ECOMMInfo is not read at all.
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    // ECOMMFingerPrintInfo is replaced whole, not member by member, and every
                    // range up to the "6.141" key does the same.
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    // FleetPromptsData is written by every range up to the "6.147" key, more
                    // ranges than any other top-level property apart from OptIndicator and
                    // TokenId.
                    objTransRequestRuleset.FleetPromptsData = null;
                    // TransAmountDetails has already been written through several times above in
                    // this range. These eight writes are therefore never the first to meet a
                    // missing TransAmountDetails.
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    // OptIndicator and TokenId are cleared by every range, so they are the newest
                    // fields handled here.
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.09"].ToString())))
                {

                    // Compared with the range below "6.08", this range keeps DonationAmount,
                    // CardExpiryDate and the DCC offer and rate fields.
                    objTransRequestRuleset.CardDataInfo = null;
                    // A caller that sits exactly on a threshold falls into the next range up. If
                    // "6.08" maps to 7, "6.09" maps to 8 and the caller maps to 7, the first test
                    // fails because 7 is not below 7, and this test passes because 7 is below 8.
                    objTransRequestRuleset.ECOMMInfo.DomainId = null;
                    objTransRequestRuleset.ECOMMInfo.TemplateId = null;
                    objTransRequestRuleset.ECOMMInfo.URLType = null;
                    // This is the first TransAmountDetails write in this range. A request without
                    // TransAmountDetails throws here, with CardDataInfo and the three ECOMMInfo
                    // members already cleared.
                    objTransRequestRuleset.TransAmountDetails.TenderAmount = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.DeviceId = null;
                    objTransRequestRuleset.FraudScoreInfo = null;
                    objTransRequestRuleset.PrintOnlyMode = null;
                    objTransRequestRuleset.POSEnvironmentIndicator = null;
                    // The item loop in this range clears the same 27 members per item as the
                    // "6.08" range.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                    itm.L3FreightAmount = null;
                    itm.L3MonogramAmount = null;
                    itm.L3OtherAmount = null;
                    itm.L3GiftWrapAmount = null;
                    itm.L3TarriffAmount = null;
                    itm.L3ClassID = null;
                    itm.L3DepartmentID = null;
                    itm.L3OrderRefNumber = null;
                    itm.L3ProductSKU = null;
                    itm.L3ProductUPC = null;
                    itm.L3PromoCode = null;
                    itm.L3ProductTaxFlag = null;
                    itm.L3ProductWeightedFlag = null;
                    itm.L3ProductSNAPFlag = null;
                    itm.L3ProductBottleDepositAmount = null;
                    itm.L3ProductDiscountFlag = null;
                    itm.L3ProductColor = null;
                    itm.L3ProductBackOrderQuantity = null;
                    itm.L3ProductSize = null;
                    itm.L3ReturnReasonCode = null;
                    itm.L3GiftFromName = null;
                    itm.L3GiftFromEmail = null;
                    itm.L3GiftToName = null;
                    itm.L3GiftToEmail = null;
                    itm.L3ProductCategoryCode = null;
                    itm.L3ProductBrandName = null;
                    itm.L3IsGiftItem = null;

                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.ThirdPartyURL = null;
                    objTransRequestRuleset.ThirdPartyID = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CRMToken = null;
                    objTransRequestRuleset.ADSDKSpecVer = null;
                    objTransRequestRuleset.AlternatePaymentData = null;
                    objTransRequestRuleset.SettlementInfo = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;

                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.10"].ToString())))
                {

                    // From here CardDataInfo is no longer dropped whole. Only its two
                    // encryption-failure members are cleared further down.
                    objTransRequestRuleset.ECOMMInfo.DomainId = null;
                    objTransRequestRuleset.ECOMMInfo.TemplateId = null;
                    objTransRequestRuleset.ECOMMInfo.URLType = null;
                    // TransAmountDetails is first dereferenced on this line. A request without it
                    // throws after only the three ECOMMInfo members above have been cleared.
                    objTransRequestRuleset.TransAmountDetails.TenderAmount = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.DeviceId = null;
                    objTransRequestRuleset.FraudScoreInfo = null;
                    objTransRequestRuleset.PrintOnlyMode = null;
                    objTransRequestRuleset.POSEnvironmentIndicator = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3FreightAmount = null;
                        itm.L3MonogramAmount = null;
                        itm.L3OtherAmount = null;
                        itm.L3GiftWrapAmount = null;
                        itm.L3TarriffAmount = null;
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.ThirdPartyURL = null;
                    objTransRequestRuleset.ThirdPartyID = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CRMToken = null;
                    objTransRequestRuleset.ADSDKSpecVer = null;
                    objTransRequestRuleset.AlternatePaymentData = null;
                    objTransRequestRuleset.SettlementInfo = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    // CardDataInfo is dereferenced without a check here and in every range up to
                    // the "6.136" key. A request without CardDataInfo throws on this line, and
                    // POSAccountType and every write after it in the range are skipped.
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.11"].ToString())))
                {
                    // This range keeps the ECOMMInfo domain, template and URL type, TenderAmount,
                    // DeviceId and the FraudScoreInfo object.
                    objTransRequestRuleset.PrintOnlyMode = null;
                    objTransRequestRuleset.POSEnvironmentIndicator = null;
                    // This is the last range whose item loop clears all 27 members, starting from
                    // L3FreightAmount.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3FreightAmount = null;
                        itm.L3MonogramAmount = null;
                        itm.L3OtherAmount = null;
                        itm.L3GiftWrapAmount = null;
                        itm.L3TarriffAmount = null;
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.ThirdPartyURL = null;
                    objTransRequestRuleset.ThirdPartyID = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CRMToken = null;
                    objTransRequestRuleset.ADSDKSpecVer = null;
                    objTransRequestRuleset.AlternatePaymentData = null;
                    objTransRequestRuleset.SettlementInfo = null;
                    // TransAmountDetails is first dereferenced here. This comes after the Level3
                    // rebuild and the ThirdPartyURL through SettlementInfo clears, so a request
                    // lacking TransAmountDetails returns with those already applied.
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    // FraudScoreInfo is kept as an object from this range on. These nine members
                    // are cleared only when it is present, so a request without it skips this
                    // step.
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        // Only these nine members are cleared. FraudScoreInfo keeps any other
                        // member the caller filled in, and the object itself stays on the request.
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;

                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.111"].ToString())))
                {
                    // PrintOnlyMode and POSEnvironmentIndicator are kept from this range on.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        // This is the first range whose item loop leaves L3FreightAmount through
                        // L3TarriffAmount as sent, so 22 members are cleared per item.
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.ThirdPartyURL = null;
                    objTransRequestRuleset.ThirdPartyID = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CRMToken = null;
                    objTransRequestRuleset.ADSDKSpecVer = null;
                    objTransRequestRuleset.AlternatePaymentData = null;
                    objTransRequestRuleset.SettlementInfo = null;
                    // The first TransAmountDetails write in this range comes after the Level3
                    // rebuild and the ThirdPartyURL through SettlementInfo clears. A request
                    // without TransAmountDetails keeps those clears and loses nothing after this
                    // line.
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.113"].ToString())))
                {
                    // The chain has no test for a "6.112" key. Every caller ranked at or above
                    // "6.111" and below "6.113" is therefore handled by this one branch.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        // The item loop here clears the same 22 members per item as the "6.111"
                        // range.
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    // ThirdPartyURL is kept from this range on, while ThirdPartyID is still
                    // cleared.
                    objTransRequestRuleset.ThirdPartyID = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CRMToken = null;
                    objTransRequestRuleset.ADSDKSpecVer = null;
                    objTransRequestRuleset.AlternatePaymentData = null;
                    objTransRequestRuleset.SettlementInfo = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.114"].ToString())))
                {
                    // With "6.113" at rank 14 and "6.114" at rank 15, a caller at 14 fails the
                    // previous test, because 14 is not below 14, and runs this branch.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    // ThirdPartyID is kept from this range on.
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CRMToken = null;
                    objTransRequestRuleset.ADSDKSpecVer = null;
                    objTransRequestRuleset.AlternatePaymentData = null;
                    objTransRequestRuleset.SettlementInfo = null;
                    // TransAmountDetails is first read at this line. The Level3 rebuild and the
                    // POSType through SettlementInfo clears above have already happened if it
                    // turns out to be missing.
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.116"].ToString())))
                {
                    // The chain has no test for a "6.115" key. Callers from the "6.114" rank up to
                    // just below the "6.116" rank all run this branch.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.CRMToken = null;
                    objTransRequestRuleset.ADSDKSpecVer = null;
                    objTransRequestRuleset.AlternatePaymentData = null;
                    objTransRequestRuleset.SettlementInfo = null;
                    // This is the first TransAmountDetails write in the range. A request without
                    // it comes back with only the Level3 rebuild and the POSType through
                    // SettlementInfo clears applied.
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.117"].ToString())))
                {
                    // If "6.116" maps to 17 and "6.117" maps to 18, only a caller ranked exactly
                    // 17 reaches this branch, because ranks are whole numbers.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    // CRMToken, ADSDKSpecVer and AlternatePaymentData are kept from this range on.
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    objTransRequestRuleset.SettlementInfo = null;
                    // Here the first TransAmountDetails write follows only the Level3 rebuild and
                    // the POSType, EPPDetailsInfo and SettlementInfo clears.
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.118"].ToString())))
                {
                    // This item loop clears the 22 members from L3ClassID on, the same set as the
                    // ranges from "6.111" up.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ClassID = null;
                        itm.L3DepartmentID = null;
                        itm.L3OrderRefNumber = null;
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    // SettlementInfo is kept from this range on. Only the three members below are
                    // cleared.
                    objTransRequestRuleset.POSType = null;
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    // TransAmountDetails is first dereferenced here, after the Level3 rebuild and
                    // the POSType and EPPDetailsInfo clears.
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    // The guard lets a request without SettlementInfo pass this step unchanged.
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.DepartmentID = null;
                        objTransRequestRuleset.SettlementInfo.ClassId = null;
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }

                    lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.12"].ToString())))
                {
                    // SettlementInfo DepartmentID and ClassId are kept from this range on.
                    // PromotionCodeExpiryDate is still cleared in every later range up to the
                    // "6.134" key.
                    objTransRequestRuleset.POSType = null;
                    // If "6.118" maps to 19 and "6.12" maps to 20, a caller at 19 skips the
                    // previous branch and runs this one. Because ranks decide, the decimal
                    // spelling of "6.12" plays no part in the order.
                    objTransRequestRuleset.EPPDetailsInfo = null;
                    // Only POSType and EPPDetailsInfo are cleared before this first
                    // TransAmountDetails write. A request missing TransAmountDetails loses nothing
                    // else.
                    objTransRequestRuleset.TransAmountDetails.CashBackAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CashBackFees = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.CashBackFlag = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    // The item loop now starts at L3ProductSKU, so L3ClassID, L3DepartmentID and
                    // L3OrderRefNumber are sent from this range on and 19 members are cleared per
                    // item.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.121"].ToString())))
                {
                    // POSType, EPPDetailsInfo, CashBackAmount and CashBackFees are kept from this
                    // range on. CashBackFlag is still cleared here, and ConvenienceFees further
                    // down.
                    objTransRequestRuleset.CashBackFlag = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.DCCTransParentId = null;
                    // ECOMMInfo itself stays. Only SourcePostBackUrl is dropped, and a request
                    // without ECOMMInfo skips this step.
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    // This is the first TransAmountDetails write in the range, so a request
                    // without it keeps every clear above and loses everything below.
                    // ConvenienceFees sits here, between LoyaltyLookupFlag and SubCardType, from
                    // this range through the "6.128" range.
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.124"].ToString())))
                {
                    // CashBackFlag is kept from this range on.
                    objTransRequestRuleset.DCCTransParentId = null;
                    if (objTransRequestRuleset.ECOMMInfo != null)
                    {
                        objTransRequestRuleset.ECOMMInfo.SourcePostBackUrl = null;
                    }
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    // The null check lets a request without SettlementInfo pass this step
                    // unchanged. A present SettlementInfo loses only PromotionCodeExpiryDate.
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.125"].ToString())))
                {
                    // DCCTransParentId and ECOMMInfo.SourcePostBackUrl are kept from this range
                    // on.
                    objTransRequestRuleset.VoucherNumber = null;
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.126"].ToString())))
                {
                    // VoucherNumber is kept from this range on.
                    objTransRequestRuleset.FeedbackFlag = null;
                    objTransRequestRuleset.SSN = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.LoggedInState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupState = null;
                        objTransRequestRuleset.FraudScoreInfo.PickupStore = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.CustomerType = null;
                    objTransRequestRuleset.CVVFlag = null;
                    objTransRequestRuleset.RentalInfo = null;
                    objTransRequestRuleset.SSNFlag = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.127"].ToString())))
                {
                    // FeedbackFlag, SSN, CustomerType, CVVFlag, RentalInfo and SSNFlag are kept
                    // from this range on.
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        // LoggedInState, PickupState and PickupStore are kept from this range on.
                        // Only the remaining FraudScoreInfo members are cleared.
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.InputIdentifier = null;
                    objTransRequestRuleset.InputIdData = null;
                    objTransRequestRuleset.OutputDataMatrix = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    // In this range the loop goes from L3PromoCode straight to
                    // L3ProductDiscountFlag and clears 15 members per item. L3ProductTaxFlag,
                    // L3ProductWeightedFlag, L3ProductSNAPFlag and L3ProductBottleDepositAmount
                    // are sent as given.
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.128"].ToString())))
                {
                    // InputIdentifier, InputIdData and OutputDataMatrix are kept from this range
                    // on.
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    // With "6.127" at rank 27 and "6.128" at rank 28, a caller ranked 27 fails the
                    // previous test and runs this branch.
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.LoyaltyLookupFlag = null;
                    objTransRequestRuleset.TransAmountDetails.ConvenienceFees = null;
                    objTransRequestRuleset.SubCardType = null;
                    objTransRequestRuleset.CustomerEmail = null;
                    objTransRequestRuleset.SessionId = null;
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    // The item loop here clears the same 15 members per item as the "6.127" range.
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.130"].ToString())))
                {
                    // LoyaltyLookupFlag, ConvenienceFees, SubCardType and CustomerEmail are kept
                    // from this range on.
                    objTransRequestRuleset.LaneNo = null;
                    objTransRequestRuleset.CardTypeSupport = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.ShippingMethod = null;
                        objTransRequestRuleset.FraudScoreInfo.ShippingCompany = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCMessage = null;
                        objTransRequestRuleset.FraudScoreInfo.EGCEmail = null;
                        objTransRequestRuleset.FraudScoreInfo.DeviceFingerPrintId = null;
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.MerchantCategoryCode = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    // The item loop here clears the 19 members from L3ProductSKU to L3IsGiftItem.
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.131"].ToString())))
                {
                    // LaneNo, CardTypeSupport and MerchantCategoryCode are kept from this range
                    // on.
                    objTransRequestRuleset.CustomerStatus = null;
                    objTransRequestRuleset.ClerkName = null;
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    // The item loop here clears 15 members per item, going from L3PromoCode
                    // straight to L3ProductDiscountFlag.
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    // From this range on, RNFInquiry is the only FraudScoreInfo member still
                    // cleared, and only when the object is present.
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.132"].ToString())))
                {
                    // CustomerStatus and ClerkName are kept from this range on.
                    objTransRequestRuleset.ProcessorResponseCode = null;
                    objTransRequestRuleset.ProcessorResponseText = null;
                    objTransRequestRuleset.CustomerId = null;
                    objTransRequestRuleset.SubWalletIdentifier = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    // The item loop here clears the 19 members from L3ProductSKU on.
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.133"].ToString())))
                {
                    // ProcessorResponseCode, ProcessorResponseText, CustomerId and
                    // SubWalletIdentifier are kept from this range on.
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.POSAccountType = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    objTransRequestRuleset.ParentInvoiceNumber = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.134"].ToString())))
                {
                    // ParentInvoiceNumber is kept from this range on.
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    objTransRequestRuleset.POSAccountType = null;
                    if (objTransRequestRuleset.SettlementInfo != null)
                    {
                        objTransRequestRuleset.SettlementInfo.PromotionCodeExpiryDate = null;
                    }
                    // The item loop in this range clears 15 members per item, with no
                    // L3ProductTaxFlag through L3ProductBottleDepositAmount.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.136"].ToString())))
                {
                    // POSAccountType and SettlementInfo.PromotionCodeExpiryDate are kept from this
                    // range on.
                    objTransRequestRuleset.TransAmountDetails.OTCAmount = null;
                    objTransRequestRuleset.TransAmountDetails.FoodAmount = null;
                    objTransRequestRuleset.TransAmountDetails.OtherAmount = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailCode = null;
                    objTransRequestRuleset.CardDataInfo.EncryptionFailMsg = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    // The item loop here clears the 19 members from L3ProductSKU to L3IsGiftItem.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.137"].ToString())))
                {
                    // OTCAmount, FoodAmount, OtherAmount and the CardDataInfo encryption-failure
                    // members are kept from this range on.
                    objTransRequestRuleset.FleetPromptsData = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    // These five and TotalTicketTaxAmount near the end are the only
                    // TransAmountDetails members this range still clears.
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.139"].ToString())))
                {
                    // This range writes the same fields as the "6.137" range, including the same
                    // 19-member item loop. Only the order differs: the Level3 rebuild comes first
                    // and FleetPromptsData moves near the end. There is no "6.138" test.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductSKU = null;
                        itm.L3ProductUPC = null;
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.140"].ToString())))
                {
                    // If "6.139" maps to 39 and "6.140" maps to 40, a caller ranked 39 runs this
                    // branch.
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;
                    // The item loop here starts at L3PromoCode, so L3ProductSKU and L3ProductUPC
                    // are sent as given and 17 members are cleared per item.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3PromoCode = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.141"].ToString())))
                {
                    // A caller ranked at or above "6.140" and below "6.141" runs this branch. For
                    // ranks 40 and 41, that means a caller at 40.
                    objTransRequestRuleset.RegionCode = null;
                    objTransRequestRuleset.ProcessorFailoverIndicator = null;
                    objTransRequestRuleset.ThirdPartyTransactionID = null;
                    objTransRequestRuleset.ECOMMFingerPrintInfo = null;

                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    // This item loop clears L3ShippingComment, L3ProductCategory and L3Note, which
                    // no other range writes, and then the sixteen members from L3ProductTaxFlag
                    // on, for 19 per item. L3PromoCode, L3ProductSKU and L3ProductUPC are left as
                    // sent.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ShippingComment = null;
                        itm.L3ProductCategory = null;
                        itm.L3Note = null;
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.142"].ToString())))
                {
                    // RegionCode, ProcessorFailoverIndicator, ThirdPartyTransactionID and
                    // ECOMMFingerPrintInfo are kept from this range on.
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    // From this range the item loop clears the 16 members from L3ProductTaxFlag to
                    // L3IsGiftItem, and the same 16 are cleared through the "6.147" range.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.146"].ToString())))
                {
                    // This range writes the same fields as the "6.142" range, in a different
                    // order: the shipping addresses, DCCForeignCurrencyCode, PinPromptIndicator,
                    // TotalTicketTaxAmount, the 16-member item loop, RNFInquiry, CoPaymentAmount
                    // through VisionOpticalAmount, FleetPromptsData, OptIndicator and TokenId.
                    if (objTransRequestRuleset.ShippingInfo != null)
                    {
                        objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo = new List<ShippingAddressInfo>();
                        foreach (ShippingAddressInfo shp in objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo)
                        {
                            shp.AddressId = null;
                            shp.FirstName = null;
                            shp.MiddleName = null;
                            shp.LastName = null;
                            shp.AddressLine1 = null;
                            shp.AddressLine2 = null;
                            shp.AddressLine3 = null;
                            shp.Zip = null;
                            shp.City = null;
                            shp.State = null;
                            shp.Province = null;
                            shp.Country = null;
                            shp.MobileNumber = null;
                            shp.OtherNumber = null;
                            shp.EmailId = null;
                            shp.Method = null;
                            shp.Company = null;
                            shp.AddressNote = null;
                            objTransRequestRuleset.ShippingInfo.ShippingAddresses.ShippingAddressInfo.Add(shp);
                        }
                    }
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    if (objTransRequestRuleset.FraudScoreInfo != null)
                    {
                        objTransRequestRuleset.FraudScoreInfo.RNFInquiry = null;
                    }
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }


                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.144"].ToString())))
                {
                    objTransRequestRuleset.PinPromptIndicator = null;
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.145"].ToString())))
                {
                    objTransRequestRuleset.TransAmountDetails.TotalTicketTaxAmount = null;
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }

                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.146"].ToString())))
                {
                    objTransRequestRuleset.DCCForeignCurrencyCode = null;
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.147"].ToString())))
                {
                    // Shipping addresses, DCCForeignCurrencyCode, PinPromptIndicator and
                    // TotalTicketTaxAmount are kept from this range on.
                    objTransRequestRuleset.FleetPromptsData = null;
                    objTransRequestRuleset.TransAmountDetails.CoPaymentAmount = null;
                    objTransRequestRuleset.TransAmountDetails.DentalAmount = null;
                    objTransRequestRuleset.TransAmountDetails.HealthCareAmount = null;
                    objTransRequestRuleset.TransAmountDetails.PrescriptionAmount = null;
                    objTransRequestRuleset.TransAmountDetails.VisionOpticalAmount = null;
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductTaxFlag = null;
                        itm.L3ProductWeightedFlag = null;
                        itm.L3ProductSNAPFlag = null;
                        itm.L3ProductBottleDepositAmount = null;
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.148"].ToString())))
                {
                    // From this range FleetPromptsData and CoPaymentAmount through
                    // VisionOpticalAmount are left as sent. The item loop also drops
                    // L3ProductTaxFlag, L3ProductWeightedFlag, L3ProductSNAPFlag and
                    // L3ProductBottleDepositAmount, so 12 members are cleared per item.
                    // TransAmountDetails is not read here, so a request without it gets through.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3ProductDiscountFlag = null;
                        itm.L3ProductColor = null;
                        itm.L3ProductBackOrderQuantity = null;
                        itm.L3ProductSize = null;
                        itm.L3ReturnReasonCode = null;
                        itm.L3GiftFromName = null;
                        itm.L3GiftFromEmail = null;
                        itm.L3GiftToName = null;
                        itm.L3GiftToEmail = null;
                        itm.L3ProductCategoryCode = null;
                        itm.L3ProductBrandName = null;
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.150"].ToString())))
                {
                    // Only L3IsGiftItem is still cleared per item. The rebuild here changes one
                    // member of each Level3Product and otherwise just moves the items into a new
                    // list of the same length.
                    List<Level3Product> lstLevel3Product = objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product;
                    objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product = new List<Level3Product>();
                    foreach (Level3Product itm in lstLevel3Product)
                    {
                        itm.L3IsGiftItem = null;

                        objTransRequestRuleset.Level3ProductsData.Level3Products.Level3Product.Add(itm);
                    }
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion[ "6.151"].ToString())))
                {
                    // This is the newest range, and it clears only OptIndicator and TokenId. A
                    // field newer than these needs its own threshold key in htReqSpecVersion, a
                    // range after this one, and a line in every earlier range.
                    objTransRequestRuleset.OptIndicator = null;
                    objTransRequestRuleset.TokenId = null;
                }
            }
            catch (Exception ex) 
            { log.Info("Exception in AESDK spec validations - " + ex.Message); }

            // The same instance that was passed in is returned in every case: nothing cleared,
            // fully cleared, or cut short by a caught exception.
            return objTransRequestRuleset;
        }

    }
}
