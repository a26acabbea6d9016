namespace Pos.Loyalty.Synergy.SynergyClient
{
    using System.Diagnostics;
    using System.ServiceModel;


    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="GetDashboardData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDashboardDataRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Query;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string GroupNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string MerchantNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string ReturnOnlyMerchant;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public int QueryYear;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public int StartMonth;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public int EndMonth;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public string Mode;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public string SynergyServerLocation;

        public GetDashboardDataRequest() {
        }
        
        public GetDashboardDataRequest(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, string ReturnOnlyMerchant, int QueryYear, int StartMonth, int EndMonth, string Mode, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.Query = Query;
            this.GroupNumber = GroupNumber;
            this.MerchantNumber = MerchantNumber;
            this.ReturnOnlyMerchant = ReturnOnlyMerchant;
            this.QueryYear = QueryYear;
            this.StartMonth = StartMonth;
            this.EndMonth = EndMonth;
            this.Mode = Mode;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="GetDashboardDataList", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetDashboardDataListRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string StoredProcedureName;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public long GroupNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string MerchantNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public int QueryYear;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public int StartMonth;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public int EndMonth;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string ReportTag;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string SynergyServerLocation;

        public GetDashboardDataListRequest() {
        }
        
        public GetDashboardDataListRequest(UserCredentials UserCredentials, string StoredProcedureName, long GroupNumber, string MerchantNumber, int QueryYear, int StartMonth, int EndMonth, string ReportTag, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.StoredProcedureName = StoredProcedureName;
            this.GroupNumber = GroupNumber;
            this.MerchantNumber = MerchantNumber;
            this.QueryYear = QueryYear;
            this.StartMonth = StartMonth;
            this.EndMonth = EndMonth;
            this.ReportTag = ReportTag;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="GetBalancesOneGroup", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetBalancesOneGroupRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string GroupNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string SinceDate;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;

        public GetBalancesOneGroupRequest() {
        }
        
        public GetBalancesOneGroupRequest(UserCredentials UserCredentials, string GroupNumber, string SinceDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.GroupNumber = GroupNumber;
            this.SinceDate = SinceDate;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="FundraisePayment", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class FundraisePaymentRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string PrimaryCardNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public decimal Amount;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string Description;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string SynergyServerLocation;

        public FundraisePaymentRequest() {
        }
        
        public FundraisePaymentRequest(UserCredentials UserCredentials, string PrimaryCardNumber, decimal Amount, string Description, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.PrimaryCardNumber = PrimaryCardNumber;
            this.Amount = Amount;
            this.Description = Description;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="JalvonoFlagCardAsMobile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class JalvonoFlagCardAsMobileRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string SynergyServerLocation;

        public JalvonoFlagCardAsMobileRequest() {
        }
        
        public JalvonoFlagCardAsMobileRequest(UserCredentials UserCredentials, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CardNumber = CardNumber;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="ClientFreeTextSearch", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ClientFreeTextSearchRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Query;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string GroupNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string MerchantNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string SynergyServerLocation;

        public ClientFreeTextSearchRequest() {
        }
        
        public ClientFreeTextSearchRequest(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.Query = Query;
            this.GroupNumber = GroupNumber;
            this.MerchantNumber = MerchantNumber;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="ClientFreeTextSearchPage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ClientFreeTextSearchPageRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string Query;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string GroupNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string MerchantNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public int PageSize;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public int PageNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string SynergyServerLocation;

        public ClientFreeTextSearchPageRequest() {
        }
        
        public ClientFreeTextSearchPageRequest(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, int PageSize, int PageNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.Query = Query;
            this.GroupNumber = GroupNumber;
            this.MerchantNumber = MerchantNumber;
            this.PageSize = PageSize;
            this.PageNumber = PageNumber;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="GetMerchantLogosToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetMerchantLogosToSynergyServerRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantDbaName;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public LogoSize MerchantLogoSize;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int MaxNumLogos;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public ResponseFormat responseFormat;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string SynergyServerLocation;

        public GetMerchantLogosToSynergyServerRequest() {
        }
        
        public GetMerchantLogosToSynergyServerRequest(UserCredentials UserCredentials, string MerchantDbaName, LogoSize MerchantLogoSize, int MaxNumLogos, ResponseFormat responseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantDbaName = MerchantDbaName;
            this.MerchantLogoSize = MerchantLogoSize;
            this.MaxNumLogos = MaxNumLogos;
            this.responseFormat = responseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="GetMerchantLogos", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetMerchantLogosRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantDbaName;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public LogoSize MerchantLogoSize;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int MaxNumLogos;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public ResponseFormat responseFormat;

        public GetMerchantLogosRequest() {
        }
        
        public GetMerchantLogosRequest(UserCredentials UserCredentials, string MerchantDbaName, LogoSize MerchantLogoSize, int MaxNumLogos, ResponseFormat responseFormat) {
            this.UserCredentials = UserCredentials;
            this.MerchantDbaName = MerchantDbaName;
            this.MerchantLogoSize = MerchantLogoSize;
            this.MaxNumLogos = MaxNumLogos;
            this.responseFormat = responseFormat;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="AddSurveyPoints", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddSurveyPointsRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantID;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;

        public AddSurveyPointsRequest() {
        }
        
        public AddSurveyPointsRequest(UserCredentials UserCredentials, string MerchantID, string CustomerCardNumber) {
            this.UserCredentials = UserCredentials;
            this.MerchantID = MerchantID;
            this.CustomerCardNumber = CustomerCardNumber;
        }
    }

    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="AddSurveyPointsToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class AddSurveyPointsToSynergyServerRequest {
        
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantID;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CustomerCardNumber;

        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string SynergyServerLocation;

        public AddSurveyPointsToSynergyServerRequest() {
        }
        
        public AddSurveyPointsToSynergyServerRequest(UserCredentials UserCredentials, string MerchantID, string CustomerCardNumber, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantID = MerchantID;
            this.CustomerCardNumber = CustomerCardNumber;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
