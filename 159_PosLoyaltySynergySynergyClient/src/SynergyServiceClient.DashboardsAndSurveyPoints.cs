/*
 * Exposes each operation of the SynergyService contract in two shapes on a partial WCF client. One
 * is an explicit interface member that takes a request message object and hands it unchanged to
 * the channel that ClientBase supplies. The other is a public overload that takes the message
 * fields as separate parameters. Every public overload copies its arguments into a new request
 * object and casts this to SynergyService so the call reaches the explicit member. Synchronous
 * overloads unwrap the response's single result property, while the Async overloads return the
 * channel's task of the whole response message. Nothing here validates, defaults or catches, so
 * arguments travel as given, channel exceptions reach the caller, and these members keep no state
 * of their own beyond the channel held by the base class.
 */
namespace Pos.Loyalty.Synergy.SynergyClient {
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService {
        
        /// <summary>
        /// The Advanced browsable state hides this request-taking member from ordinary IntelliSense
        /// listings. It passes the full request message to base.Channel, the proxy that ClientBase
        /// creates for the contract, and returns whatever response message the channel yields, with
        /// no inspection or wrapping.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantsDataResponse SynergyService.GetMerchantsData(GetMerchantsDataRequest request) {
            // Both GetMerchantsData overloads funnel into this line. A change to how the
            // synchronous request is dispatched, such as logging or per-call headers, can be made
            // here once rather than in each overload.
            return base.Channel.GetMerchantsData(request);
        }
        
        /// <summary>
        /// This overload returns an XmlNode where the other synchronous overloads in this part
        /// return strings. Cards is forwarded as one string with no splitting, trimming or
        /// emptiness check, so any list format the service expects must already be in it.
        /// </summary>
        public System.Xml.XmlNode GetMerchantsData(UserCredentials UserCredentials, string Cards) {
            // Each call builds its own request object, so two calls on the same client never share
            // or overwrite one message instance. The UserCredentials reference is stored as is,
            // not copied.
            GetMerchantsDataRequest inValue = new GetMerchantsDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            // The cast is required because the request-taking member is implemented explicitly and
            // is visible only through the SynergyService type. Without it, overload resolution
            // would see only the public overloads, and none of them accepts a request object.
            GetMerchantsDataResponse retVal = ((SynergyService)(this)).GetMerchantsData(inValue);
            // Only GetMerchantsDataResult reaches the caller, and the response wrapper is
            // discarded. A null result is returned as null, not turned into an error.
            return retVal.GetMerchantsDataResult;
        }
        
        /// <summary>
        /// This async request-taking member returns the channel's task directly without awaiting
        /// it, so no continuation runs inside this client. An error from the exchange shows up
        /// where the caller awaits or inspects the task.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantsDataResponse> SynergyService.GetMerchantsDataAsync(GetMerchantsDataRequest request) {
            return base.Channel.GetMerchantsDataAsync(request);
        }
        
        /// <summary>
        /// Unlike its synchronous twin, this overload yields the whole GetMerchantsDataResponse.
        /// After awaiting, callers read GetMerchantsDataResult themselves. Changing the return type
        /// to the bare XmlNode would break every existing awaiter.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantsDataResponse> GetMerchantsDataAsync(UserCredentials UserCredentials, string Cards) {
            GetMerchantsDataRequest inValue = new GetMerchantsDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            // This uses the same interface cast as the synchronous path. The task is handed back
            // untouched, so cancellation, timeout and fault behaviour are entirely those of the
            // channel.
            return ((SynergyService)(this)).GetMerchantsDataAsync(inValue);
        }
        
        /// <summary>
        /// This is the request-level entry for dashboard data, forwarded unchanged to the channel.
        /// It is the point both GetDashboardData overloads pass through.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDashboardDataResponse SynergyService.GetDashboardData(GetDashboardDataRequest request) {
            return base.Channel.GetDashboardData(request);
        }
        
        /// <summary>
        /// All eleven parameters map one to one onto request fields of the same name. QueryYear,
        /// StartMonth and EndMonth are plain ints with no range or order check, so StartMonth 13,
        /// or EndMonth 2 with StartMonth 5, is sent exactly as given.
        /// </summary>
        public string GetDashboardData(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, string ReturnOnlyMerchant, int QueryYear, int StartMonth, int EndMonth, string Mode, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GetDashboardDataRequest inValue = new GetDashboardDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Query = Query;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            // ReturnOnlyMerchant is a string rather than a bool, so whatever values the service
            // accepts must be supplied literally. An empty string is sent as empty.
            inValue.ReturnOnlyMerchant = ReturnOnlyMerchant;
            inValue.QueryYear = QueryYear;
            inValue.StartMonth = StartMonth;
            inValue.EndMonth = EndMonth;
            inValue.Mode = Mode;
            inValue.ResponseFormat = ResponseFormat;
            // SynergyServerLocation is only stored on the request. Nothing here changes the
            // endpoint this client talks to, so the value matters only to whatever reads the
            // message.
            inValue.SynergyServerLocation = SynergyServerLocation;
            GetDashboardDataResponse retVal = ((SynergyService)(this)).GetDashboardData(inValue);
            // The dashboard result string is returned exactly as received. No parsing happens, so
            // interpreting it according to the chosen ResponseFormat is left to the caller.
            return retVal.GetDashboardDataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetDashboardDataResponse> SynergyService.GetDashboardDataAsync(GetDashboardDataRequest request) {
            return base.Channel.GetDashboardDataAsync(request);
        }
        
        /// <summary>
        /// This mirrors the synchronous overload with the same eleven fields in the same order.
        /// When the request type gains or loses a member, update both field lists together, or the
        /// two paths will send different messages.
        /// </summary>
        public System.Threading.Tasks.Task<GetDashboardDataResponse> GetDashboardDataAsync(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, string ReturnOnlyMerchant, int QueryYear, int StartMonth, int EndMonth, string Mode, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GetDashboardDataRequest inValue = new GetDashboardDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Query = Query;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.ReturnOnlyMerchant = ReturnOnlyMerchant;
            inValue.QueryYear = QueryYear;
            inValue.StartMonth = StartMonth;
            inValue.EndMonth = EndMonth;
            inValue.Mode = Mode;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the task of the whole GetDashboardDataResponse, leaving
            // GetDashboardDataResult for the caller to read after awaiting.
            return ((SynergyService)(this)).GetDashboardDataAsync(inValue);
        }
        
        /// <summary>
        /// This is the request-level entry for the dashboard list operation. Like the others, it
        /// adds nothing between the caller's message and the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDashboardDataListResponse SynergyService.GetDashboardDataList(GetDashboardDataListRequest request) {
            return base.Channel.GetDashboardDataList(request);
        }
        
        /// <summary>
        /// GroupNumber is a long here, although the other group-taking overloads in this part take
        /// it as a string. Callers holding a string group number must convert it first.
        /// StoredProcedureName and ReportTag are forwarded verbatim, with no check on their
        /// contents.
        /// </summary>
        public string GetDashboardDataList(UserCredentials UserCredentials, string StoredProcedureName, long GroupNumber, string MerchantNumber, int QueryYear, int StartMonth, int EndMonth, string ReportTag, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GetDashboardDataListRequest inValue = new GetDashboardDataListRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.StoredProcedureName = StoredProcedureName;
            // The long is assigned without conversion, so zero or negative group numbers pass
            // through unchanged.
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.QueryYear = QueryYear;
            inValue.StartMonth = StartMonth;
            inValue.EndMonth = EndMonth;
            inValue.ReportTag = ReportTag;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            GetDashboardDataListResponse retVal = ((SynergyService)(this)).GetDashboardDataList(inValue);
            // This unwraps the response to GetDashboardDataListResult, returned unparsed.
            return retVal.GetDashboardDataListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetDashboardDataListResponse> SynergyService.GetDashboardDataListAsync(GetDashboardDataListRequest request) {
            return base.Channel.GetDashboardDataListAsync(request);
        }
        
        /// <summary>
        /// This builds the same ten fields as the synchronous GetDashboardDataList, in the same
        /// order, including GroupNumber as a long. Keep the two overloads in step.
        /// </summary>
        public System.Threading.Tasks.Task<GetDashboardDataListResponse> GetDashboardDataListAsync(UserCredentials UserCredentials, string StoredProcedureName, long GroupNumber, string MerchantNumber, int QueryYear, int StartMonth, int EndMonth, string ReportTag, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GetDashboardDataListRequest inValue = new GetDashboardDataListRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.StoredProcedureName = StoredProcedureName;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.QueryYear = QueryYear;
            inValue.StartMonth = StartMonth;
            inValue.EndMonth = EndMonth;
            inValue.ReportTag = ReportTag;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The task is returned unawaited, and callers unwrap GetDashboardDataListResult
            // themselves.
            return ((SynergyService)(this)).GetDashboardDataListAsync(inValue);
        }
        
        /// <summary>
        /// This forwards the balances request message unchanged to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetBalancesOneGroupResponse SynergyService.GetBalancesOneGroup(GetBalancesOneGroupRequest request) {
            return base.Channel.GetBalancesOneGroup(request);
        }
        
        /// <summary>
        /// SinceDate is a string, so this client does no date parsing or culture handling. The
        /// caller must supply it already formatted, and an empty or malformed value is sent as is.
        /// GroupNumber is a string here too.
        /// </summary>
        public string GetBalancesOneGroup(UserCredentials UserCredentials, string GroupNumber, string SinceDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GetBalancesOneGroupRequest inValue = new GetBalancesOneGroupRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.SinceDate = SinceDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            GetBalancesOneGroupResponse retVal = ((SynergyService)(this)).GetBalancesOneGroup(inValue);
            // This returns GetBalancesOneGroupResult as the raw string from the response.
            return retVal.GetBalancesOneGroupResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetBalancesOneGroupResponse> SynergyService.GetBalancesOneGroupAsync(GetBalancesOneGroupRequest request) {
            return base.Channel.GetBalancesOneGroupAsync(request);
        }
        
        /// <summary>
        /// This is the async twin, setting the same five fields. The awaited result is the full
        /// GetBalancesOneGroupResponse, not the string.
        /// </summary>
        public System.Threading.Tasks.Task<GetBalancesOneGroupResponse> GetBalancesOneGroupAsync(UserCredentials UserCredentials, string GroupNumber, string SinceDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GetBalancesOneGroupRequest inValue = new GetBalancesOneGroupRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.SinceDate = SinceDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetBalancesOneGroupAsync(inValue);
        }
        
        /// <summary>
        /// This is the request-level entry for FundraisePayment. No retry or duplicate guard sits
        /// between the message and the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FundraisePaymentResponse SynergyService.FundraisePayment(FundraisePaymentRequest request) {
            return base.Channel.FundraisePayment(request);
        }
        
        /// <summary>
        /// Amount is a decimal, so a value like 12.50 keeps its exact digits and scale on the way
        /// into the request instead of picking up binary floating-point rounding. No sign or zero
        /// check is made, so 0 or a negative amount is sent too.
        /// </summary>
        public string FundraisePayment(UserCredentials UserCredentials, string PrimaryCardNumber, decimal Amount, string Description, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            FundraisePaymentRequest inValue = new FundraisePaymentRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.Amount = Amount;
            inValue.Description = Description;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Nothing here retries or catches. If the channel throws, for example on a timeout,
            // the exception propagates directly, and this method returns no result string to go
            // by.
            FundraisePaymentResponse retVal = ((SynergyService)(this)).FundraisePayment(inValue);
            return retVal.FundraisePaymentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<FundraisePaymentResponse> SynergyService.FundraisePaymentAsync(FundraisePaymentRequest request) {
            return base.Channel.FundraisePaymentAsync(request);
        }
        
        /// <summary>
        /// The async form sets the same six fields, including the decimal Amount, and returns the
        /// channel's task of the whole FundraisePaymentResponse.
        /// </summary>
        public System.Threading.Tasks.Task<FundraisePaymentResponse> FundraisePaymentAsync(UserCredentials UserCredentials, string PrimaryCardNumber, decimal Amount, string Description, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            FundraisePaymentRequest inValue = new FundraisePaymentRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.Amount = Amount;
            inValue.Description = Description;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).FundraisePaymentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        JalvonoFlagCardAsMobileResponse SynergyService.JalvonoFlagCardAsMobile(JalvonoFlagCardAsMobileRequest request) {
            return base.Channel.JalvonoFlagCardAsMobile(request);
        }
        
        /// <summary>
        /// Only the card number plus the usual ResponseFormat and SynergyServerLocation fields are
        /// sent. CardNumber is not checked for null or empty before the call.
        /// </summary>
        public string JalvonoFlagCardAsMobile(UserCredentials UserCredentials, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            JalvonoFlagCardAsMobileRequest inValue = new JalvonoFlagCardAsMobileRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            JalvonoFlagCardAsMobileResponse retVal = ((SynergyService)(this)).JalvonoFlagCardAsMobile(inValue);
            // This returns JalvonoFlagCardAsMobileResult as received.
            return retVal.JalvonoFlagCardAsMobileResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<JalvonoFlagCardAsMobileResponse> SynergyService.JalvonoFlagCardAsMobileAsync(JalvonoFlagCardAsMobileRequest request) {
            return base.Channel.JalvonoFlagCardAsMobileAsync(request);
        }
        
        /// <summary>
        /// The async twin sets the same four fields, and callers read JalvonoFlagCardAsMobileResult
        /// from the awaited response.
        /// </summary>
        public System.Threading.Tasks.Task<JalvonoFlagCardAsMobileResponse> JalvonoFlagCardAsMobileAsync(UserCredentials UserCredentials, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            JalvonoFlagCardAsMobileRequest inValue = new JalvonoFlagCardAsMobileRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).JalvonoFlagCardAsMobileAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientFreeTextSearchResponse SynergyService.ClientFreeTextSearch(ClientFreeTextSearchRequest request) {
            return base.Channel.ClientFreeTextSearch(request);
        }
        
        /// <summary>
        /// Query is free text forwarded unchanged. No escaping, trimming or length limit is applied
        /// on this side, so any normalisation is up to the caller or the service.
        /// </summary>
        public string ClientFreeTextSearch(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientFreeTextSearchRequest inValue = new ClientFreeTextSearchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Query = Query;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            ClientFreeTextSearchResponse retVal = ((SynergyService)(this)).ClientFreeTextSearch(inValue);
            // This returns the search result string without interpreting it.
            return retVal.ClientFreeTextSearchResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientFreeTextSearchResponse> SynergyService.ClientFreeTextSearchAsync(ClientFreeTextSearchRequest request) {
            return base.Channel.ClientFreeTextSearchAsync(request);
        }
        
        /// <summary>
        /// This is the async form of the unpaged search, with identical fields.
        /// </summary>
        public System.Threading.Tasks.Task<ClientFreeTextSearchResponse> ClientFreeTextSearchAsync(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientFreeTextSearchRequest inValue = new ClientFreeTextSearchRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Query = Query;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientFreeTextSearchAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientFreeTextSearchPageResponse SynergyService.ClientFreeTextSearchPage(ClientFreeTextSearchPageRequest request) {
            return base.Channel.ClientFreeTextSearchPage(request);
        }
        
        /// <summary>
        /// This is the paged form of ClientFreeTextSearch, with the same four leading fields plus
        /// PageSize and PageNumber. Both paging fields are ints sent as given, so whether pages
        /// count from 0 or 1 is decided by the service, not here.
        /// </summary>
        public string ClientFreeTextSearchPage(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, int PageSize, int PageNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientFreeTextSearchPageRequest inValue = new ClientFreeTextSearchPageRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Query = Query;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            // For example, PageSize 25 and PageNumber 3 go out as exactly 25 and 3. The client
            // computes no skip count or offset from them, and zero or negative values are not
            // rejected.
            inValue.PageSize = PageSize;
            inValue.PageNumber = PageNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            ClientFreeTextSearchPageResponse retVal = ((SynergyService)(this)).ClientFreeTextSearchPage(inValue);
            return retVal.ClientFreeTextSearchPageResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientFreeTextSearchPageResponse> SynergyService.ClientFreeTextSearchPageAsync(ClientFreeTextSearchPageRequest request) {
            return base.Channel.ClientFreeTextSearchPageAsync(request);
        }
        
        /// <summary>
        /// The async paged search must set the same eight fields as its synchronous twin.
        /// </summary>
        public System.Threading.Tasks.Task<ClientFreeTextSearchPageResponse> ClientFreeTextSearchPageAsync(UserCredentials UserCredentials, string Query, string GroupNumber, string MerchantNumber, int PageSize, int PageNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientFreeTextSearchPageRequest inValue = new ClientFreeTextSearchPageRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Query = Query;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.PageSize = PageSize;
            inValue.PageNumber = PageNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientFreeTextSearchPageAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantLogosToSynergyServerResponse SynergyService.GetMerchantLogosToSynergyServer(GetMerchantLogosToSynergyServerRequest request) {
            return base.Channel.GetMerchantLogosToSynergyServer(request);
        }
        
        /// <summary>
        /// The format parameter and request field are both spelled responseFormat in lower camel
        /// case here, unlike ResponseFormat on most other requests. The assignment below depends on
        /// that exact spelling. MaxNumLogos is an int with no bound check.
        /// </summary>
        public string GetMerchantLogosToSynergyServer(UserCredentials UserCredentials, string MerchantDbaName, LogoSize MerchantLogoSize, int MaxNumLogos, ResponseFormat responseFormat, string SynergyServerLocation) {
            GetMerchantLogosToSynergyServerRequest inValue = new GetMerchantLogosToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantDbaName = MerchantDbaName;
            inValue.MerchantLogoSize = MerchantLogoSize;
            inValue.MaxNumLogos = MaxNumLogos;
            // Note the lowercase field name. Renaming only one side of this assignment stops it
            // compiling.
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            GetMerchantLogosToSynergyServerResponse retVal = ((SynergyService)(this)).GetMerchantLogosToSynergyServer(inValue);
            // This returns GetMerchantLogosToSynergyServerResult as the raw string.
            return retVal.GetMerchantLogosToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantLogosToSynergyServerResponse> SynergyService.GetMerchantLogosToSynergyServerAsync(GetMerchantLogosToSynergyServerRequest request) {
            return base.Channel.GetMerchantLogosToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// The async twin copies the same six fields, including the lowercase responseFormat.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantLogosToSynergyServerResponse> GetMerchantLogosToSynergyServerAsync(UserCredentials UserCredentials, string MerchantDbaName, LogoSize MerchantLogoSize, int MaxNumLogos, ResponseFormat responseFormat, string SynergyServerLocation) {
            GetMerchantLogosToSynergyServerRequest inValue = new GetMerchantLogosToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantDbaName = MerchantDbaName;
            inValue.MerchantLogoSize = MerchantLogoSize;
            inValue.MaxNumLogos = MaxNumLogos;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetMerchantLogosToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantLogosResponse SynergyService.GetMerchantLogos(GetMerchantLogosRequest request) {
            return base.Channel.GetMerchantLogos(request);
        }
        
        /// <summary>
        /// The parameters match GetMerchantLogosToSynergyServer except that no
        /// SynergyServerLocation is taken or set, so this request carries no server choice.
        /// </summary>
        public string GetMerchantLogos(UserCredentials UserCredentials, string MerchantDbaName, LogoSize MerchantLogoSize, int MaxNumLogos, ResponseFormat responseFormat) {
            GetMerchantLogosRequest inValue = new GetMerchantLogosRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantDbaName = MerchantDbaName;
            inValue.MerchantLogoSize = MerchantLogoSize;
            inValue.MaxNumLogos = MaxNumLogos;
            inValue.responseFormat = responseFormat;
            GetMerchantLogosResponse retVal = ((SynergyService)(this)).GetMerchantLogos(inValue);
            // This returns GetMerchantLogosResult unparsed.
            return retVal.GetMerchantLogosResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantLogosResponse> SynergyService.GetMerchantLogosAsync(GetMerchantLogosRequest request) {
            return base.Channel.GetMerchantLogosAsync(request);
        }
        
        /// <summary>
        /// The async form sets the same five fields as the synchronous GetMerchantLogos.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantLogosResponse> GetMerchantLogosAsync(UserCredentials UserCredentials, string MerchantDbaName, LogoSize MerchantLogoSize, int MaxNumLogos, ResponseFormat responseFormat) {
            GetMerchantLogosRequest inValue = new GetMerchantLogosRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantDbaName = MerchantDbaName;
            inValue.MerchantLogoSize = MerchantLogoSize;
            inValue.MaxNumLogos = MaxNumLogos;
            inValue.responseFormat = responseFormat;
            return ((SynergyService)(this)).GetMerchantLogosAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddSurveyPointsResponse SynergyService.AddSurveyPoints(AddSurveyPointsRequest request) {
            return base.Channel.AddSurveyPoints(request);
        }
        
        /// <summary>
        /// Only credentials, merchant and card are sent. Unlike most operations in this part, no
        /// ResponseFormat or SynergyServerLocation is set on this request, and the caller passes no
        /// point count.
        /// </summary>
        public string AddSurveyPoints(UserCredentials UserCredentials, string MerchantID, string CustomerCardNumber) {
            AddSurveyPointsRequest inValue = new AddSurveyPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            AddSurveyPointsResponse retVal = ((SynergyService)(this)).AddSurveyPoints(inValue);
            // This returns AddSurveyPointsResult as received. Nothing here checks it for success.
            return retVal.AddSurveyPointsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddSurveyPointsResponse> SynergyService.AddSurveyPointsAsync(AddSurveyPointsRequest request) {
            return base.Channel.AddSurveyPointsAsync(request);
        }
        
        /// <summary>
        /// The async twin carries the same three fields.
        /// </summary>
        public System.Threading.Tasks.Task<AddSurveyPointsResponse> AddSurveyPointsAsync(UserCredentials UserCredentials, string MerchantID, string CustomerCardNumber) {
            AddSurveyPointsRequest inValue = new AddSurveyPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            return ((SynergyService)(this)).AddSurveyPointsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddSurveyPointsToSynergyServerResponse SynergyService.AddSurveyPointsToSynergyServer(AddSurveyPointsToSynergyServerRequest request) {
            return base.Channel.AddSurveyPointsToSynergyServer(request);
        }
        
        /// <summary>
        /// This takes the three AddSurveyPoints fields plus SynergyServerLocation. Otherwise the
        /// request is built and unwrapped the same way.
        /// </summary>
        public string AddSurveyPointsToSynergyServer(UserCredentials UserCredentials, string MerchantID, string CustomerCardNumber, string SynergyServerLocation) {
            AddSurveyPointsToSynergyServerRequest inValue = new AddSurveyPointsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddSurveyPointsToSynergyServerResponse retVal = ((SynergyService)(this)).AddSurveyPointsToSynergyServer(inValue);
            return retVal.AddSurveyPointsToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddSurveyPointsToSynergyServerResponse> SynergyService.AddSurveyPointsToSynergyServerAsync(AddSurveyPointsToSynergyServerRequest request) {
            return base.Channel.AddSurveyPointsToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// The async form adds SynergyServerLocation to the three AddSurveyPoints fields, in the
        /// same order as the synchronous version.
        /// </summary>
        public System.Threading.Tasks.Task<AddSurveyPointsToSynergyServerResponse> AddSurveyPointsToSynergyServerAsync(UserCredentials UserCredentials, string MerchantID, string CustomerCardNumber, string SynergyServerLocation) {
            AddSurveyPointsToSynergyServerRequest inValue = new AddSurveyPointsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddSurveyPointsToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddSurveyPointsLorsaVexResponse SynergyService.AddSurveyPointsLorsaVex(AddSurveyPointsLorsaVexRequest request) {
            return base.Channel.AddSurveyPointsLorsaVex(request);
        }
        
        /// <summary>
        /// Unlike AddSurveyPoints, the caller names the point count. NumPoints is a decimal, so a
        /// value such as 2.5 is carried exactly, and zero or negative counts are not rejected here.
        /// The merchant is identified by MerchantLorsaVexID rather than MerchantID.
        /// </summary>
        public string AddSurveyPointsLorsaVex(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints) {
            AddSurveyPointsLorsaVexRequest inValue = new AddSurveyPointsLorsaVexRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            AddSurveyPointsLorsaVexResponse retVal = ((SynergyService)(this)).AddSurveyPointsLorsaVex(inValue);
            // This returns AddSurveyPointsLorsaVexResult unchanged.
            return retVal.AddSurveyPointsLorsaVexResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddSurveyPointsLorsaVexResponse> SynergyService.AddSurveyPointsLorsaVexAsync(AddSurveyPointsLorsaVexRequest request) {
            return base.Channel.AddSurveyPointsLorsaVexAsync(request);
        }
        
        /// <summary>
        /// The async twin sets the same four fields, with NumPoints kept as a decimal.
        /// </summary>
        public System.Threading.Tasks.Task<AddSurveyPointsLorsaVexResponse> AddSurveyPointsLorsaVexAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints) {
            AddSurveyPointsLorsaVexRequest inValue = new AddSurveyPointsLorsaVexRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            return ((SynergyService)(this)).AddSurveyPointsLorsaVexAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddSurveyPointsLorsaVexToSynergyServerResponse SynergyService.AddSurveyPointsLorsaVexToSynergyServer(AddSurveyPointsLorsaVexToSynergyServerRequest request) {
            return base.Channel.AddSurveyPointsLorsaVexToSynergyServer(request);
        }
        
        /// <summary>
        /// Same as AddSurveyPointsLorsaVex, but it also carries SynergyServerLocation so the caller
        /// can choose the server.
        /// </summary>
        public string AddSurveyPointsLorsaVexToSynergyServer(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, string SynergyServerLocation) {
            // The four AddSurveyPointsLorsaVex fields are set in the same order, and the server
            // field comes last.
            AddSurveyPointsLorsaVexToSynergyServerRequest inValue = new AddSurveyPointsLorsaVexToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddSurveyPointsLorsaVexToSynergyServerResponse retVal = ((SynergyService)(this)).AddSurveyPointsLorsaVexToSynergyServer(inValue);
            return retVal.AddSurveyPointsLorsaVexToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddSurveyPointsLorsaVexToSynergyServerResponse> SynergyService.AddSurveyPointsLorsaVexToSynergyServerAsync(AddSurveyPointsLorsaVexToSynergyServerRequest request) {
            return base.Channel.AddSurveyPointsLorsaVexToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// The async form must set the same five fields as the synchronous version above. The
        /// awaited value is the full response, not the result string.
        /// </summary>
        public System.Threading.Tasks.Task<AddSurveyPointsLorsaVexToSynergyServerResponse> AddSurveyPointsLorsaVexToSynergyServerAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, string SynergyServerLocation) {
            AddSurveyPointsLorsaVexToSynergyServerRequest inValue = new AddSurveyPointsLorsaVexToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddSurveyPointsLorsaVexToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PostRegistrationResponse SynergyService.PostRegistration(PostRegistrationRequest request) {
            return base.Channel.PostRegistration(request);
        }
        
        /// <summary>
        /// The twenty-three parameters are all copied one to one, with no SynergyServerLocation.
        /// Many adjacent strings and bools share a type, so swapping two arguments at a call site
        /// still compiles but fills the wrong fields, and named arguments avoid that. BirthDate and
        /// AnniversaryDate are strings sent in whatever format the caller supplies.
        /// </summary>
        public string PostRegistration(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, ResponseFormat ResponseFormat) {
            PostRegistrationRequest inValue = new PostRegistrationRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.FirstName = FirstName;
            inValue.LastName = LastName;
            inValue.Address = Address;
            inValue.City = City;
            inValue.State = State;
            inValue.ZipCode = ZipCode;
            inValue.Email = Email;
            inValue.HomePhone = HomePhone;
            inValue.CellNumber = CellNumber;
            inValue.BirthDate = BirthDate;
            // Password is copied exactly as given. This method applies no hashing or encoding to
            // it before it goes onto the request.
            inValue.Password = Password;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            // The member name ReceiveThankYouEmailsFLag, with a capital L, must match the request
            // exactly. Changing its spelling on only one side breaks compilation.
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.ResponseFormat = ResponseFormat;
            PostRegistrationResponse retVal = ((SynergyService)(this)).PostRegistration(inValue);
            // This returns PostRegistrationResult as the raw string. Any success or error
            // indication inside it is left for the caller to read.
            return retVal.PostRegistrationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PostRegistrationResponse> SynergyService.PostRegistrationAsync(PostRegistrationRequest request) {
            return base.Channel.PostRegistrationAsync(request);
        }
        
        /// <summary>
        /// This must set the same twenty-three fields as the synchronous PostRegistration, in step
        /// with it. If a field is added to the request, update both overloads, or async
        /// registrations will silently send the default value for it.
        /// </summary>
        public System.Threading.Tasks.Task<PostRegistrationResponse> PostRegistrationAsync(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, ResponseFormat ResponseFormat) {
            PostRegistrationRequest inValue = new PostRegistrationRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.FirstName = FirstName;
            inValue.LastName = LastName;
            inValue.Address = Address;
            inValue.City = City;
            inValue.State = State;
            inValue.ZipCode = ZipCode;
            inValue.Email = Email;
            inValue.HomePhone = HomePhone;
            inValue.CellNumber = CellNumber;
            inValue.BirthDate = BirthDate;
            inValue.Password = Password;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.ResponseFormat = ResponseFormat;
            // The task is returned unawaited, and callers read PostRegistrationResult from the
            // awaited response.
            return ((SynergyService)(this)).PostRegistrationAsync(inValue);
        }
    }
}
