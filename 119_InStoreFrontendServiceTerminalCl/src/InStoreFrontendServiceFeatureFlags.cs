/*
 * Defines string keys for frontend-service operations, one public constant per operation, each
 * value formed from the fixed prefix "InStoreFrontendService." followed by the constant's own
 * name. The class has no state and no methods. Other code refers to a constant by name instead of
 * repeating the literal, so each key is spelled in one place and a mistyped name becomes a compile
 * error rather than a silent mismatch.
 */
namespace InStoreFrontendService.TerminalClient
{
  /// <summary>
  /// Holds only const members, so nothing here needs an instance. C# copies const string values
  /// into each assembly that uses them at compile time, so a changed value reaches another assembly
  /// only once that assembly is rebuilt against this one.
  /// </summary>
  public class InStoreFrontendServiceFeatureFlags
  {
    // ReSharper disable InconsistentNaming
	public const string AddAudits = "InStoreFrontendService.AddAudits";
    /// <summary>
    /// Identifier and key suffix match exactly, e.g. AddLoyaltyActivity has the value
    /// "InStoreFrontendService.AddLoyaltyActivity", so a key string can be traced back to its
    /// constant by plain text search.
    /// </summary>
    public const string AddLoyaltyActivity = "InStoreFrontendService.AddLoyaltyActivity";
    public const string BeginSession = "InStoreFrontendService.BeginSession";
    public const string ChangeLoadBalanceOverride = "InStoreFrontendService.ChangeLoadBalanceOverride";
    public const string ChargeHouseAccount = "InStoreFrontendService.ChargeHouseAccount";
    public const string CheckJournalEntryForUnprocessedEvents = "InStoreFrontendService.CheckJournalEntryForUnprocessedEvents";
    public const string DeleteDeposits = "InStoreFrontendService.DeleteDeposits";
    public const string EndSession = "InStoreFrontendService.EndSession";
    public const string GetChangeset = "InStoreFrontendService.GetChangeset";
    public const string GetCustomer = "InStoreFrontendService.GetCustomer";
    public const string GetCustomerActivity = "InStoreFrontendService.GetCustomerActivity";
    public const string GetCustomerLoyaltyActivitySummary = "InStoreFrontendService.GetCustomerLoyaltyActivitySummary";
    public const string GetDeposits = "InStoreFrontendService.GetDeposits";
    public const string GetGlobalSettings = "InStoreFrontendService.GetGlobalSettings";
    public const string GetGroupDomainByLocation = "InStoreFrontendService.GetGroupDomainByLocation";
    public const string GetGroupLocationsForLocation = "InStoreFrontendService.GetGroupLocationsForLocation";
    public const string GetGroupSettings = "InStoreFrontendService.GetGroupSettings";
    public const string GetHistoricalOrders = "InStoreFrontendService.GetHistoricalOrders";
    public const string GetHouseAccountByNumber = "InStoreFrontendService.GetHouseAccountByNumber";
    public const string GetImage = "InStoreFrontendService.GetImage";
    public const string GetJournalEntries = "InStoreFrontendService.GetJournalEntries";
    public const string GetJournalEntrySequences = "InStoreFrontendService.GetJournalEntrySequences";
    public const string GetLocationSettings = "InStoreFrontendService.GetLocationSettings";
    public const string GetLoyaltyAwards = "InStoreFrontendService.GetLoyaltyAwards";
    public const string GetMessagingConfiguration = "InStoreFrontendService.GetMessagingConfiguration";
    public const string GetPendingPublishPackages = "InStoreFrontendService.GetPendingPublishPackages";
    public const string GetShift = "InStoreFrontendService.GetShift";
    public const string GetShifts = "InStoreFrontendService.GetShifts";
    public const string GetSingleUsePromotionByCode = "InStoreFrontendService.GetSingleUsePromotionByCode";
    public const string GetSound = "InStoreFrontendService.GetSound";
    public const string GetStateSignature = "InStoreFrontendService.GetStateSignature";
    /// <summary>
    /// Declaration order carries no meaning, since every key is reached by its name, so entries can
    /// sit anywhere in the class.
    /// </summary>
    public const string GetValidateNodeSettingsContext = "InStoreFrontendService.GetValidateNodeSettingsContext";
    public const string GetTerminalStatuses = "InStoreFrontendService.GetTerminalStatuses";
    public const string LookupCustomer = "InStoreFrontendService.LookupCustomer";
    public const string PromoteLocationSettings = "InStoreFrontendService.PromoteLocationSettings";
    public const string RedeemLoyaltyAward = "InStoreFrontendService.RedeemLoyaltyAward";
    public const string RedeemSingleUsePromotionCode = "InStoreFrontendService.RedeemSingleUsePromotionCode";
    public const string RemoveHouseAccountSale = "InStoreFrontendService.RemoveHouseAccountSale";
    public const string RemoveLoyaltyActivity = "InStoreFrontendService.RemoveLoyaltyActivity";
    public const string ReplaceCustomerCard = "InStoreFrontendService.ReplaceCustomerCard";
    /// <summary>
    /// Report, ReportMaintenanceServiceError and ReportStateError are distinct keys. Sharing a
    /// leading word does not let one stand for the others when strings are compared whole.
    /// </summary>
    public const string Report = "InStoreFrontendService.Report";
    public const string ReportMaintenanceServiceError = "InStoreFrontendService.ReportMaintenanceServiceError";
    public const string ReportStateError = "InStoreFrontendService.ReportStateError";
    public const string RushKitchenOrder = "InStoreFrontendService.RushKitchenOrder";
    public const string SubmitLocationPublishPackageResponse = "InStoreFrontendService.SubmitLocationPublishPackageResponse";
    public const string SubmitLocationValidatePackageResponse = "InStoreFrontendService.SubmitLocationValidatePackageResponse";
    public const string SynchronizeData = "InStoreFrontendService.SynchronizeData";
    public const string SynchronizeState = "InStoreFrontendService.SynchronizeState";
    public const string UnredeemSingleUsePromotionCode = "InStoreFrontendService.UnredeemSingleUsePromotionCode";
    public const string UpdateCustomer = "InStoreFrontendService.UpdateCustomer";
    public const string UpdateForEndOfDay = "InStoreFrontendService.UpdateForEndOfDay";
    /// <summary>
    /// The literal is wrapped onto the next line only for width, and the value still follows the
    /// prefix-plus-name form.
    /// </summary>
    public const string UpdateTerminalEndpointConnectivityStatus =
      "InStoreFrontendService.UpdateTerminalEndpointConnectivityStatus";
    public const string UpdateTerminalStatus = "InStoreFrontendService.UpdateTerminalStatus";
    /// <summary>
    /// A constant added here should keep the prefix-plus-name form and use a value no other
    /// constant uses, because two names with one value would refer to the same key.
    /// </summary>
    public const string UpsertDeposit = "InStoreFrontendService.UpsertDeposit";
    // ReSharper restore InconsistentNaming
  }
}
