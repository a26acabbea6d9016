namespace Syrator.Gift.Givex.GivexSoapApi {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://gapi.givex.com/1.0/binding_trans", ConfigurationName="GivexSoapApi.transPortType")]
    public interface transPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="GetBalance", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="GetBalance", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetBalanceResponse GetBalance(GetBalanceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="GetHistory", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="GetHistory", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetHistoryResponse GetHistory(GetHistoryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Redeem", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Redeem", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RedeemResponse1 Redeem(RedeemRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="RedeemForced", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="RedeemForced", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RedeemForcedResponse1 RedeemForced(RedeemForcedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CashBack", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CashBack", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CashBackResponse1 CashBack(CashBackRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CashBackForced", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CashBackForced", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CashBackForcedResponse1 CashBackForced(CashBackForcedRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PreAuth", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PreAuth", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PreAuthResponse1 PreAuth(PreAuthRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PostAuth", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PostAuth", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PostAuthResponse1 PostAuth(PostAuthRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Register", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Register", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RegisterResponse1 Register(RegisterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Activate", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Activate", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ActivateResponse1 Activate(ActivateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Increment", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Increment", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IncrementResponse1 Increment(IncrementRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Adjust", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Adjust", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AdjustResponse1 Adjust(AdjustRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="MerchandiseCredit", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="MerchandiseCredit", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        MerchandiseCreditResponse1 MerchandiseCredit(MerchandiseCreditRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Cancel", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Cancel", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CancelResponse1 Cancel(CancelRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Reversal", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Reversal", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReversalResponse1 Reversal(ReversalRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PointsIssue", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PointsIssue", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PointsIssueResponse1 PointsIssue(PointsIssueRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PointsRedeem", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PointsRedeem", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PointsRedeemResponse1 PointsRedeem(PointsRedeemRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PointsCancel", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PointsCancel", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PointsCancelResponse1 PointsCancel(PointsCancelRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="BalanceTransfer", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="BalanceTransfer", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        BalanceTransferResponse1 BalanceTransfer(BalanceTransferRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="TerminalRegister", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="TerminalRegister", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TerminalRegisterResponse TerminalRegister(TerminalRegisterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CashOut", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CashOut", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CashOutResponse1 CashOut(CashOutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="VerifyCustomer", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="VerifyCustomer", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        VerifyCustomerResponse VerifyCustomer(VerifyCustomerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CWSNewAccount", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CWSNewAccount", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSNewAccountResponse1 CWSNewAccount(CWSNewAccountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CWSUpdateAccount", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CWSUpdateAccount", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSUpdateAccountResponse1 CWSUpdateAccount(CWSUpdateAccountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CWSVerifyLogin", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CWSVerifyLogin", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSVerifyLoginResponse1 CWSVerifyLogin(CWSVerifyLoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CWSAccountCardList", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CWSAccountCardList", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSAccountCardListResponse1 CWSAccountCardList(CWSAccountCardListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CWSLostCard", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CWSLostCard", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSLostCardResponse1 CWSLostCard(CWSLostCardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="AccountInfo", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="AccountInfo", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSAccountInfoResponse1 CWSAccountInfo(CWSAccountInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="AddCard", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="AddCard", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSAddCardResponse1 CWSAddCard(CWSAddCardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="RemoveCard", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="RemoveCard", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSRemoveCardResponse1 CWSRemoveCard(CWSRemoveCardRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="UpdatePassword", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="UpdatePassword", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSUpdatePasswordResponse1 CWSUpdatePassword(CWSUpdatePasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="ResetPassword", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="ResetPassword", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSResetPasswordResponse1 CWSResetPassword(CWSResetPasswordRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="GiftCardOrder", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="GiftCardOrder", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSGiftCardOrderResponse CWSGiftCardOrder(CWSGiftCardOrderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="EcertOrder", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="EcertOrder", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSEcertOrderResponse CWSEcertOrder(CWSEcertOrderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CancelOrder", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CancelOrder", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSCancelOrderResponse1 CWSCancelOrder(CWSCancelOrderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Login", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Login", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSLoginResponse1 CWSLogin(CWSLoginRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Logout", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="Logout", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CWSLogoutResponse1 CWSLogout(CWSLogoutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="GetVersion", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="GetVersion", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVersionResponse GetVersion(GetVersionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="GetDescription", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="GetDescription", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetDescriptionResponse GetDescription(GetDescriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PackageIssuance", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PackageIssuance", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PackageIssuanceResponse1 PackageIssuance(PackageIssuanceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PackageItemRedemption", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PackageItemRedemption", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PackageItemRedemptionResponse1 PackageItemRedemption(PackageItemRedemptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PackageBalance", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PackageBalance", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PackageBalanceResponse PackageBalance(PackageBalanceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PackageAdjustment", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PackageAdjustment", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PackageAdjustmentResponse1 PackageAdjustment(PackageAdjustmentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="CertificateGrouping", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="CertificateGrouping", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CertificateGroupingResponse1 CertificateGrouping(CertificateGroupingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PackageCancel", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PackageCancel", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PackageCancelResponse1 PackageCancel(PackageCancelRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PackageReversal", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PackageReversal", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PackageReversalResponse1 PackageReversal(PackageReversalRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="ExchangeRate", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="ExchangeRate", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExchangeRateResponse1 ExchangeRate(ExchangeRateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="PointsRedemptionHistory", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="PointsRedemptionHistory", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PointsRedemptionHistoryResponse1 PointsRedemptionHistory(PointsRedemptionHistoryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="AccountLookup", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="AccountLookup", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AccountLookupResponse1 AccountLookup(AccountLookupRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="AccountUpdate", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GivexFaultMessage), Action="AccountUpdate", Name="GivexFaultMessage", Namespace="https://gapi.givex.com/1.0/types_global")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AccountUpdateResponse1 AccountUpdate(AccountUpdateRequest request);
    }
}
