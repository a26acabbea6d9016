using Syrator.Foundation;
using Syrator.Foundation.Messages;
using Pos.InStoreClientService.Message;
using Pos.Security;

namespace Pos.InStoreClientServiceProxy
{
    public partial class PosServiceProxy : Proxy, IPosService
    {
        public NewHouseAccountReply NewHouseAccount( NewHouseAccountRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<NewHouseAccountReply>( (ushort) MessageIds.NewHouseAccountId, requestData, timeout );
        }

        public void MoveItems( MoveItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.MoveItemsId, requestData, timeout );
        }

        public void MoveParty( MovePartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.MovePartyId, requestData, timeout );
        }

        public void NameOrder( NameOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.NameOrderId, requestData, timeout );
        }

        public void NameParty( NamePartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.NamePartyId, requestData, timeout );
        }

        public NewOrderReply NewOrder( NewOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<NewOrderReply>( (ushort) MessageIds.NewOrderId, requestData, timeout );
        }

        public NewPartyReply NewParty( NewPartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<NewPartyReply>( (ushort) MessageIds.NewPartyId, requestData, timeout );
        }

        public NewTabReply NewTab( NewTabRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<NewTabReply>( (ushort) MessageIds.NewTabId, requestData, timeout );
        }

        public void OpenCashDrawer( OpenCashDrawerRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.OpenCashDrawerId, requestData, timeout );
        }

        public void OpenStations( OpenStationsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.OpenStationsId, requestData, timeout );
        }

        public OpenTabReply OpenTable( OpenTableRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OpenTabReply>( (ushort) MessageIds.OpenTableId, requestData, timeout );
        }

        public OrderComboReply OrderCombo( OrderComboRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OrderComboReply>( (ushort) MessageIds.OrderComboId, requestData, timeout );
        }

        public OrderGiftCardReply OrderGiftCard( OrderGiftCardRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OrderGiftCardReply>( (ushort) MessageIds.OrderGiftCardId, requestData, timeout );
        }

        public OrderItemsReply OrderItems( OrderItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OrderItemsReply>( (ushort) MessageIds.OrderItemsId, requestData, timeout );
        }

        public OrderModifiersReply OrderModifiers( OrderModifiersRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<OrderModifiersReply>( (ushort) MessageIds.OrderModifiersId, requestData, timeout );
        }

        public void OverrideOrderConfirmationDisplay( OverrideOrderConfirmationDisplayRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.OverrideOrderConfirmationDisplayId, requestData, timeout );
        }

        public void PrintOrder( PrintOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.PrintOrderId, requestData, timeout );
        }

        public void ProcessFutureDateOrder( ProcessFutureDateOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ProcessFutureDateOrderId, requestData, timeout );
        }

        public virtual void PromoteLocationSettings( PromoteLocationSettingsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.PromoteLocationSettingsId, requestData, timeout );
        }

        public void ReassignCashDrawer( ReassignCashDrawerRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReassignCashDrawerId, requestData, timeout );
        }

        public void RecallKitchenOrder( RecallKitchenOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RecallKitchenOrderId, requestData, timeout );
        }

        public void ReceiveFile( ReceiveFileRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReceiveFileId, requestData, timeout );
        }

        public virtual void RedeemLoyaltyAward( RedeemLoyaltyAwardRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RedeemLoyaltyAwardId, requestData, timeout );
        }

        public virtual void RedeemSingleUsePromotionCode( RedeemSingleUsePromotionCodeRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RedeemSingleUsePromotionCodeId, requestData, timeout );
        }

        public void ReleaseItems( ReleaseItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReleaseItemsId, requestData, timeout );
        }

        public void RemoveDiscounts( RemoveDiscountsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemoveDiscountsId, requestData, timeout );
        }

        public void RemoveDonations( RemoveDonationsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemoveDonationsId, requestData, timeout );
        }

        public virtual void RemoveHouseAccountSale( RemoveHouseAccountSaleRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemoveHouseAccountSaleId, requestData, timeout );
        }

        public void RemoveItems( RemoveItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemoveItemsId, requestData, timeout );
        }

        public virtual void RemoveLoyaltyActivity( RemoveLoyaltyActivityRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemoveLoyaltyActivityId, requestData, timeout );
        }

        public virtual RemoveModifiersReply RemoveModifiers( RemoveModifiersRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<RemoveModifiersReply>( (ushort) MessageIds.RemoveModifiersId, requestData, timeout );
        }

        public void RemoveOrderDeposits( RemoveOrderDepositsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemoveOrderDepositsId, requestData, timeout );
        }

        public void RemovePartyFromWaitList( RemovePartyFromWaitListRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemovePartyFromWaitListId, requestData, timeout );
        }

        public RemovePaymentAdjustmentsReply RemovePaymentAdjustments( RemovePaymentAdjustmentsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<RemovePaymentAdjustmentsReply>( (ushort) MessageIds.RemovePaymentAdjustmentsId, requestData, timeout );
        }

        public void RemovePayments( RemovePaymentsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemovePaymentsId, requestData, timeout );
        }

        public void RemovePromotions( RemovePromotionsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemovePromotionsId, requestData, timeout );
        }

        public void RemoveSurcharges( RemoveSurchargesRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RemoveSurchargesId, requestData, timeout );
        }

        public void ReopenOrder( ReopenOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReopenOrderId, requestData, timeout );
        }

        public void RepeatCombos( RepeatCombosRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RepeatCombosId, requestData, timeout );
        }

        public void RepeatItems( RepeatItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RepeatItemsId, requestData, timeout );
        }

        public virtual void ReplaceCustomerCard( ReplaceCustomerCardRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReplaceCustomerCardId, requestData, timeout );
        }

        public void ReplaceItem( ReplaceItemRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReplaceItemId, requestData, timeout );
        }

        public virtual ReportReply Report( ReportRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<ReportReply>( (ushort) MessageIds.ReportId, requestData, timeout );
        }

        public virtual void ReportCardTransactionProcessed( CardTransactionProcessedRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReportCardTransactionProcessedId, requestData, timeout );
        }

        public virtual void ReportMaintenanceServiceError( ReportMaintenanceServiceErrorRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReportMaintenanceServiceErrorId, requestData, timeout );
        }

        public virtual void ReportStateError( ReportStateErrorRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReportStateErrorId, requestData, timeout );
        }

        public void ReroutePrinter( ReroutePrinterRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReroutePrinterId, requestData, timeout );
        }

        public ReroutePrintJobReply ReroutePrintJob( ReroutePrintJobRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<ReroutePrintJobReply>( (ushort) MessageIds.ReroutePrintJobId, requestData, timeout );
        }

        public void RerouteKitchenDisplay( RerouteKitchenDisplayRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RerouteKitchenDisplayId, requestData, timeout );
        }

        public void RerouteKitchenQueue( RerouteKitchenQueueRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RerouteKitchenQueueId, requestData, timeout );
        }

        public void ReverseOrderDeposit( ReverseOrderDepositRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.ReverseOrderDepositId, requestData, timeout );
        }

        public void RunScheduledItem( RunScheduledItemRequest request, int timeout = ONE_HOUR )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RunScheduledItemId, requestData, timeout );
        }

        public virtual void RushKitchenOrder( RushKitchenOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.RushKitchenOrderId, requestData, timeout );
        }

        public void SaveCardToParty( SaveCardToPartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SaveCardToPartyId, requestData, timeout );
        }

        public void SaveFingerprintConsent( SaveFingerprintConsentRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SaveFingerprintConsentId, requestData, timeout );
        }

        public void SaveTab( SaveTabRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SaveTabId, requestData, timeout );
        }

        public void SeatParty( SeatPartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SeatPartyId, requestData, timeout );
        }

        public void SendCustomerPasswordKey( SendCustomerPasswordKeyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SendCustomerPasswordKeyId, requestData, timeout );
        }

        public void SendEmailTemplate( SendEmailTemplateRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SendEmailTemplateId, requestData, timeout );
        }

        public void SendOrder( SendOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SendOrderId, requestData, timeout );
        }

        public virtual void SendOrderConfirmation( SendOrderConfirmationRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SendOrderConfirmationId, requestData, timeout );
        }

        public void SendOrderItems( SendOrderItemsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SendOrderItemsId, requestData, timeout );
        }

        public void SendParty( SendPartyRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SendPartyId, requestData, timeout );
        }

        public SendReminderEmailReply SendReminderEmail( SendReminderEmailRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            return base.InvokeRequest<SendReminderEmailReply>( (ushort) MessageIds.SendReminderEmailId, requestData, timeout );
        }

        public void SendUserAccountDetails( SendUserAccountDetailsRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SendUserAccountDetailsId, requestData, timeout );
        }

        public int SendUserPasswordKey( UserPasswordResetInfo resetInfo, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( resetInfo );
            return base.InvokeRequest<SendUserPasswordKeyReply>( (ushort) MessageIds.SendUserPasswordKeyId, requestData, timeout )._requestResult;
        }

        public void SendWithDestination( SendWithDestinationRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SendWithDestinationId, requestData, timeout );
        }

        public void SetDeliveryOrder( SetDeliveryOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetDeliveryOrderId, requestData, timeout );
        }

        public void SetEmployeeCredential( SetEmployeeCredentialRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetEmployeeCredentialId, requestData, timeout );
        }

        public void SetFutureOrder( SetFutureOrderRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetFutureOrderId, requestData, timeout );
        }

        public void SetFutureOrderParameters( SetFutureOrderParametersRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetFutureOrderParametersId, requestData, timeout );
        }

        public void SetGuestCount( SetGuestCountRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetGuestCountId, requestData, timeout );
        }

        public void SetItemNote( SetItemNoteRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetItemNoteId, requestData, timeout );
        }

        public void SetLogin( SetLoginRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetLoginId, requestData, timeout );
        }

        public void SetOrderDestination( SetOrderDestinationRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetOrderDestinationId, requestData, timeout );
        }

        public void SetPartyContactData( SetPartyContactDataRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetPartyContactDataId, requestData, timeout );
        }

        public void SetSection( SetSectionRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetSectionId, requestData, timeout );
        }

        public void SetTaxExempt( SetTaxExemptRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SetTaxExemptId, requestData, timeout );
        }

        public void SplitOrderItem( SplitOrderItemRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.SplitOrderItemId, requestData, timeout );
        }

        public void StartBreak( StartBreakRequest request, int timeout = ONE_MINUTE )
        {   
            var requestData = new RequestData( request );
            base.InvokeRequest( (ushort) MessageIds.StartBreakId, requestData, timeout );
        }
    }
}
