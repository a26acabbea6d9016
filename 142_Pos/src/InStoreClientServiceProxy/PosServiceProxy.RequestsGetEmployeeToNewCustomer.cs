using System;
using System.Linq;
using Syrator.Foundation;
using Pos.InStoreClientService.Data;
using Pos.State.Processing;
using Pos.State;
using Pos.Settings;
using Pos.Global.Settings;
using Pos.InStoreClientService.Message;
using Pos.Groups;
using Pos.State.Persistence;
using Pos.State.Data;

namespace Pos.InStoreClientServiceProxy
{
    public partial class PosServiceProxy : Syrator.Foundation.Proxy, IPosService
    {
       /// <param name="request">Hours worked in a week for a particular employee</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetEmployeeHoursForWeekReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetEmployeeHoursForWeekReply GetEmployeeHoursForWeek(Pos.InStoreClientService.Message.GetEmployeeHoursForWeekRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Every method in this class follows the same pattern: wrap the request in RequestData,
          // then send it under a fixed operation code. The code, not the method name, selects the
          // server operation, so each code must stay paired with its request and reply types. The
          // default timeout is 60000 ms, which is 60 seconds.
          return InvokeRequest<Pos.InStoreClientService.Message.GetEmployeeHoursForWeekReply>((ushort)Request.GetEmployeeHoursForWeek, data, timeout);
       }
       /// <param name="request">
       /// The GetEmployeeFingerprint Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetEmployeeFingerprintReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetEmployeeFingerprintReply GetEmployeeFingerprint(Pos.InStoreClientService.Message.GetEmployeeFingerprintRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Operation codes are not in name order (for example 248 here, 225 below). Each code is
          // fixed per operation and should not be renumbered to match the method order.
          return InvokeRequest<Pos.InStoreClientService.Message.GetEmployeeFingerprintReply>((ushort)Request.GetEmployeeFingerprint, data, timeout);
       }
       /// <param name="request">
       /// The GetFeatureFlags Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetFeatureFlagsReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetFeatureFlagsReply GetFeatureFlags(Pos.InStoreClientService.Message.GetFeatureFlagsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetFeatureFlagsReply>((ushort)Request.GetFeatureFlags, data, timeout);
       }
       /// <param name="request">
       /// The GetFile Request object.  For backwards compatibility the old GetFile interface will use the old GetFileReply.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetFileReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetFileReply GetFile(Pos.InStoreClientService.Message.GetFileRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // This call keeps the older GetFileReply reply type for backwards compatibility, as the
          // parameter note states.
          return InvokeRequest<Pos.InStoreClientService.Message.GetFileReply>((ushort)Request.GetFile, data, timeout);
       }
       /// <param name="request">
       /// The GetFrontendServiceSecurityToken Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetFrontendServiceSecurityTokenReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetFrontendServiceSecurityTokenReply GetFrontendServiceSecurityToken(Pos.InStoreClientService.Message.GetFrontendServiceSecurityTokenRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetFrontendServiceSecurityTokenReply>((ushort)Request.GetFrontendServiceSecurityToken, data, timeout);
       }
       /// <param name="request">
       /// The GetFutureDateOrder Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetFutureDateOrderReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetFutureDateOrderReply GetFutureDateOrder(Pos.InStoreClientService.Message.GetFutureDateOrderRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetFutureDateOrderReply>((ushort)Request.GetFutureDateOrder, data, timeout);
       }
       /// <param name="request">The  request</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The Orders resulting from the request</returns>
       public Pos.State.Orders GetFutureDateOrders(Pos.InStoreClientService.Message.GetFutureDateOrdersRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // The reply is deserialized directly as Orders with no wrapper reply type, so there is
          // no per-reply status field to inspect.
          return InvokeRequest<Pos.State.Orders>((ushort)Request.GetFutureDateOrders, data, timeout);
       }
       /// <summary>
       /// Returns a collection of groups that contain terminals that meet the following criteria:
       /// 1. The Extension Data for the terminal is of type EpcExtensionData or is empty/null.
       /// 2. The terminal's FailoverTerminalId or the terminal's PersistenceTerminalId is non-null and points to a valid terminal.
       /// 3. At least one terminal in its cluster has a valid MsWindowsComputerName.
       /// </summary>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The Collection of Group objects resulting from the request.  If the server returns a fatal exception the collection will be Null</returns>
       public Pos.Groups.Groups GetGroups(int timeout = ONE_MINUTE)
       {
          // This is the only call in this file that sends no request body. It uses the
          // InvokeRequest overload that takes just the operation code and timeout. Per the
          // documented contract, a fatal server error yields null, so callers must null-check the
          // result.
          return (InvokeRequest<Pos.Groups.Groups>((ushort)Request.GetGroups, timeout));
       }
       /// <param name="request">
       /// A message indicating the location whose owning group should be determined.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetGroupDomainByLocationReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetGroupDomainByLocationReply GetGroupDomainByLocation(Pos.InStoreClientService.Message.GetGroupDomainByLocationRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Declared virtual, like several methods here, so derived proxies or test doubles can
          // override it. Overrides should keep the same operation code and reply type.
          return InvokeRequest<Pos.InStoreClientService.Message.GetGroupDomainByLocationReply>((ushort)Request.GetGroupDomainByLocation, data, timeout);
       }
       /// <param name="groupId">
       /// Group Id of the group for which information is being requested.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GroupLocationCollection returned by the function call.</returns>
       public Pos.Groups.GroupLocationCollection GetGroupLocations(System.Guid groupId, int timeout = ONE_MINUTE)
       {
          // The request object is built here from groupId, so callers pass only the Guid. An empty
          // Guid is sent as-is, with no check on this side.
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(new Pos.InStoreClientService.Message.GetGroupLocationsRequest(groupId));
          return InvokeRequest<Pos.Groups.GroupLocationCollection>((ushort)Request.GetGroupLocations, data, timeout);
       }
       /// <param name="request">
       /// The GetGroupLocation Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetGroupLocationsReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetGroupLocationsReply GetGroupLocationsForLocation(Pos.InStoreClientService.Message.GetGroupLocationsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetGroupLocationsReply>((ushort)Request.GetGroupLocationsForLocation, data, timeout);
       }
       /// <param name="request">
       /// The GetGroupLocationSummaries Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetGroupLocationSummariesReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetGroupLocationSummariesReply GetGroupLocationSummaries(Pos.InStoreClientService.Message.GetGroupLocationSummariesRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetGroupLocationSummariesReply>((ushort)Request.GetGroupLocationSummaries, data, timeout);
       }
       /// <param name="request">Parameters being sent in a message</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The Promotions resulting from the request</returns>
       public Promotions GetGroupPromotions(Pos.InStoreClientService.Message.Marketing.GetGroupPromotionsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Promotions>((ushort)Request.GetGroupPromotions, data, timeout);
       }
       /// <param name="request">
       /// Parameters for GetGroupOrderSummary
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetGroupOrderSummaryReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetGroupOrderSummaryReply GetGroupOrderSummary(Pos.InStoreClientService.Message.GetGroupOrderSummaryRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetGroupOrderSummaryReply>((ushort)Request.GetGroupOrderSummary, data, timeout);
       }
       /// <param name="request">Group Id of the group for which settings are being obtained.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GroupSettings resulting from the request</returns>
       public virtual Pos.InStoreClientService.Data.GroupSettings GetGroupSettings(Pos.InStoreClientService.Message.GetGroupSettingsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // The reply is deserialized straight into GroupSettings, with no reply envelope to
          // unwrap.
          return InvokeRequest<Pos.InStoreClientService.Data.GroupSettings>((ushort)Request.GetGroupSettings, data, timeout);
       }
       /// <param name="request">
       /// The GetHouseAccountById Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetHouseAccountByIdReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetHouseAccountByIdReply GetHouseAccountById(Pos.InStoreClientService.Message.GetHouseAccountByIdRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetHouseAccountByIdReply>((ushort)Request.GetHouseAccountById, data, timeout);
       }
       /// <param name="request">
       /// The GetHouseAccountByNumber Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetHouseAccountByNumberReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetHouseAccountByNumberReply GetHouseAccountByNumber(Pos.InStoreClientService.Message.GetHouseAccountByNumberRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetHouseAccountByNumberReply>((ushort)Request.GetHouseAccountByNumber, data, timeout);
       }
       /// <param name="request">
       /// The GetHouseAccounts Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetHouseAccountsReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetHouseAccountsReply GetHouseAccounts(Pos.InStoreClientService.Message.GetHouseAccountsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetHouseAccountsReply>((ushort)Request.GetHouseAccounts, data, timeout);
       }
       /// <param name="request">
       /// The GetHouseAccountPayments Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetHouseAccountPaymentsReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetHouseAccountPaymentsReply GetHouseAccountPayments(Pos.InStoreClientService.Message.GetHouseAccountPaymentsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetHouseAccountPaymentsReply>((ushort)Request.GetHouseAccountPayments, data, timeout);
       }
       /// <param name="request">
       /// The GetHouseAccountCharges Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetHouseAccountChargesReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetHouseAccountChargesReply GetHouseAccountCharges(Pos.InStoreClientService.Message.GetHouseAccountChargesRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetHouseAccountChargesReply>((ushort)Request.GetHouseAccountCharges, data, timeout);
       }
       /// <param name="request">
       /// A message indicating what GlobalSettings to load.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GlobalSettings resulting from the request</returns>
       public virtual Pos.Global.Settings.GlobalSettings GetGlobalSettings(Pos.InStoreClientService.Message.GetGlobalSettingsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Unwraps _requestResult from the reply. A null reply from InvokeRequest makes this line
          // throw rather than return null, unlike the methods that hand back the reply object
          // itself.
          return InvokeRequest<GetGlobalSettingsReply>((ushort)Request.GetGlobalSettings, data, timeout)._requestResult;
       }
       /// <param name="locationId">Location of export data</param>
       /// <param name="startDate">First date requested</param>
       /// <param name="endDate">Last date requested</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GLExportData resulting from the request</returns>
       public GLExportData GetGLExportData(System.Guid locationId, DateTime startDate, DateTime endDate, int timeout = ONE_MINUTE)
       {
          // Builds the request from the three arguments. No check is made that startDate is not
          // after endDate; the range is passed through for the server to judge.
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(new GetGLExportDataRequest(locationId, startDate, endDate));
          return InvokeRequest<GLExportData>((ushort)Request.GetGLExportData, data, timeout);
       }
       /// <param name="request">
       /// A message indicating which image file to retrieve.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The Image resulting from the request</returns>
       public virtual Image GetImage(Pos.InStoreClientService.Message.GetImageRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Callers get the Image inside the reply, not the reply. A null reply throws here.
          return InvokeRequest<GetImageReply>((ushort)Request.GetImage, data, timeout).RequestResult;
       }
       /// <param name="request">The request containing the source of the InStoreTopology</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The InStoreTopology resulting from the request</returns>
       public Pos.InStoreTopology.InStoreTopology SynchronizeInStoreTopology(Pos.InStoreClientService.Message.SynchronizeInStoreTopologyRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreTopology.InStoreTopology>((ushort)Request.SynchronizeInStoreTopology, data, timeout);
       }
       /// <param name="request">
       /// Describes the journal entries of interest.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The JournalEntryList resulting from the request</returns>
       public virtual Pos.State.Persistence.JournalEntryList GetJournalEntries(Pos.InStoreClientService.Message.GetJournalEntriesRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.State.Persistence.JournalEntryList>((ushort)Request.GetJournalEntries, data, timeout);
       }
       /// <param name="request">
       /// A message indicating which stateSources should be returned.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The StateSourceSequences resulting from the request</returns>
       public virtual Pos.State.Data.StateSourceSequences GetJournalEntrySequences(Pos.InStoreClientService.Message.GetJournalEntrySequencesRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.State.Data.StateSourceSequences>((ushort)Request.GetJournalEntrySequences, data, timeout);
       }
       /// <param name="request">
       /// A message seeking a labor schedule.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The LaborScheduleDay resulting from the request</returns>
       public virtual LaborScheduleDay GetLaborSchedule(Pos.InStoreClientService.Message.GetLaborScheduleRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // The LaborScheduleDay is unwrapped from the reply's RequestResult, so a null reply
          // throws here rather than reaching the caller.
          return InvokeRequest<GetLaborScheduleReply>((ushort)Request.GetLaborSchedule, data, timeout).RequestResult;
       }
       /// <param name="request">
       /// A message indicating what Location to load.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The Location resulting from the request</returns>
       public Location GetLocation(Pos.InStoreClientService.Message.GetLocationRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Location is returned directly as the reply type.
          return InvokeRequest<Location>((ushort)Request.GetLocation, data, timeout);
       }
       /// <param name="request">
       /// A message indicating what LocationSettings to load.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The LocationSettings resulting from the request</returns>
       public virtual Pos.Settings.LocationSettings GetLocationSettings(Pos.InStoreClientService.Message.GetLocationSettingsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Only the settings payload is returned, not the reply envelope. The reply is
          // dereferenced directly, so if InvokeRequest returns null this line throws instead of
          // passing null back to the caller.
          return InvokeRequest<GetLocationSettingsReply>((ushort)Request.GetLocationSettings, data, timeout)._requestResult;
       }
       /// <summary>
       /// Sends the same GetLocationSettingsRequest that GetLocationSettings sends, and unwraps
       /// _requestResult from a GetExternalLocationSettingsReply rather than a
       /// GetLocationSettingsReply.
       /// </summary>
       public virtual Pos.Settings.ExternalLocationSettings GetExternalLocationSettings(Pos.InStoreClientService.Message.GetLocationSettingsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Same operation code 94 as GetLocationSettings, so the back-end receives an identical
          // request; only the reply type this side reads differs. Keep both methods on the same
          // code if either is renumbered, or one will stop matching the operation the server runs.
          return InvokeRequest<GetExternalLocationSettingsReply>((ushort)Request.GetLocationSettings, data, timeout)._requestResult;
       }
       /// <param name="request">
       /// The Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetLoyaltyAwardsReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetLoyaltyAwardsReply GetLoyaltyAwards(Pos.InStoreClientService.Message.GetLoyaltyAwardsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetLoyaltyAwardsReply>((ushort)Request.GetLoyaltyAwards, data, timeout);
       }
       /// <param name="request">
       /// The GetMessageingConfiguration Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetMessagingConfigurationReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetMessagingConfigurationReply GetMessagingConfiguration(Pos.InStoreClientService.Message.GetMessagingConfigurationRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetMessagingConfigurationReply>((ushort)Request.GetMessagingConfiguration, data, timeout);
       }
       /// <param name="request">
       /// The Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The transaction number resulting from the request</returns>
       public System.Int16 GetNextMerchantAccountTransactionNumber(Pos.InStoreClientService.Message.GetNextMerchantAccountTransactionNumberRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // The reply is unwrapped to a bare Int16, so the caller cannot tell "no reply" apart
          // from a value. A null reply throws here, and the number range is limited to what Int16
          // holds (up to 32767).
          return InvokeRequest<GetNextMerchantAccountTransactionNumberReply>((ushort)Request.GetNextMerchantAccountTransactionNumber, data, timeout)._requestResult;
       }
       /// <param name="request">
       /// The GetNextOrderId Request object.  Must contain the LocationId.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The order id resulting from the request</returns>
       public long GetNextOrderId(Pos.InStoreClientService.Message.GetNextOrderIdRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Unwraps to a plain long order id. A null reply throws instead of returning a sentinel,
          // so callers should expect an exception rather than zero when the call fails.
          return InvokeRequest<GetNextOrderIdReply>((ushort)Request.GetNextOrderId, data, timeout)._requestResult;
       }
       /// <param name="request">
       /// The GetPaymentSignature Request object.  Must contain the LocationId for the location you are in, and the OrderId for the order the receipt is associated with. Also must contain the PosTransactionId if you are trying to get the signature for a specific payment type, otherwise it will get the most recent tender.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetPaymentSignatureReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetPaymentSignatureReply GetPaymentSignature(Pos.InStoreClientService.Message.GetPaymentSignatureRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // When PosTransactionId is not set in the request, the documented behaviour is that the
          // most recent tender's signature is returned.
          return InvokeRequest<Pos.InStoreClientService.Message.GetPaymentSignatureReply>((ushort)Request.GetPaymentSignature, data, timeout);
       }
       /// <param name="request">
       /// Message with criteria for getting list of publish packages
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetPendingPublishPackages resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetPendingPublishPackagesReply GetPendingPublishPackages(Pos.InStoreClientService.Message.GetPendingPublishPackagesRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetPendingPublishPackagesReply>((ushort)Request.GetPendingPublishPackages, data, timeout);
       }
       /// <param name="locationId">UniqueId of the location where the items to be bumped are ordered.</param>
       /// <param name="orderId">Id of the order containing the items to be bumped.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The OrderBumpDetails returned by the function call.</returns>
       public OrderBumpDetails GetOrderBumpDetails(System.Guid locationId, long orderId, int timeout = ONE_MINUTE)
       {
          // Builds the request from the location and order id, with no validation here.
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(new GetOrderBumpDetailsRequest(locationId, orderId));
          return InvokeRequest<OrderBumpDetails>((ushort)Request.GetOrderBumpDetails, data, timeout);
       }
       /// <param name="request">
       /// The Request object.  Must contain LocationId and ShiftId.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetShiftReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetShiftReply GetShift(Pos.InStoreClientService.Message.GetShiftRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // The request must contain LocationId and ShiftId; this proxy does not check either.
          return InvokeRequest<Pos.InStoreClientService.Message.GetShiftReply>((ushort)Request.GetShift, data, timeout);
       }
       /// <param name="request">
       /// The request type is flexible.  Most requests should use the LocationId, ShiftId combination for the primary key.   If you need to find information scoped by group, you should leave the LocationId and ShiftId members null and populate the GroupId member.  If your request is for information about a specific individual you may fill in any part of the employee information and that will be added to the search criteria.  Typically, one would fill in the employee Id and in this request nothing more.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetShiftsReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetShiftsReply GetShifts(Pos.InStoreClientService.Message.GetShiftsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // The search key depends on which request fields are set: LocationId with ShiftId, or
          // GroupId with the other two left null. The proxy forwards whatever is set, unchanged.
          return InvokeRequest<Pos.InStoreClientService.Message.GetShiftsReply>((ushort)Request.GetShifts, data, timeout);
       }
       /// <param name="request">
       /// A message indicating which sound file to retrieve.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The Sound resulting from the request</returns>
       public virtual Sound GetSound(Pos.InStoreClientService.Message.GetSoundRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Unwraps the Sound from the reply's RequestResult. A null reply throws rather than
          // returning null.
          return InvokeRequest<GetSoundReply>((ushort)Request.GetSound, data, timeout).RequestResult;
       }
       /// <param name="request">Describes what state to sign and where it should have come from.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The StateSignature resulting from the request</returns>
       public virtual Pos.State.Processing.StateSignature GetStateSignature(Pos.InStoreClientService.Message.GetStateSignatureRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // StateSignature is returned directly as the reply type.
          return InvokeRequest<Pos.State.Processing.StateSignature>((ushort)Request.GetStateSignature, data, timeout);
       }
       /// <param name="request">
       /// Input Request object.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetSingleUsePromotionByCodeReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetSingleUsePromotionByCodeReply GetSingleUsePromotionByCode(Pos.InStoreClientService.Message.GetSingleUsePromotionByCodeRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetSingleUsePromotionByCodeReply>((ushort)Request.GetSingleUsePromotionByCode, data, timeout);
       }
       /// <param name="groupId">The Guid of the group containing the single-use promotion codes to return.</param>
       /// <param name="singleUsePromotionId">The Id of the single-use promotion to return codes from.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The SingleUsePromotionCodes returned by the function call.</returns>
       public Pos.Groups.SingleUsePromotionCodes GetSingleUsePromotionCodes(System.Guid groupId, int singleUsePromotionId, int timeout = ONE_MINUTE)
       {
          // Packs groupId and singleUsePromotionId into a request; the values are not checked on
          // this side.
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(new GetSingleUsePromotionCodesRequest(groupId, singleUsePromotionId));
          return InvokeRequest<Pos.Groups.SingleUsePromotionCodes>((ushort)Request.GetSingleUsePromotionCodes, data, timeout);
       }
       /// <param name="request">
       /// Input Request object.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The SingleUsePromotionCodesWithRedemptionInfo resulting from the request</returns>
       public Pos.Groups.SingleUsePromotionCodesWithRedemptionInfo GetSingleUsePromotionCodesWithRedemptionInfo(Pos.InStoreClientService.Message.Marketing.GetSingleUsePromotionCodesWithRedemptionInfoRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.Groups.SingleUsePromotionCodesWithRedemptionInfo>((ushort)Request.GetSingleUsePromotionCodesWithRedemptionInfo, data, timeout);
       }
       /// <param name="groupId">The guid of the group containing the terminal statuses to return.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GlobalTerminalStatusInfos returned by the function call.</returns>
       public Pos.State.Terminal.GlobalTerminalStatusInfos GetAllTerminalStatuses(System.Guid groupId, int timeout = ONE_MINUTE)
       {
          // Builds the request from groupId alone.
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(new GetAllTerminalStatusesRequest(groupId));
          return InvokeRequest<Pos.State.Terminal.GlobalTerminalStatusInfos>((ushort)Request.GetAllTerminalStatuses, data, timeout);
       }
       /// <param name="request">The details of the survey response you are requesting.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetSurveyResponseReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetSurveyResponseReply GetSurveyResponse(Pos.InStoreClientService.Message.GetSurveyResponseRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetSurveyResponseReply>((ushort)Request.GetSurveyResponse, data, timeout);
       }
       /// <param name="request">
       /// Input Request object.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetSurveyResponsesReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetSurveyResponsesReply GetSurveyResponses(Pos.InStoreClientService.Message.GetSurveyResponsesRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetSurveyResponsesReply>((ushort)Request.GetSurveyResponses, data, timeout);
       }
       /// <param name="request">The request containing a survey question.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetSurveyResponseByCustomerReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetSurveyResponseByCustomerReply GetSurveyResponseByCustomer(Pos.InStoreClientService.Message.GetSurveyResponseByCustomerRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetSurveyResponseByCustomerReply>((ushort)Request.GetSurveyResponseByCustomer, data, timeout);
       }
       /// <param name="request">The details of survye response to get.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetSurveyResponseByOrderReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetSurveyResponseByOrderReply GetSurveyResponseByOrder(Pos.InStoreClientService.Message.GetSurveyResponseByOrderRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetSurveyResponseByOrderReply>((ushort)Request.GetSurveyResponseByOrder, data, timeout);
       }
       /// <param name="request">
       /// The GetTerminalStatuses Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetTerminalStatusesReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetTerminalStatusesReply GetTerminalStatuses(Pos.InStoreClientService.Message.GetTerminalStatusesRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetTerminalStatusesReply>((ushort)Request.GetTerminalStatuses, data, timeout);
       }
       /// <param name="request">
       /// The Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetValidateNodeSettingsContextReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.GetValidateNodeSettingsContextReply GetValidateNodeSettingsContext(Pos.InStoreClientService.Message.GetValidateNodeSettingsContextRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetValidateNodeSettingsContextReply>((ushort)Request.GetValidateNodeSettingsContext, data, timeout);
       }
       /// <param name="locationId">The location whose forecast conditions are being requested.</param>
       /// <param name="businessDate">The day whose forecast is being requested.</param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The ForecastConditions returned by the function call.</returns>
       public Pos.Weather.ForecastConditions GetWeather(System.Guid locationId, System.DateTime businessDate, int timeout = ONE_MINUTE)
       {
          // Builds the request from locationId and businessDate. Any time part of businessDate is
          // sent along unchanged.
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(new GetWeatherRequest(locationId, businessDate));
          return InvokeRequest<Pos.Weather.ForecastConditions>((ushort)Request.GetWeather, data, timeout);
       }
       /// <param name="request">
       /// Input Request object.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The GetWebContentReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.GetWebContentReply GetWebContent(Pos.InStoreClientService.Message.GetWebContentRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.GetWebContentReply>((ushort)Request.GetWebContent, data, timeout);
       }
       /// <param name="request">
       /// Describes which call to hangup.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void HangupCall(Pos.InStoreClientService.Message.HangupCallRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Fire-and-forget in the sense that no reply payload is read. Any failure surfaces only
          // through whatever InvokeRequest itself throws.
          InvokeRequest((ushort)Request.HangupCall, data, timeout);
       }
       /// <param name="request">
       /// Describes which call to put on hold.  OrderId is required and either SeatNumber or PartyId may or may not be present.  If SeatNumber is present, all calls on that seat are held.  If just the OrderId with PartyId are present, all calls are held on the lead seat and the PartyId must refer to a PartyMessage variable.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void HoldCall(Pos.InStoreClientService.Message.HoldCallRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // No reply is returned to the caller. The documented SeatNumber and PartyId rules are
          // enforced by the server, not here.
          InvokeRequest((ushort)Request.HoldCall, data, timeout);
       }
       /// <param name="request">
       /// The request data contains the OrderId indicating which order the items may be associated with; LocationId indicating the location the order belongs to; SeatNumber defining the seat from which the holdItems is being called.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void HoldItems(Pos.InStoreClientService.Message.HoldItemsRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // No result is returned; success is implied by the absence of an exception from
          // InvokeRequest.
          InvokeRequest((ushort)Request.HoldItems, data, timeout);
       }
       /// <param name="request">
       /// Describes which Party to lock or unlock.  This request requires as a minimum the OrderId and PartyId.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void LockParty(Pos.InStoreClientService.Message.LockPartyRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // No reply is read. The request needs at least OrderId and PartyId, and these are not
          // checked on this side.
          InvokeRequest((ushort)Request.LockParty, data, timeout);
       }
       /// <param name="request">
       /// The Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The LoginResult resulting from the request</returns>
       public Pos.InStoreClientService.Data.LoginResult Login(Pos.InStoreClientService.Message.LoginRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Returns the LoginResult directly, with no envelope to unwrap.
          return InvokeRequest<Pos.InStoreClientService.Data.LoginResult>((ushort)Request.Login, data, timeout);
       }
       /// <param name="request">
       /// The Logout Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void LogOut(Pos.InStoreClientService.Message.LogoutRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Sends the logout with no reply payload expected.
          InvokeRequest((ushort)Request.LogOut, data, timeout);
       }
       /// <param name="request">
       /// The LookupCustomer Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The LookupCustomerReply resulting from the request</returns>
       public virtual Pos.InStoreClientService.Message.LookupCustomerReply LookupCustomer(Pos.InStoreClientService.Message.LookupCustomerRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.LookupCustomerReply>((ushort)Request.LookupCustomer, data, timeout);
       }
       /// <param name="request">
       /// The LoyaltyBulkAdjustment Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       /// <returns>The LoyaltyBulkAdjustmentReply resulting from the request</returns>
       public Pos.InStoreClientService.Message.LoyaltyBulkAdjustmentReply LoyaltyBulkAdjustment(Pos.InStoreClientService.Message.LoyaltyBulkAdjustmentRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          return InvokeRequest<Pos.InStoreClientService.Message.LoyaltyBulkAdjustmentReply>((ushort)Request.LoyaltyBulkAdjustment, data, timeout);
       }
       /// <param name="request">
       /// The Request object
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void LoyaltyManualAdjustment(Pos.InStoreClientService.Message.LoyaltyManualAdjustmentRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // No reply is read back, so the caller receives no confirmation of the adjusted values.
          InvokeRequest((ushort)Request.LoyaltyManualAdjustment, data, timeout);
       }
       /// <param name="request">
       /// Describes which cash drawer to make public.  The request requires the LocationId and DrawerId.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void MakeCashDrawerPublic(Pos.InStoreClientService.Message.MakeCashDrawerPublicRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Requires LocationId and DrawerId in the request; neither is checked here.
          InvokeRequest((ushort)Request.MakeCashDrawerPublic, data, timeout);
       }
       /// <param name="request">
       /// Describes which order item to apply and which combo to apply. The request requires the LocationId and this is used to further refine the key pair for the items and the combo i.e. OrderId and OrderItemId for the items and ItemId for the combo.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void MakeCombo(Pos.InStoreClientService.Message.MakeComboRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Returns nothing. The required LocationId, order and item keys are passed through
          // unchecked.
          InvokeRequest((ushort)Request.MakeCombo, data, timeout);
       }
       /// <param name="request">
       /// Describes the order to be updated with additional data, as well as the actual data to be added.  The request requires: 1) LocationId, 2) KeyType, 3) KeyValue 4) Type, 5) Data
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void ModifyOrderAdditionalData(Pos.InStoreClientService.Message.ModifyOrderAdditionalDataRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Operation code 247 sits outside the run of neighbouring codes. It is still tied to
          // this request type and must not be reused for another.
          InvokeRequest((ushort)Request.ModifyOrderAdditionalData, data, timeout);
       }
       /// <param name="request">
       /// Describes the alterations of an order item.  The request requires as a minimum (1) LocationId, (2) OrderId and (3) OrderItemId for the OrderItem to be updated.
       /// </param>
       /// <param name="timeout">Timeout in milliseconds</param>
       public void ModifyOrderItem(Pos.InStoreClientService.Message.ModifyOrderItemRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // No reply is read. The request must carry LocationId, OrderId and OrderItemId.
          InvokeRequest((ushort)Request.ModifyOrderItem, data, timeout);
       }
       public Pos.InStoreClientService.Message.NewCustomerReply NewCustomer(Pos.InStoreClientService.Message.NewCustomerRequest request, int timeout = ONE_MINUTE)
       {
          Syrator.Foundation.Messages.RequestData data = new Syrator.Foundation.Messages.RequestData(request);
          // Returns the whole NewCustomerReply envelope, so the caller inspects its contents.
          return InvokeRequest<Pos.InStoreClientService.Message.NewCustomerReply>((ushort)Request.NewCustomer, data, timeout);
       }
    }
}
