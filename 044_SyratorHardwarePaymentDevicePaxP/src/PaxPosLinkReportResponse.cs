/*
 * Carries the fields of a report reply as a flat set of string properties with public setters, so
 * any code can fill it member by member after the parameterless constructor. Most members come in
 * Amount and Count pairs that share a prefix, one pair per tender, card brand or transaction kind.
 * Per-record fields such as codes, reference numbers and result text sit alongside them. No member
 * holds logic or validation, and every value stays text, so an unset field is null and numeric
 * totals must be parsed by the reader.
 */
namespace Syrator.Hardware.PaymentDevice.PaxPosLink;

public class PaxPosLinkReportResponse
{
    /// <summary>
    /// The constructor sets nothing, so every property stays null until it is assigned; an unfilled
    /// Amount reads as null, not as zero.
    /// </summary>
    public PaxPosLinkReportResponse()
    {
    }

    /// <summary>
    /// Card-brand totals begin here. Each brand has an Amount string and a Count string, which are
    /// independent and never cross-checked by this class.
    /// </summary>
    public string AMEXAmount { get; set; }

    public string AMEXCount { get; set; }

    public string ApprovedAmount { get; set; }

    public string AuthCode { get; set; }

    public string BatchNum { get; set; }

    public string BogusAccountNum { get; set; }

    public string CardType { get; set; }

    /// <summary>
    /// Cash has an overall pair plus return, sale and void pairs; nothing here sums the per-kind
    /// pairs into CashAmount or CashCount.
    /// </summary>
    public string CashAmount { get; set; }

    public string CashCount { get; set; }

    public string CashReturnAmount { get; set; }

    public string CashReturnCount { get; set; }

    public string CashSaleAmount { get; set; }

    public string CashSaleCount { get; set; }

    public string CashVoidAmount { get; set; }

    public string CashVoidCount { get; set; }

    /// <summary>
    /// Check totals follow the cash layout but with adjust, sale and void pairs, and the overall
    /// pair is named CHECKAmount and CHECKCount.
    /// </summary>
    public string CheckAdjustAmount { get; set; }

    public string CheckAdjustCount { get; set; }

    public string CheckSaleAmount { get; set; }

    public string CheckSaleCount { get; set; }

    public string CHECKAmount { get; set; }

    public string CHECKCount { get; set; }

    public string CheckVoidAmount { get; set; }

    public string CheckVoidCount { get; set; }

    public string ClerkID { get; set; }

    /// <summary>
    /// Credit covers six kinds (auth, forced, post-auth, return, sale and void) besides the overall
    /// CreditAmount and CreditCount.
    /// </summary>
    public string CreditAmount { get; set; }

    public string CreditAuthAmount { get; set; }

    public string CreditAuthCount { get; set; }

    public string CreditCount { get; set; }

    public string CreditForcedAmount { get; set; }

    public string CreditForcedCount { get; set; }

    public string CreditPostAuthAmount { get; set; }

    public string CreditPostAuthCount { get; set; }

    public string CreditReturnAmount { get; set; }

    public string CreditReturnCount { get; set; }

    public string CreditSaleAmount { get; set; }

    public string CreditSaleCount { get; set; }

    public string CreditVoidAmount { get; set; }

    public string CreditVoidCount { get; set; }

    public string CvResponse { get; set; }

    /// <summary>
    /// Debit has only return and sale pairs besides its overall pair.
    /// </summary>
    public string DebitAmount { get; set; }

    public string DebitCount { get; set; }

    public string DebitReturnAmount { get; set; }

    public string DebitReturnCount { get; set; }

    public string DebitSaleAmount { get; set; }

    public string DebitSaleCount { get; set; }

    public string DinersAmount { get; set; }

    public string DinersCount { get; set; }

    public string DiscoverAmount { get; set; }

    public string DiscoverCount { get; set; }

    /// <summary>
    /// EBT adds a withdrawal pair to its return, sale and void pairs.
    /// </summary>
    public string EBTAmount { get; set; }

    public string EBTCount { get; set; }

    public string EBTReturnAmount { get; set; }

    public string EBTReturnCount { get; set; }

    public string EBTSaleAmount { get; set; }

    public string EBTSaleCount { get; set; }

    public string EBTVoidAmount { get; set; }

    public string EBTVoidCount { get; set; }

    public string EBTWithdrawalAmount { get; set; }

    public string EBTWithdrawalCount { get; set; }

    public string ECRRefNum { get; set; }

    /// <summary>
    /// EDCType is kept as a string here, while ReportRequest on the client interface takes edcType
    /// as an int, so any conversion between them happens outside this class.
    /// </summary>
    public string EDCType { get; set; }

    public string ExtendedAmount { get; set; }

    public string ExtendedCount { get; set; }

    public string ExtraBalance { get; set; }

    public string enRouteAmount { get; set; }

    public string enRouteCount { get; set; }

    public string ExtData { get; set; }

    public string FleetOneAmount { get; set; }

    public string FleetOneCount { get; set; }

    public string FleetwideAmount { get; set; }

    public string FleetwideCount { get; set; }

    public string FuelmanAmount { get; set; }

    public string FuelmanCount { get; set; }

    public string GascardAmount { get; set; }

    public string GascardCount { get; set; }

    /// <summary>
    /// Gift totals have the most pairs: eleven per-kind pairs plus the overall GiftAmount and
    /// GiftCount.
    /// </summary>
    public string GiftActivateAmount { get; set; }

    public string GiftActivateCount { get; set; }

    public string GiftAdjustAmount { get; set; }

    public string GiftAdjustCount { get; set; }

    public string GiftAmount { get; set; }

    public string GiftAuthAmount { get; set; }

    public string GiftAuthCount { get; set; }

    public string GiftCashoutAmount { get; set; }

    public string GiftCashoutCount { get; set; }

    public string GiftCount { get; set; }

    public string GiftDeactivateAmount { get; set; }

    public string GiftDeactivateCount { get; set; }

    public string GiftForcedAmount { get; set; }

    public string GiftForcedCount { get; set; }

    public string GiftIssueAmount { get; set; }

    public string GiftIssueCount { get; set; }

    public string GiftPostAuthAmount { get; set; }

    public string GiftPostAuthCount { get; set; }

    public string GiftReloadAmount { get; set; }

    public string GiftReloadCount { get; set; }

    public string GiftReturnAmount { get; set; }

    public string GiftReturnCount { get; set; }

    public string GiftSaleAmount { get; set; }

    public string GiftSaleCount { get; set; }

    /// <summary>
    /// Per-record fields such as HostCode, HostResponse and InvNum share the object with the
    /// totals; which of them are filled depends entirely on whoever sets them.
    /// </summary>
    public string HostCode { get; set; }

    public string HostResponse { get; set; }

    public string HostTraceNum { get; set; }

    public string InvNum { get; set; }


    public string JCBAmount { get; set; }

    public string JCBCount { get; set; }

    /// <summary>
    /// Loyalty adds a redeem pair that no other tender has.
    /// </summary>
    public string LoyaltyAmount { get; set; }

    public string LoyaltyActivateAmount { get; set; }

    public string LoyaltyActivateCount { get; set; }

    public string LoyaltyCount { get; set; }

    public string LoyaltyDeactivateAmount { get; set; }

    /// <summary>
    /// This pairs with LoyaltyDeactivateAmount; code that matches properties by name must use this
    /// exact spelling.
    /// </summary>
    public string LoyaltyDectivateCount { get; set; }

    public string LoyaltyForcedAmount { get; set; }

    public string LoyaltyForcedCount { get; set; }

    public string LoyaltyIssueAmount { get; set; }

    public string LoyaltyIssueCount { get; set; }

    public string LoyaltyRedeemAmount { get; set; }

    public string LoyaltyRedeemCount { get; set; }

    public string LoyaltyReloadAmount { get; set; }

    public string LoyaltyReloadCount { get; set; }

    public string LoyaltyReturnAmount { get; set; }

    public string LoyaltyReturnCount { get; set; }

    public string LoyaltyVoidAmount { get; set; }

    public string LoyaltyVoidCount { get; set; }

    /// <summary>
    /// Message, ResultCode and ResultTxt are plain text with no status enum, so any check of the
    /// outcome works on strings.
    /// </summary>
    public string Message { get; set; }

    public string OrigPaymentType { get; set; }

    public string PaymentType { get; set; }

    public string RecordNumber { get; set; }

    public string RefNum { get; set; }

    public string ResultCode { get; set; }

    public string ResultTxt { get; set; }

    public string ShiftID { get; set; }

    /// <summary>
    /// Timestamp is a string rather than a DateTime, so its format is whatever the filler stores.
    /// </summary>
    public string Timestamp { get; set; }

    /// <summary>
    /// TotalRecord and RecordNumber are also strings, so any paging over records has to parse them
    /// first.
    /// </summary>
    public string TotalRecord { get; set; }

    public string TransTotal { get; set; }

    /// <summary>
    /// MasterCard and Visa each carry a separate fleet pair next to their main pair.
    /// </summary>
    public string MasterCardAmount { get; set; }

    public string MasterCardCount { get; set; }

    public string MasterCardFleetAmount { get; set; }

    public string MasterCardFleetCount { get; set; }

    /// <summary>
    /// RemainingBalance, like ExtraBalance, is a string, so no numeric or currency rules apply to
    /// it here.
    /// </summary>
    public string RemainingBalance { get; set; }

    public string ReportType { get; set; }

    public string VisaAmount { get; set; }

    public string VisaCount { get; set; }

    public string VisaFleetAmount { get; set; }

    public string VisaFleetCount { get; set; }

    public string VoyagerAmount { get; set; }

    public string VoyagerCount { get; set; }

    public string WrightExpressAmount { get; set; }

    public string WrightExpressCount { get; set; }
}
