#pragma warning disable 1591

namespace Syrator.Gift.Givex.GivexSoapApi {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class transPortTypeClient : System.ServiceModel.ClientBase<transPortType>, transPortType {
        public transPortTypeClient() {
        }
        
        public transPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public transPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public transPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public transPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetBalanceResponse transPortType.GetBalance(GetBalanceRequest request) {
            return base.Channel.GetBalance(request);
        }
        
        public Balance GetBalance(GetBalance GetBalance1) {
            GetBalanceRequest inValue = new GetBalanceRequest();
            inValue.GetBalance = GetBalance1;
            GetBalanceResponse retVal = ((transPortType)(this)).GetBalance(inValue);
            return retVal.Balance;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetHistoryResponse transPortType.GetHistory(GetHistoryRequest request) {
            return base.Channel.GetHistory(request);
        }
        
        public History GetHistory(GetHistory GetHistory1) {
            GetHistoryRequest inValue = new GetHistoryRequest();
            inValue.GetHistory = GetHistory1;
            GetHistoryResponse retVal = ((transPortType)(this)).GetHistory(inValue);
            return retVal.History;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RedeemResponse1 transPortType.Redeem(RedeemRequest request) {
            return base.Channel.Redeem(request);
        }
        
        public RedeemResponse Redeem(Redeem Redeem1) {
            RedeemRequest inValue = new RedeemRequest();
            inValue.Redeem = Redeem1;
            RedeemResponse1 retVal = ((transPortType)(this)).Redeem(inValue);
            return retVal.RedeemResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RedeemForcedResponse1 transPortType.RedeemForced(RedeemForcedRequest request) {
            return base.Channel.RedeemForced(request);
        }
        
        public RedeemForcedResponse RedeemForced(RedeemForced RedeemForced1) {
            RedeemForcedRequest inValue = new RedeemForcedRequest();
            inValue.RedeemForced = RedeemForced1;
            RedeemForcedResponse1 retVal = ((transPortType)(this)).RedeemForced(inValue);
            return retVal.RedeemForcedResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CashBackResponse1 transPortType.CashBack(CashBackRequest request) {
            return base.Channel.CashBack(request);
        }
        
        public CashBackResponse CashBack(CashBack CashBack1) {
            CashBackRequest inValue = new CashBackRequest();
            inValue.CashBack = CashBack1;
            CashBackResponse1 retVal = ((transPortType)(this)).CashBack(inValue);
            return retVal.CashBackResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CashBackForcedResponse1 transPortType.CashBackForced(CashBackForcedRequest request) {
            return base.Channel.CashBackForced(request);
        }
        
        public CashBackForcedResponse CashBackForced(CashBackForced CashBackForced1) {
            CashBackForcedRequest inValue = new CashBackForcedRequest();
            inValue.CashBackForced = CashBackForced1;
            CashBackForcedResponse1 retVal = ((transPortType)(this)).CashBackForced(inValue);
            return retVal.CashBackForcedResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PreAuthResponse1 transPortType.PreAuth(PreAuthRequest request) {
            return base.Channel.PreAuth(request);
        }
        
        public PreAuthResponse PreAuth(PreAuth PreAuth1) {
            PreAuthRequest inValue = new PreAuthRequest();
            inValue.PreAuth = PreAuth1;
            PreAuthResponse1 retVal = ((transPortType)(this)).PreAuth(inValue);
            return retVal.PreAuthResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PostAuthResponse1 transPortType.PostAuth(PostAuthRequest request) {
            return base.Channel.PostAuth(request);
        }
        
        public PostAuthResponse PostAuth(PostAuth PostAuth1) {
            PostAuthRequest inValue = new PostAuthRequest();
            inValue.PostAuth = PostAuth1;
            PostAuthResponse1 retVal = ((transPortType)(this)).PostAuth(inValue);
            return retVal.PostAuthResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RegisterResponse1 transPortType.Register(RegisterRequest request) {
            return base.Channel.Register(request);
        }
        
        public RegisterResponse Register(Register Register1) {
            RegisterRequest inValue = new RegisterRequest();
            inValue.Register = Register1;
            RegisterResponse1 retVal = ((transPortType)(this)).Register(inValue);
            return retVal.RegisterResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ActivateResponse1 transPortType.Activate(ActivateRequest request) {
            return base.Channel.Activate(request);
        }
        
        public ActivateResponse Activate(Activate Activate1) {
            ActivateRequest inValue = new ActivateRequest();
            inValue.Activate = Activate1;
            ActivateResponse1 retVal = ((transPortType)(this)).Activate(inValue);
            return retVal.ActivateResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IncrementResponse1 transPortType.Increment(IncrementRequest request) {
            return base.Channel.Increment(request);
        }
        
        public IncrementResponse Increment(Increment Increment1) {
            IncrementRequest inValue = new IncrementRequest();
            inValue.Increment = Increment1;
            IncrementResponse1 retVal = ((transPortType)(this)).Increment(inValue);
            return retVal.IncrementResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AdjustResponse1 transPortType.Adjust(AdjustRequest request) {
            return base.Channel.Adjust(request);
        }
        
        public AdjustResponse Adjust(Adjust Adjust1) {
            AdjustRequest inValue = new AdjustRequest();
            inValue.Adjust = Adjust1;
            AdjustResponse1 retVal = ((transPortType)(this)).Adjust(inValue);
            return retVal.AdjustResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MerchandiseCreditResponse1 transPortType.MerchandiseCredit(MerchandiseCreditRequest request) {
            return base.Channel.MerchandiseCredit(request);
        }
        
        public MerchandiseCreditResponse MerchandiseCredit(MerchandiseCredit MerchandiseCredit1) {
            MerchandiseCreditRequest inValue = new MerchandiseCreditRequest();
            inValue.MerchandiseCredit = MerchandiseCredit1;
            MerchandiseCreditResponse1 retVal = ((transPortType)(this)).MerchandiseCredit(inValue);
            return retVal.MerchandiseCreditResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CancelResponse1 transPortType.Cancel(CancelRequest request) {
            return base.Channel.Cancel(request);
        }
        
        public CancelResponse Cancel(Cancel Cancel1) {
            CancelRequest inValue = new CancelRequest();
            inValue.Cancel = Cancel1;
            CancelResponse1 retVal = ((transPortType)(this)).Cancel(inValue);
            return retVal.CancelResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReversalResponse1 transPortType.Reversal(ReversalRequest request) {
            return base.Channel.Reversal(request);
        }
        
        public ReversalResponse Reversal(Reversal Reversal1) {
            ReversalRequest inValue = new ReversalRequest();
            inValue.Reversal = Reversal1;
            ReversalResponse1 retVal = ((transPortType)(this)).Reversal(inValue);
            return retVal.ReversalResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PointsIssueResponse1 transPortType.PointsIssue(PointsIssueRequest request) {
            return base.Channel.PointsIssue(request);
        }
        
        public PointsIssueResponse PointsIssue(PointsIssue PointsIssue1) {
            PointsIssueRequest inValue = new PointsIssueRequest();
            inValue.PointsIssue = PointsIssue1;
            PointsIssueResponse1 retVal = ((transPortType)(this)).PointsIssue(inValue);
            return retVal.PointsIssueResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PointsRedeemResponse1 transPortType.PointsRedeem(PointsRedeemRequest request) {
            return base.Channel.PointsRedeem(request);
        }
        
        public PointsRedeemResponse PointsRedeem(PointsRedeem PointsRedeem1) {
            PointsRedeemRequest inValue = new PointsRedeemRequest();
            inValue.PointsRedeem = PointsRedeem1;
            PointsRedeemResponse1 retVal = ((transPortType)(this)).PointsRedeem(inValue);
            return retVal.PointsRedeemResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PointsCancelResponse1 transPortType.PointsCancel(PointsCancelRequest request) {
            return base.Channel.PointsCancel(request);
        }
        
        public PointsCancelResponse PointsCancel(PointsCancel PointsCancel1) {
            PointsCancelRequest inValue = new PointsCancelRequest();
            inValue.PointsCancel = PointsCancel1;
            PointsCancelResponse1 retVal = ((transPortType)(this)).PointsCancel(inValue);
            return retVal.PointsCancelResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BalanceTransferResponse1 transPortType.BalanceTransfer(BalanceTransferRequest request) {
            return base.Channel.BalanceTransfer(request);
        }
        
        public BalanceTransferResponse BalanceTransfer(BalanceTransfer BalanceTransfer1) {
            BalanceTransferRequest inValue = new BalanceTransferRequest();
            inValue.BalanceTransfer = BalanceTransfer1;
            BalanceTransferResponse1 retVal = ((transPortType)(this)).BalanceTransfer(inValue);
            return retVal.BalanceTransferResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TerminalRegisterResponse transPortType.TerminalRegister(TerminalRegisterRequest request) {
            return base.Channel.TerminalRegister(request);
        }
        
        public AttributeElement[] TerminalRegister(TerminalRegister TerminalRegister1) {
            TerminalRegisterRequest inValue = new TerminalRegisterRequest();
            inValue.TerminalRegister = TerminalRegister1;
            TerminalRegisterResponse retVal = ((transPortType)(this)).TerminalRegister(inValue);
            return retVal.TerminalRegisterResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CashOutResponse1 transPortType.CashOut(CashOutRequest request) {
            return base.Channel.CashOut(request);
        }
        
        public CashOutResponse CashOut(CashOut CashOut1) {
            CashOutRequest inValue = new CashOutRequest();
            inValue.CashOut = CashOut1;
            CashOutResponse1 retVal = ((transPortType)(this)).CashOut(inValue);
            return retVal.CashOutResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VerifyCustomerResponse transPortType.VerifyCustomer(VerifyCustomerRequest request) {
            return base.Channel.VerifyCustomer(request);
        }
        
        public Customer VerifyCustomer(VerifyCustomer VerifyCustomer1) {
            VerifyCustomerRequest inValue = new VerifyCustomerRequest();
            inValue.VerifyCustomer = VerifyCustomer1;
            VerifyCustomerResponse retVal = ((transPortType)(this)).VerifyCustomer(inValue);
            return retVal.Customer;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSNewAccountResponse1 transPortType.CWSNewAccount(CWSNewAccountRequest request) {
            return base.Channel.CWSNewAccount(request);
        }
        
        public CWSNewAccountResponse CWSNewAccount(CWSNewAccount CWSNewAccount1) {
            CWSNewAccountRequest inValue = new CWSNewAccountRequest();
            inValue.CWSNewAccount = CWSNewAccount1;
            CWSNewAccountResponse1 retVal = ((transPortType)(this)).CWSNewAccount(inValue);
            return retVal.CWSNewAccountResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSUpdateAccountResponse1 transPortType.CWSUpdateAccount(CWSUpdateAccountRequest request) {
            return base.Channel.CWSUpdateAccount(request);
        }
        
        public CWSUpdateAccountResponse CWSUpdateAccount(CWSUpdateAccount CWSUpdateAccount1) {
            CWSUpdateAccountRequest inValue = new CWSUpdateAccountRequest();
            inValue.CWSUpdateAccount = CWSUpdateAccount1;
            CWSUpdateAccountResponse1 retVal = ((transPortType)(this)).CWSUpdateAccount(inValue);
            return retVal.CWSUpdateAccountResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSVerifyLoginResponse1 transPortType.CWSVerifyLogin(CWSVerifyLoginRequest request) {
            return base.Channel.CWSVerifyLogin(request);
        }
        
        public CWSVerifyLoginResponse CWSVerifyLogin(CWSVerifyLogin CWSVerifyLogin1) {
            CWSVerifyLoginRequest inValue = new CWSVerifyLoginRequest();
            inValue.CWSVerifyLogin = CWSVerifyLogin1;
            CWSVerifyLoginResponse1 retVal = ((transPortType)(this)).CWSVerifyLogin(inValue);
            return retVal.CWSVerifyLoginResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSAccountCardListResponse1 transPortType.CWSAccountCardList(CWSAccountCardListRequest request) {
            return base.Channel.CWSAccountCardList(request);
        }
        
        public CWSAccountCardListResponse CWSAccountCardList(CWSAccountCardList CWSAccountCardList1) {
            CWSAccountCardListRequest inValue = new CWSAccountCardListRequest();
            inValue.CWSAccountCardList = CWSAccountCardList1;
            CWSAccountCardListResponse1 retVal = ((transPortType)(this)).CWSAccountCardList(inValue);
            return retVal.CWSAccountCardListResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSLostCardResponse1 transPortType.CWSLostCard(CWSLostCardRequest request) {
            return base.Channel.CWSLostCard(request);
        }
        
        public CWSLostCardResponse CWSLostCard(CWSLostCard CWSLostCard1) {
            CWSLostCardRequest inValue = new CWSLostCardRequest();
            inValue.CWSLostCard = CWSLostCard1;
            CWSLostCardResponse1 retVal = ((transPortType)(this)).CWSLostCard(inValue);
            return retVal.CWSLostCardResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSAccountInfoResponse1 transPortType.CWSAccountInfo(CWSAccountInfoRequest request) {
            return base.Channel.CWSAccountInfo(request);
        }
        
        public CWSAccountInfoResponse CWSAccountInfo(CWSAccountInfo CWSAccountInfo1) {
            CWSAccountInfoRequest inValue = new CWSAccountInfoRequest();
            inValue.CWSAccountInfo = CWSAccountInfo1;
            CWSAccountInfoResponse1 retVal = ((transPortType)(this)).CWSAccountInfo(inValue);
            return retVal.CWSAccountInfoResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSAddCardResponse1 transPortType.CWSAddCard(CWSAddCardRequest request) {
            return base.Channel.CWSAddCard(request);
        }
        
        public CWSAddCardResponse CWSAddCard(CWSAddCard CWSAddCard1) {
            CWSAddCardRequest inValue = new CWSAddCardRequest();
            inValue.CWSAddCard = CWSAddCard1;
            CWSAddCardResponse1 retVal = ((transPortType)(this)).CWSAddCard(inValue);
            return retVal.CWSAddCardResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSRemoveCardResponse1 transPortType.CWSRemoveCard(CWSRemoveCardRequest request) {
            return base.Channel.CWSRemoveCard(request);
        }
        
        public CWSRemoveCardResponse CWSRemoveCard(CWSRemoveCard CWSRemoveCard1) {
            CWSRemoveCardRequest inValue = new CWSRemoveCardRequest();
            inValue.CWSRemoveCard = CWSRemoveCard1;
            CWSRemoveCardResponse1 retVal = ((transPortType)(this)).CWSRemoveCard(inValue);
            return retVal.CWSRemoveCardResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSUpdatePasswordResponse1 transPortType.CWSUpdatePassword(CWSUpdatePasswordRequest request) {
            return base.Channel.CWSUpdatePassword(request);
        }
        
        public CWSUpdatePasswordResponse CWSUpdatePassword(CWSUpdatePassword CWSUpdatePassword1) {
            CWSUpdatePasswordRequest inValue = new CWSUpdatePasswordRequest();
            inValue.CWSUpdatePassword = CWSUpdatePassword1;
            CWSUpdatePasswordResponse1 retVal = ((transPortType)(this)).CWSUpdatePassword(inValue);
            return retVal.CWSUpdatePasswordResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSResetPasswordResponse1 transPortType.CWSResetPassword(CWSResetPasswordRequest request) {
            return base.Channel.CWSResetPassword(request);
        }
        
        public CWSResetPasswordResponse CWSResetPassword(CWSResetPassword CWSResetPassword1) {
            CWSResetPasswordRequest inValue = new CWSResetPasswordRequest();
            inValue.CWSResetPassword = CWSResetPassword1;
            CWSResetPasswordResponse1 retVal = ((transPortType)(this)).CWSResetPassword(inValue);
            return retVal.CWSResetPasswordResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSGiftCardOrderResponse transPortType.CWSGiftCardOrder(CWSGiftCardOrderRequest request) {
            return base.Channel.CWSGiftCardOrder(request);
        }
        
        public OrderInfoElement[] CWSGiftCardOrder(CWSGiftCardOrder CWSGiftCardOrder1) {
            CWSGiftCardOrderRequest inValue = new CWSGiftCardOrderRequest();
            inValue.CWSGiftCardOrder = CWSGiftCardOrder1;
            CWSGiftCardOrderResponse retVal = ((transPortType)(this)).CWSGiftCardOrder(inValue);
            return retVal.CWSGiftCardOrderResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSEcertOrderResponse transPortType.CWSEcertOrder(CWSEcertOrderRequest request) {
            return base.Channel.CWSEcertOrder(request);
        }
        
        public OrderCertInfoElement[] CWSEcertOrder(CWSEcertOrder CWSEcertOrder1) {
            CWSEcertOrderRequest inValue = new CWSEcertOrderRequest();
            inValue.CWSEcertOrder = CWSEcertOrder1;
            CWSEcertOrderResponse retVal = ((transPortType)(this)).CWSEcertOrder(inValue);
            return retVal.CWSEcertOrderResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSCancelOrderResponse1 transPortType.CWSCancelOrder(CWSCancelOrderRequest request) {
            return base.Channel.CWSCancelOrder(request);
        }
        
        public CWSCancelOrderResponse CWSCancelOrder(CWSCancelOrder CWSCancelOrder1) {
            CWSCancelOrderRequest inValue = new CWSCancelOrderRequest();
            inValue.CWSCancelOrder = CWSCancelOrder1;
            CWSCancelOrderResponse1 retVal = ((transPortType)(this)).CWSCancelOrder(inValue);
            return retVal.CWSCancelOrderResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSLoginResponse1 transPortType.CWSLogin(CWSLoginRequest request) {
            return base.Channel.CWSLogin(request);
        }
        
        public CWSLoginResponse CWSLogin(CWSLogin CWSLogin1) {
            CWSLoginRequest inValue = new CWSLoginRequest();
            inValue.CWSLogin = CWSLogin1;
            CWSLoginResponse1 retVal = ((transPortType)(this)).CWSLogin(inValue);
            return retVal.CWSLoginResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CWSLogoutResponse1 transPortType.CWSLogout(CWSLogoutRequest request) {
            return base.Channel.CWSLogout(request);
        }
        
        public CWSLogoutResponse CWSLogout(CWSLogout CWSLogout1) {
            CWSLogoutRequest inValue = new CWSLogoutRequest();
            inValue.CWSLogout = CWSLogout1;
            CWSLogoutResponse1 retVal = ((transPortType)(this)).CWSLogout(inValue);
            return retVal.CWSLogoutResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVersionResponse transPortType.GetVersion(GetVersionRequest request) {
            return base.Channel.GetVersion(request);
        }
        
        public Version GetVersion(GetVersion GetVersion1) {
            GetVersionRequest inValue = new GetVersionRequest();
            inValue.GetVersion = GetVersion1;
            GetVersionResponse retVal = ((transPortType)(this)).GetVersion(inValue);
            return retVal.Version;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDescriptionResponse transPortType.GetDescription(GetDescriptionRequest request) {
            return base.Channel.GetDescription(request);
        }
        
        public Description GetDescription(GetDescription GetDescription1) {
            GetDescriptionRequest inValue = new GetDescriptionRequest();
            inValue.GetDescription = GetDescription1;
            GetDescriptionResponse retVal = ((transPortType)(this)).GetDescription(inValue);
            return retVal.Description;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PackageIssuanceResponse1 transPortType.PackageIssuance(PackageIssuanceRequest request) {
            return base.Channel.PackageIssuance(request);
        }
        
        public PackageIssuanceResponse PackageIssuance(PackageIssuance PackageIssuance1) {
            PackageIssuanceRequest inValue = new PackageIssuanceRequest();
            inValue.PackageIssuance = PackageIssuance1;
            PackageIssuanceResponse1 retVal = ((transPortType)(this)).PackageIssuance(inValue);
            return retVal.PackageIssuanceResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PackageItemRedemptionResponse1 transPortType.PackageItemRedemption(PackageItemRedemptionRequest request) {
            return base.Channel.PackageItemRedemption(request);
        }
        
        public PackageItemRedemptionResponse PackageItemRedemption(PackageItemRedemption PackageItemRedemption1) {
            PackageItemRedemptionRequest inValue = new PackageItemRedemptionRequest();
            inValue.PackageItemRedemption = PackageItemRedemption1;
            PackageItemRedemptionResponse1 retVal = ((transPortType)(this)).PackageItemRedemption(inValue);
            return retVal.PackageItemRedemptionResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PackageBalanceResponse transPortType.PackageBalance(PackageBalanceRequest request) {
            return base.Channel.PackageBalance(request);
        }
        
        public PackageItemBalanceElement[] PackageBalance(PackageBalance PackageBalance1) {
            PackageBalanceRequest inValue = new PackageBalanceRequest();
            inValue.PackageBalance = PackageBalance1;
            PackageBalanceResponse retVal = ((transPortType)(this)).PackageBalance(inValue);
            return retVal.PackageBalanceResponse1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PackageAdjustmentResponse1 transPortType.PackageAdjustment(PackageAdjustmentRequest request) {
            return base.Channel.PackageAdjustment(request);
        }
        
        public PackageAdjustmentResponse PackageAdjustment(PackageAdjustment PackageAdjustment1) {
            PackageAdjustmentRequest inValue = new PackageAdjustmentRequest();
            inValue.PackageAdjustment = PackageAdjustment1;
            PackageAdjustmentResponse1 retVal = ((transPortType)(this)).PackageAdjustment(inValue);
            return retVal.PackageAdjustmentResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CertificateGroupingResponse1 transPortType.CertificateGrouping(CertificateGroupingRequest request) {
            return base.Channel.CertificateGrouping(request);
        }
        
        public CertificateGroupingResponse CertificateGrouping(CertificateGrouping CertificateGrouping1) {
            CertificateGroupingRequest inValue = new CertificateGroupingRequest();
            inValue.CertificateGrouping = CertificateGrouping1;
            CertificateGroupingResponse1 retVal = ((transPortType)(this)).CertificateGrouping(inValue);
            return retVal.CertificateGroupingResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PackageCancelResponse1 transPortType.PackageCancel(PackageCancelRequest request) {
            return base.Channel.PackageCancel(request);
        }
        
        public PackageCancelResponse PackageCancel(PackageCancel PackageCancel1) {
            PackageCancelRequest inValue = new PackageCancelRequest();
            inValue.PackageCancel = PackageCancel1;
            PackageCancelResponse1 retVal = ((transPortType)(this)).PackageCancel(inValue);
            return retVal.PackageCancelResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PackageReversalResponse1 transPortType.PackageReversal(PackageReversalRequest request) {
            return base.Channel.PackageReversal(request);
        }
        
        public PackageReversalResponse PackageReversal(PackageReversal PackageReversal1) {
            PackageReversalRequest inValue = new PackageReversalRequest();
            inValue.PackageReversal = PackageReversal1;
            PackageReversalResponse1 retVal = ((transPortType)(this)).PackageReversal(inValue);
            return retVal.PackageReversalResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExchangeRateResponse1 transPortType.ExchangeRate(ExchangeRateRequest request) {
            return base.Channel.ExchangeRate(request);
        }
        
        public ExchangeRateResponse ExchangeRate(ExchangeRate ExchangeRate1) {
            ExchangeRateRequest inValue = new ExchangeRateRequest();
            inValue.ExchangeRate = ExchangeRate1;
            ExchangeRateResponse1 retVal = ((transPortType)(this)).ExchangeRate(inValue);
            return retVal.ExchangeRateResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PointsRedemptionHistoryResponse1 transPortType.PointsRedemptionHistory(PointsRedemptionHistoryRequest request) {
            return base.Channel.PointsRedemptionHistory(request);
        }
        
        public PointsRedemptionHistoryResponse PointsRedemptionHistory(PointsRedemptionHistory PointsRedemptionHistory1) {
            PointsRedemptionHistoryRequest inValue = new PointsRedemptionHistoryRequest();
            inValue.PointsRedemptionHistory = PointsRedemptionHistory1;
            PointsRedemptionHistoryResponse1 retVal = ((transPortType)(this)).PointsRedemptionHistory(inValue);
            return retVal.PointsRedemptionHistoryResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AccountLookupResponse1 transPortType.AccountLookup(AccountLookupRequest request) {
            return base.Channel.AccountLookup(request);
        }
        
        public AccountLookupResponse AccountLookup(AccountLookup AccountLookup1) {
            AccountLookupRequest inValue = new AccountLookupRequest();
            inValue.AccountLookup = AccountLookup1;
            AccountLookupResponse1 retVal = ((transPortType)(this)).AccountLookup(inValue);
            return retVal.AccountLookupResponse;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AccountUpdateResponse1 transPortType.AccountUpdate(AccountUpdateRequest request) {
            return base.Channel.AccountUpdate(request);
        }
        
        public AccountUpdateResponse AccountUpdate(AccountUpdate AccountUpdate1) {
            AccountUpdateRequest inValue = new AccountUpdateRequest();
            inValue.AccountUpdate = AccountUpdate1;
            AccountUpdateResponse1 retVal = ((transPortType)(this)).AccountUpdate(inValue);
            return retVal.AccountUpdateResponse;
        }
    }
}


#pragma warning restore 1591
