/*
 * Carries on the client-side forwarding for the later IPosService calls. Each method wraps its
 * request in a local RequestData, casts its Request member to the ushort message id and calls the
 * base Proxy's InvokeRequest with the timeout. Calls with a reply pass the reply type as the type
 * argument and return the result unchanged, while void calls use the overload without one. The
 * Message namespace is imported whole, so request and reply types appear unqualified. Nothing is
 * stored between calls, so the order of calls is left to the caller.
 */
using Syrator.Foundation;
using Syrator.Foundation.Messages;
using Pos.InStoreClientService.Message;
using Pos.Security;

namespace Pos.InStoreClientServiceProxy
{
    public partial class PosServiceProxy : Proxy, IPosService
    {
        /// <summary>
        /// Returns the NewHouseAccountReply just as InvokeRequest&lt;NewHouseAccountReply&gt; gives
        /// it. Nothing is checked or changed on the way, so the caller sees the service's reply or
        /// whatever InvokeRequest does on failure.
        /// </summary>
        public NewHouseAccountReply NewHouseAccount( NewHouseAccountRequest request, int timeout = ONE_MINUTE )
        {   
            // requestData is built fresh for each call and lives only for that call; no
            // RequestData is shared between requests.
            var requestData = new RequestData( request );
            // The base. prefix binds this call to Proxy's InvokeRequest, so an InvokeRequest
            // declared in this class or a subclass does not intercept it.
            return base.InvokeRequest<NewHouseAccountReply>( (ushort) Request.NewHouseAccount, requestData, timeout );
        }

        /// <summary>
        /// No reply type is named, so nothing from the service comes back to the caller.
        /// </summary>
        public void MoveItems( MoveItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.MoveItems, requestData, timeout );
        }

        /// <summary>
        /// MoveParty, like MoveItems, is void. A failure reaches the caller only through what
        /// InvokeRequest does, since nothing is checked here.
        /// </summary>
        public void MoveParty( MovePartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.MoveParty, requestData, timeout );
        }

        /// <summary>
        /// NameOrder and NameParty return nothing, while NewOrder, NewParty and NewTab below each
        /// return their own reply type.
        /// </summary>
        public void NameOrder( NameOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.NameOrder, requestData, timeout );
        }

        public void NameParty( NamePartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.NameParty, requestData, timeout );
        }

        /// <summary>
        /// The NewOrderReply is returned unchanged, and it is the only result of this call that
        /// reaches the caller.
        /// </summary>
        public NewOrderReply NewOrder( NewOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<NewOrderReply>( (ushort) Request.NewOrder, requestData, timeout );
        }

        public NewPartyReply NewParty( NewPartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<NewPartyReply>( (ushort) Request.NewParty, requestData, timeout );
        }

        /// <summary>
        /// NewTab reads a NewTabReply; compare OpenTable below, which reads an OpenTabReply.
        /// </summary>
        public NewTabReply NewTab( NewTabRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<NewTabReply>( (ushort) Request.NewTab, requestData, timeout );
        }

        /// <summary>
        /// OpenCashDrawer returns nothing, so the return value gives the caller no sign of the
        /// outcome.
        /// </summary>
        public void OpenCashDrawer( OpenCashDrawerRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.OpenCashDrawer, requestData, timeout );
        }

        /// <summary>
        /// OpenStations and CloseStations are separate ids with separate request types, and neither
        /// returns a reply.
        /// </summary>
        public void OpenStations( OpenStationsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.OpenStations, requestData, timeout );
        }

        /// <summary>
        /// OpenTable's reply is read as OpenTabReply, so the type argument and the declared return
        /// type must stay the same type.
        /// </summary>
        public OpenTabReply OpenTable( OpenTableRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OpenTabReply>( (ushort) Request.OpenTable, requestData, timeout );
        }

        public OrderComboReply OrderCombo( OrderComboRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OrderComboReply>( (ushort) Request.OrderCombo, requestData, timeout );
        }

        /// <summary>
        /// OrderGiftCard names OrderGiftCardReply as its type argument and returns it as it comes.
        /// </summary>
        public OrderGiftCardReply OrderGiftCard( OrderGiftCardRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OrderGiftCardReply>( (ushort) Request.OrderGiftCard, requestData, timeout );
        }

        /// <summary>
        /// Like the other Order* calls here, OrderItems names its own reply type and returns that
        /// reply unchanged.
        /// </summary>
        public OrderItemsReply OrderItems( OrderItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OrderItemsReply>( (ushort) Request.OrderItems, requestData, timeout );
        }

        public OrderModifiersReply OrderModifiers( OrderModifiersRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OrderModifiersReply>( (ushort) Request.OrderModifiers, requestData, timeout );
        }

        public void OverrideOrderConfirmationDisplay( OverrideOrderConfirmationDisplayRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.OverrideOrderConfirmationDisplay, requestData, timeout );
        }

        /// <summary>
        /// PrintOrder sends the request and returns nothing, so no print outcome comes back through
        /// its return value.
        /// </summary>
        public void PrintOrder( PrintOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.PrintOrder, requestData, timeout );
        }

        public void ProcessFutureDateOrder( ProcessFutureDateOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ProcessFutureDateOrder, requestData, timeout );
        }

        /// <summary>
        /// PromoteLocationSettings is virtual, so a subclass may replace the forwarding; inside
        /// such an override, base.PromoteLocationSettings still reaches this version.
        /// </summary>
        public virtual void PromoteLocationSettings( PromoteLocationSettingsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.PromoteLocationSettings, requestData, timeout );
        }

        /// <summary>
        /// ReassignCashDrawer returns nothing, unlike AssignCashDrawer, which returns an
        /// AssignCashDrawerReply.
        /// </summary>
        public void ReassignCashDrawer( ReassignCashDrawerRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReassignCashDrawer, requestData, timeout );
        }

        public void RecallKitchenOrder( RecallKitchenOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RecallKitchenOrder, requestData, timeout );
        }

        /// <summary>
        /// ReceiveFile forwards only what the request object carries under the ReceiveFile id and
        /// returns nothing.
        /// </summary>
        public void ReceiveFile( ReceiveFileRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReceiveFile, requestData, timeout );
        }

        /// <summary>
        /// An override that calls base.RedeemLoyaltyAward once still sends exactly one request,
        /// because this body makes a single InvokeRequest call.
        /// </summary>
        public virtual void RedeemLoyaltyAward( RedeemLoyaltyAwardRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RedeemLoyaltyAward, requestData, timeout );
        }

        public virtual void RedeemSingleUsePromotionCode( RedeemSingleUsePromotionCodeRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RedeemSingleUsePromotionCode, requestData, timeout );
        }

        public void ReleaseItems( ReleaseItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReleaseItems, requestData, timeout );
        }

        public void RemoveDiscounts( RemoveDiscountsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemoveDiscounts, requestData, timeout );
        }

        public void RemoveDonations( RemoveDonationsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemoveDonations, requestData, timeout );
        }

        public virtual void RemoveHouseAccountSale( RemoveHouseAccountSaleRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemoveHouseAccountSale, requestData, timeout );
        }

        public void RemoveItems( RemoveItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemoveItems, requestData, timeout );
        }

        public virtual void RemoveLoyaltyActivity( RemoveLoyaltyActivityRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemoveLoyaltyActivity, requestData, timeout );
        }

        /// <summary>
        /// Of the Remove* calls, only RemoveModifiers and RemovePaymentAdjustments return a reply;
        /// the rest are void.
        /// </summary>
        public virtual RemoveModifiersReply RemoveModifiers( RemoveModifiersRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<RemoveModifiersReply>( (ushort) Request.RemoveModifiers, requestData, timeout );
        }

        /// <summary>
        /// RemoveOrderDeposits and ReverseOrderDeposit use different ids and request types, and
        /// neither returns a reply.
        /// </summary>
        public void RemoveOrderDeposits( RemoveOrderDepositsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemoveOrderDeposits, requestData, timeout );
        }

        public void RemovePartyFromWaitList( RemovePartyFromWaitListRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemovePartyFromWaitList, requestData, timeout );
        }

        /// <summary>
        /// The full RemovePaymentAdjustmentsReply is returned here, whereas AdjustPayment hands
        /// back only an integer result.
        /// </summary>
        public RemovePaymentAdjustmentsReply RemovePaymentAdjustments( RemovePaymentAdjustmentsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<RemovePaymentAdjustmentsReply>( (ushort) Request.RemovePaymentAdjustments, requestData, timeout );
        }

        public void RemovePayments( RemovePaymentsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemovePayments, requestData, timeout );
        }

        public void RemovePromotions( RemovePromotionsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemovePromotions, requestData, timeout );
        }

        public void RemoveSurcharges( RemoveSurchargesRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RemoveSurcharges, requestData, timeout );
        }

        public void ReopenOrder( ReopenOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReopenOrder, requestData, timeout );
        }

        /// <summary>
        /// RepeatCombos and RepeatItems are separate ids, and what to repeat is carried only inside
        /// each request.
        /// </summary>
        public void RepeatCombos( RepeatCombosRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RepeatCombos, requestData, timeout );
        }

        public void RepeatItems( RepeatItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RepeatItems, requestData, timeout );
        }

        public virtual void ReplaceCustomerCard( ReplaceCustomerCardRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReplaceCustomerCard, requestData, timeout );
        }

        public void ReplaceItem( ReplaceItemRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReplaceItem, requestData, timeout );
        }

        /// <summary>
        /// Report is virtual and returns a ReportReply, so an override must return that type as
        /// well.
        /// </summary>
        public virtual ReportReply Report( ReportRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<ReportReply>( (ushort) Request.Report, requestData, timeout );
        }

        /// <summary>
        /// The method name and message id are ReportCardTransactionProcessed, but the request type
        /// is CardTransactionProcessedRequest. These three must be kept paired when any of them
        /// changes.
        /// </summary>
        public virtual void ReportCardTransactionProcessed( CardTransactionProcessedRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReportCardTransactionProcessed, requestData, timeout );
        }

        /// <summary>
        /// ReportMaintenanceServiceError and ReportStateError below are both virtual and void, and
        /// each sends only its request.
        /// </summary>
        public virtual void ReportMaintenanceServiceError( ReportMaintenanceServiceErrorRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReportMaintenanceServiceError, requestData, timeout );
        }

        public virtual void ReportStateError( ReportStateErrorRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReportStateError, requestData, timeout );
        }

        /// <summary>
        /// ReroutePrinter is void, but ReroutePrintJob just below returns a reply; the two differ
        /// in both id and return type.
        /// </summary>
        public void ReroutePrinter( ReroutePrinterRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReroutePrinter, requestData, timeout );
        }

        public ReroutePrintJobReply ReroutePrintJob( ReroutePrintJobRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<ReroutePrintJobReply>( (ushort) Request.ReroutePrintJob, requestData, timeout );
        }

        /// <summary>
        /// RerouteKitchenDisplay and RerouteKitchenQueue use separate ids, and neither returns a
        /// reply.
        /// </summary>
        public void RerouteKitchenDisplay( RerouteKitchenDisplayRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RerouteKitchenDisplay, requestData, timeout );
        }

        public void RerouteKitchenQueue( RerouteKitchenQueueRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RerouteKitchenQueue, requestData, timeout );
        }

        public void ReverseOrderDeposit( ReverseOrderDepositRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.ReverseOrderDeposit, requestData, timeout );
        }

        /// <summary>
        /// The default timeout here is ONE_HOUR rather than ONE_MINUTE, the only differing default
        /// in these calls. A caller that passes its own timeout overrides either default.
        /// </summary>
        public void RunScheduledItem( RunScheduledItemRequest request, int timeout = ONE_HOUR )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RunScheduledItem, requestData, timeout );
        }

        public virtual void RushKitchenOrder( RushKitchenOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.RushKitchenOrder, requestData, timeout );
        }

        public void SaveCardToParty( SaveCardToPartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SaveCardToParty, requestData, timeout );
        }

        public void SaveFingerprintConsent( SaveFingerprintConsentRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SaveFingerprintConsent, requestData, timeout );
        }

        public void SaveTab( SaveTabRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SaveTab, requestData, timeout );
        }

        public void SeatParty( SeatPartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SeatParty, requestData, timeout );
        }

        /// <summary>
        /// SendCustomerPasswordKey wraps a request type and returns nothing, unlike
        /// SendUserPasswordKey below, which wraps a UserPasswordResetInfo and returns an integer.
        /// </summary>
        public void SendCustomerPasswordKey( SendCustomerPasswordKeyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SendCustomerPasswordKey, requestData, timeout );
        }

        public void SendEmailTemplate( SendEmailTemplateRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SendEmailTemplate, requestData, timeout );
        }

        /// <summary>
        /// SendOrder, SendOrderItems and SendWithDestination are separate ids, and each returns
        /// nothing.
        /// </summary>
        public void SendOrder( SendOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SendOrder, requestData, timeout );
        }

        public virtual void SendOrderConfirmation( SendOrderConfirmationRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SendOrderConfirmation, requestData, timeout );
        }

        public void SendOrderItems( SendOrderItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SendOrderItems, requestData, timeout );
        }

        public void SendParty( SendPartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SendParty, requestData, timeout );
        }

        /// <summary>
        /// SendReminderEmail is the only Send* call here that returns its full reply.
        /// </summary>
        public SendReminderEmailReply SendReminderEmail( SendReminderEmailRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<SendReminderEmailReply>( (ushort) Request.SendReminderEmail, requestData, timeout );
        }

        public void SendUserAccountDetails( SendUserAccountDetailsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SendUserAccountDetails, requestData, timeout );
        }

        /// <summary>
        /// The argument is a UserPasswordResetInfo rather than a request type, and it is wrapped
        /// directly in RequestData.
        /// </summary>
        public int SendUserPasswordKey( UserPasswordResetInfo resetInfo, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( resetInfo );
            // Only the integer _requestResult of the SendUserPasswordKeyReply is returned. If
            // InvokeRequest yielded null, reading the field would throw a NullReferenceException
            // here.
            return base.InvokeRequest<SendUserPasswordKeyReply>( (ushort) Request.SendUserPasswordKey, requestData, timeout )._requestResult;
        }

        public void SendWithDestination( SendWithDestinationRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SendWithDestination, requestData, timeout );
        }

        public void SetDeliveryOrder( SetDeliveryOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetDeliveryOrder, requestData, timeout );
        }

        public void SetEmployeeCredential( SetEmployeeCredentialRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetEmployeeCredential, requestData, timeout );
        }

        /// <summary>
        /// SetFutureOrder and SetFutureOrderParameters use separate ids and request types, and both
        /// are void.
        /// </summary>
        public void SetFutureOrder( SetFutureOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetFutureOrder, requestData, timeout );
        }

        public void SetFutureOrderParameters( SetFutureOrderParametersRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetFutureOrderParameters, requestData, timeout );
        }

        public void SetGuestCount( SetGuestCountRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetGuestCount, requestData, timeout );
        }

        public void SetItemNote( SetItemNoteRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetItemNote, requestData, timeout );
        }

        /// <summary>
        /// SetLogin returns nothing, so the result of the login change is not read back here.
        /// </summary>
        public void SetLogin( SetLoginRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetLogin, requestData, timeout );
        }

        public void SetOrderDestination( SetOrderDestinationRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetOrderDestination, requestData, timeout );
        }

        public void SetPartyContactData( SetPartyContactDataRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetPartyContactData, requestData, timeout );
        }

        public void SetSection( SetSectionRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetSection, requestData, timeout );
        }

        public void SetTaxExempt( SetTaxExemptRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SetTaxExempt, requestData, timeout );
        }

        /// <summary>
        /// SplitOrderItem is void, and CombineSplitOrderItem sends under its own id with its own
        /// request type.
        /// </summary>
        public void SplitOrderItem( SplitOrderItemRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.SplitOrderItem, requestData, timeout );
        }

        /// <summary>
        /// StartBreak returns nothing, like EndBreak; the two use separate ids and separate request
        /// types.
        /// </summary>
        public void StartBreak( StartBreakRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) Request.StartBreak, requestData, timeout );
        }
    }
}
