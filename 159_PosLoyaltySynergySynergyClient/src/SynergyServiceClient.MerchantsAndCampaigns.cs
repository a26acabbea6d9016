/*
 * Exposes one slice of the loyalty web service as ordinary C# calls: merchant and campaign
 * lookups, registration and program pages, dashboard login tokens, XML-to-JSON conversion,
 * appointment datasets and a date send/get pair. An operation appears as up to four members: an
 * explicit interface member that hands a request object straight to the ClientBase channel, a
 * public overload that packs loose arguments into that request and unwraps the single result, and
 * task-returning forms of both. Every public overload reaches the explicit members by casting this
 * to SynergyService, so each call takes the same channel path. None of these members keeps state
 * of its own; the only shared state is the channel owned by the base class.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService
    {
        /// <summary>
        /// Copies all ten arguments into one request object and forwards it through the interface.
        /// No argument is checked or converted, so nulls, empty strings and default enum values
        /// reach the service exactly as given. The task yields the whole CorporateVoidsResponse,
        /// not an unwrapped value, so callers read the result field themselves after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<CorporateVoidsResponse> CorporateVoidsAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, string AuthNumber, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            // A new request object is built on every call, so two calls made at once through the
            // same client never share argument storage.
            CorporateVoidsRequest inValue = new CorporateVoidsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.AuthNumber = AuthNumber;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast to SynergyService selects the interface member that takes the request
            // object rather than this loose-argument overload of the same name, so the call goes
            // to the channel like every other operation in the class.
            return ((SynergyService)(this)).CorporateVoidsAsync(inValue);
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through a
        /// SynergyService reference. The Advanced browsable state hides it from default
        /// IntelliSense listings, which leaves the loose-argument overload as the one ordinary
        /// callers see.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ConvertXmlToJSONResponse SynergyService.ConvertXmlToJSON(ConvertXmlToJSONRequest request)
        {
            // base.Channel is the proxy that ClientBase builds for the configured endpoint. The
            // request is serialized and sent there. Nothing here catches errors, so any
            // communication failure or service fault is thrown straight to the caller.
            return base.Channel.ConvertXmlToJSON(request);
        }
        
        /// <summary>
        /// Wraps the credentials and the XML node in a request, blocks until the service replies,
        /// and returns only the converted string taken from the response wrapper. The node is
        /// passed by reference and is not cloned first.
        /// </summary>
        public string ConvertXmlToJSON(UserCredentials UserCredentials, System.Xml.XmlNode xDoc)
        {
            ConvertXmlToJSONRequest inValue = new ConvertXmlToJSONRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.xDoc = xDoc;
            // Calling ConvertXmlToJSON(inValue) on the class type would not compile, because the
            // request-taking member above is visible only through the interface. The cast makes it
            // reachable.
            ConvertXmlToJSONResponse retVal = ((SynergyService)(this)).ConvertXmlToJSON(inValue);
            // Only the string result field leaves this method. Anything else the response wrapper
            // carries is dropped.
            return retVal.ConvertXmlToJSONResult;
        }
        
        /// <summary>
        /// Returns the channel's task directly without awaiting it. No continuation or context
        /// capture is added here, and the caller's await controls where execution resumes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ConvertXmlToJSONResponse> SynergyService.ConvertXmlToJSONAsync(ConvertXmlToJSONRequest request)
        {
            return base.Channel.ConvertXmlToJSONAsync(request);
        }
        
        /// <summary>
        /// Unlike the blocking overload, this returns Task&lt;ConvertXmlToJSONResponse&gt; rather
        /// than Task&lt;string&gt;. After awaiting, callers must read ConvertXmlToJSONResult from
        /// the response themselves.
        /// </summary>
        public System.Threading.Tasks.Task<ConvertXmlToJSONResponse> ConvertXmlToJSONAsync(UserCredentials UserCredentials, System.Xml.XmlNode xDoc)
        {
            ConvertXmlToJSONRequest inValue = new ConvertXmlToJSONRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.xDoc = xDoc;
            return ((SynergyService)(this)).ConvertXmlToJSONAsync(inValue);
        }
        
        /// <summary>
        /// This is the interface-only entry for the recent-registration lookup. It adds no logic of
        /// its own; the request is sent through the shared channel as built by the overload below.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRegistrationInfoRecentResponse SynergyService.GetRegistrationInfoRecent(GetRegistrationInfoRecentRequest request)
        {
            return base.Channel.GetRegistrationInfoRecent(request);
        }
        
        /// <summary>
        /// Sends the group number together with the chosen ResponseFormat and the
        /// SynergyServerLocation string, then returns the service's reply as text. The format value
        /// is passed through unchanged, so how that text is laid out depends on what the service
        /// does with it.
        /// </summary>
        public string GetRegistrationInfoRecent(UserCredentials UserCredentials, string GroupNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetRegistrationInfoRecentRequest inValue = new GetRegistrationInfoRecentRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The blocking call holds the calling thread until the channel returns or throws.
            GetRegistrationInfoRecentResponse retVal = ((SynergyService)(this)).GetRegistrationInfoRecent(inValue);
            return retVal.GetRegistrationInfoRecentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRegistrationInfoRecentResponse> SynergyService.GetRegistrationInfoRecentAsync(GetRegistrationInfoRecentRequest request)
        {
            // This is the task form of the explicit member. It hands back the channel's pending
            // task untouched.
            return base.Channel.GetRegistrationInfoRecentAsync(request);
        }
        
        /// <summary>
        /// Builds the same four-field request as the blocking overload. The returned task carries
        /// the full response wrapper, so GetRegistrationInfoRecentResult must be read after
        /// awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<GetRegistrationInfoRecentResponse> GetRegistrationInfoRecentAsync(UserCredentials UserCredentials, string GroupNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetRegistrationInfoRecentRequest inValue = new GetRegistrationInfoRecentRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetRegistrationInfoRecentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SyvitraMoveClientSPGlevelResponse SynergyService.SyvitraMoveClientSPGlevel(SyvitraMoveClientSPGlevelRequest request)
        {
            // Passes the request to the channel unchanged. Any validation of the client number or
            // level happens on the service side, if at all.
            return base.Channel.SyvitraMoveClientSPGlevel(request);
        }
        
        /// <summary>
        /// ClientNumber and NewLevel travel as strings with no parsing or range check here. A value
        /// such as "3" or "abc" is sent exactly as typed, and the reply string is whatever the
        /// service returns.
        /// </summary>
        public string SyvitraMoveClientSPGlevel(UserCredentials UserCredentials, string ClientNumber, string NewLevel, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            SyvitraMoveClientSPGlevelRequest inValue = new SyvitraMoveClientSPGlevelRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.NewLevel = NewLevel;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Going through the interface cast keeps this call on the same explicit member that
            // interface-typed callers use.
            SyvitraMoveClientSPGlevelResponse retVal = ((SynergyService)(this)).SyvitraMoveClientSPGlevel(inValue);
            return retVal.SyvitraMoveClientSPGlevelResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SyvitraMoveClientSPGlevelResponse> SynergyService.SyvitraMoveClientSPGlevelAsync(SyvitraMoveClientSPGlevelRequest request)
        {
            // This is the async form of the explicit member. The channel's task is returned
            // without being wrapped or awaited.
            return base.Channel.SyvitraMoveClientSPGlevelAsync(request);
        }
        
        /// <summary>
        /// This has the same five inputs as the blocking overload, but the caller receives the raw
        /// response task and must unwrap SyvitraMoveClientSPGlevelResult itself.
        /// </summary>
        public System.Threading.Tasks.Task<SyvitraMoveClientSPGlevelResponse> SyvitraMoveClientSPGlevelAsync(UserCredentials UserCredentials, string ClientNumber, string NewLevel, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            SyvitraMoveClientSPGlevelRequest inValue = new SyvitraMoveClientSPGlevelRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.NewLevel = NewLevel;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).SyvitraMoveClientSPGlevelAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetProgramFAQToSynergyServerResponse SynergyService.GetProgramFAQToSynergyServer(GetProgramFAQToSynergyServerRequest request)
        {
            // Forwards the FAQ request to the channel. This member and the intro-page member below
            // differ only in their request and response types.
            return base.Channel.GetProgramFAQToSynergyServer(request);
        }
        
        /// <summary>
        /// Looks up content by ProgramName. The name is sent unchanged, with no trimming or case
        /// folding on the client, so matching depends entirely on the service.
        /// </summary>
        public string GetProgramFAQToSynergyServer(UserCredentials UserCredentials, string ProgramName, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetProgramFAQToSynergyServerRequest inValue = new GetProgramFAQToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ProgramName = ProgramName;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The reply string comes back formatted according to the ResponseFormat placed in the
            // request.
            GetProgramFAQToSynergyServerResponse retVal = ((SynergyService)(this)).GetProgramFAQToSynergyServer(inValue);
            return retVal.GetProgramFAQToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetProgramFAQToSynergyServerResponse> SynergyService.GetProgramFAQToSynergyServerAsync(GetProgramFAQToSynergyServerRequest request)
        {
            // Returns the channel task as is. Awaiting it yields the response wrapper, not the FAQ
            // text.
            return base.Channel.GetProgramFAQToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// This builds the same request as the blocking form. Callers read
        /// GetProgramFAQToSynergyServerResult from the awaited response.
        /// </summary>
        public System.Threading.Tasks.Task<GetProgramFAQToSynergyServerResponse> GetProgramFAQToSynergyServerAsync(UserCredentials UserCredentials, string ProgramName, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetProgramFAQToSynergyServerRequest inValue = new GetProgramFAQToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ProgramName = ProgramName;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetProgramFAQToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetProgramIntroPageToSynergyServerResponse SynergyService.GetProgramIntroPageToSynergyServer(GetProgramIntroPageToSynergyServerRequest request)
        {
            // Forwards to the channel. The argument shape matches the FAQ call, but the request
            // type differs, so the two reach different service operations.
            return base.Channel.GetProgramIntroPageToSynergyServer(request);
        }
        
        /// <summary>
        /// Takes the same four inputs as GetProgramFAQToSynergyServer. Only the request type
        /// changes, and that type decides which remote operation runs.
        /// </summary>
        public string GetProgramIntroPageToSynergyServer(UserCredentials UserCredentials, string ProgramName, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetProgramIntroPageToSynergyServerRequest inValue = new GetProgramIntroPageToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ProgramName = ProgramName;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The blocking call returns once the whole reply string has arrived, and only that
            // string is handed back.
            GetProgramIntroPageToSynergyServerResponse retVal = ((SynergyService)(this)).GetProgramIntroPageToSynergyServer(inValue);
            return retVal.GetProgramIntroPageToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetProgramIntroPageToSynergyServerResponse> SynergyService.GetProgramIntroPageToSynergyServerAsync(GetProgramIntroPageToSynergyServerRequest request)
        {
            // This is the task form of the intro-page call. No await happens here.
            return base.Channel.GetProgramIntroPageToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// The caller receives Task&lt;GetProgramIntroPageToSynergyServerResponse&gt; and reads the
        /// result field after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<GetProgramIntroPageToSynergyServerResponse> GetProgramIntroPageToSynergyServerAsync(UserCredentials UserCredentials, string ProgramName, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetProgramIntroPageToSynergyServerRequest inValue = new GetProgramIntroPageToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ProgramName = ProgramName;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetProgramIntroPageToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSynergyCampaignCodeTestResponse SynergyService.GetSynergyCampaignCodeTest(GetSynergyCampaignCodeTestRequest request)
        {
            // Forwards the campaign-code test request to the channel unchanged.
            return base.Channel.GetSynergyCampaignCodeTest(request);
        }
        
        /// <summary>
        /// Takes eight inputs, including a GroupNumber that the non-test campaign call below lacks.
        /// The Query string is sent verbatim, so any escaping or syntax it needs is the caller's
        /// responsibility.
        /// </summary>
        public string GetSynergyCampaignCodeTest(UserCredentials UserCredentials, string SynergyCampaignName, string LicenseID, string Query, string GroupNumber, string MerchantNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetSynergyCampaignCodeTestRequest inValue = new GetSynergyCampaignCodeTestRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.SynergyCampaignName = SynergyCampaignName;
            inValue.LicenseID = LicenseID;
            inValue.Query = Query;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The single reply string is taken from the response wrapper. The other response
            // members, if any, are not surfaced.
            GetSynergyCampaignCodeTestResponse retVal = ((SynergyService)(this)).GetSynergyCampaignCodeTest(inValue);
            return retVal.GetSynergyCampaignCodeTestResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetSynergyCampaignCodeTestResponse> SynergyService.GetSynergyCampaignCodeTestAsync(GetSynergyCampaignCodeTestRequest request)
        {
            // Returns the channel task for the test variant without awaiting it.
            return base.Channel.GetSynergyCampaignCodeTestAsync(request);
        }
        
        /// <summary>
        /// This mirrors the blocking overload field by field. The awaited response must be
        /// unwrapped through GetSynergyCampaignCodeTestResult.
        /// </summary>
        public System.Threading.Tasks.Task<GetSynergyCampaignCodeTestResponse> GetSynergyCampaignCodeTestAsync(UserCredentials UserCredentials, string SynergyCampaignName, string LicenseID, string Query, string GroupNumber, string MerchantNumber, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetSynergyCampaignCodeTestRequest inValue = new GetSynergyCampaignCodeTestRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.SynergyCampaignName = SynergyCampaignName;
            inValue.LicenseID = LicenseID;
            inValue.Query = Query;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetSynergyCampaignCodeTestAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSynergyCampaignCodeResponse SynergyService.GetSynergyCampaignCode(GetSynergyCampaignCodeRequest request)
        {
            // Forwards the campaign-code request to the channel.
            return base.Channel.GetSynergyCampaignCode(request);
        }
        
        /// <summary>
        /// Differs from the test variant in two inputs: it has no GroupNumber and adds the
        /// ShowLoadMoney flag. The flag is stored as a plain bool, so false is sent explicitly
        /// rather than left out.
        /// </summary>
        public string GetSynergyCampaignCode(UserCredentials UserCredentials, string SynergyCampaignName, string LicenseID, string Query, string MerchantNumber, bool ShowLoadMoney, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetSynergyCampaignCodeRequest inValue = new GetSynergyCampaignCodeRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.SynergyCampaignName = SynergyCampaignName;
            inValue.LicenseID = LicenseID;
            inValue.Query = Query;
            inValue.MerchantNumber = MerchantNumber;
            inValue.ShowLoadMoney = ShowLoadMoney;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The blocking call returns just the GetSynergyCampaignCodeResult string.
            GetSynergyCampaignCodeResponse retVal = ((SynergyService)(this)).GetSynergyCampaignCode(inValue);
            return retVal.GetSynergyCampaignCodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetSynergyCampaignCodeResponse> SynergyService.GetSynergyCampaignCodeAsync(GetSynergyCampaignCodeRequest request)
        {
            // This is the async form of the explicit member and passes the channel's task straight
            // back.
            return base.Channel.GetSynergyCampaignCodeAsync(request);
        }
        
        /// <summary>
        /// The same eight fields are copied in the same order as the blocking overload. Callers
        /// await the full response and read its result field.
        /// </summary>
        public System.Threading.Tasks.Task<GetSynergyCampaignCodeResponse> GetSynergyCampaignCodeAsync(UserCredentials UserCredentials, string SynergyCampaignName, string LicenseID, string Query, string MerchantNumber, bool ShowLoadMoney, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetSynergyCampaignCodeRequest inValue = new GetSynergyCampaignCodeRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.SynergyCampaignName = SynergyCampaignName;
            inValue.LicenseID = LicenseID;
            inValue.Query = Query;
            inValue.MerchantNumber = MerchantNumber;
            inValue.ShowLoadMoney = ShowLoadMoney;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetSynergyCampaignCodeAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDashboardLoginTokenResponse SynergyService.GetDashboardLoginToken(GetDashboardLoginTokenRequest request)
        {
            // Forwards the login-token request to the channel. Nothing is logged or altered here.
            return base.Channel.GetDashboardLoginToken(request);
        }
        
        /// <summary>
        /// Places UserName, Password and Country into the request as given, next to the
        /// UserCredentials object, and returns the token string. The client applies no hashing or
        /// encoding of its own; what goes over the wire depends on the binding.
        /// </summary>
        public string GetDashboardLoginToken(UserCredentials UserCredentials, string GroupNumber, string MerchantNumber, string UserName, string Password, string Country, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetDashboardLoginTokenRequest inValue = new GetDashboardLoginTokenRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.UserName = UserName;
            inValue.Password = Password;
            inValue.Country = Country;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The token is whatever string the service returns in GetDashboardLoginTokenResult,
            // formatted according to ResponseFormat.
            GetDashboardLoginTokenResponse retVal = ((SynergyService)(this)).GetDashboardLoginToken(inValue);
            return retVal.GetDashboardLoginTokenResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetDashboardLoginTokenResponse> SynergyService.GetDashboardLoginTokenAsync(GetDashboardLoginTokenRequest request)
        {
            // Returns the channel task for the token request without awaiting it.
            return base.Channel.GetDashboardLoginTokenAsync(request);
        }
        
        /// <summary>
        /// This builds the same eight-field request as the blocking overload. The token has to be
        /// read from the awaited response wrapper.
        /// </summary>
        public System.Threading.Tasks.Task<GetDashboardLoginTokenResponse> GetDashboardLoginTokenAsync(UserCredentials UserCredentials, string GroupNumber, string MerchantNumber, string UserName, string Password, string Country, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetDashboardLoginTokenRequest inValue = new GetDashboardLoginTokenRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantNumber = MerchantNumber;
            inValue.UserName = UserName;
            inValue.Password = Password;
            inValue.Country = Country;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetDashboardLoginTokenAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendRequestResponse SynergyService.SendRequest(SendRequestRequest request)
        {
            // Forwards the date-carrying request to the channel.
            return base.Channel.SendRequest(request);
        }
        
        /// <summary>
        /// Sends one DateTime and returns the service's bool answer. The value keeps whatever Kind
        /// the caller gave it, and this method does no time-zone conversion.
        /// </summary>
        public bool SendRequest(UserCredentials UserCredentials, System.DateTime date)
        {
            SendRequestRequest inValue = new SendRequestRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.date = date;
            SendRequestResponse retVal = ((SynergyService)(this)).SendRequest(inValue);
            // The bool comes back directly from the response. A false is a normal reply, not an
            // exception.
            return retVal.SendRequestResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SendRequestResponse> SynergyService.SendRequestAsync(SendRequestRequest request)
        {
            // This is the task form of the date send. The channel task is returned as is.
            return base.Channel.SendRequestAsync(request);
        }
        
        /// <summary>
        /// Callers await a SendRequestResponse and read SendRequestResult. The bool is not
        /// unwrapped for them.
        /// </summary>
        public System.Threading.Tasks.Task<SendRequestResponse> SendRequestAsync(UserCredentials UserCredentials, System.DateTime date)
        {
            SendRequestRequest inValue = new SendRequestRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.date = date;
            return ((SynergyService)(this)).SendRequestAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRequestResponse SynergyService.GetRequest(GetRequestRequest request)
        {
            // This is the counterpart read operation. Its request carries only credentials.
            return base.Channel.GetRequest(request);
        }
        
        /// <summary>
        /// Needs nothing beyond credentials and returns a DateTime read from the response. No
        /// conversion to local or UTC time is applied here.
        /// </summary>
        public System.DateTime GetRequest(UserCredentials UserCredentials)
        {
            GetRequestRequest inValue = new GetRequestRequest();
            inValue.UserCredentials = UserCredentials;
            GetRequestResponse retVal = ((SynergyService)(this)).GetRequest(inValue);
            return retVal.GetRequestResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRequestResponse> SynergyService.GetRequestAsync(GetRequestRequest request)
        {
            // Returns the pending channel task for the date read.
            return base.Channel.GetRequestAsync(request);
        }
        
        /// <summary>
        /// The awaited GetRequestResponse holds the DateTime in GetRequestResult.
        /// </summary>
        public System.Threading.Tasks.Task<GetRequestResponse> GetRequestAsync(UserCredentials UserCredentials)
        {
            GetRequestRequest inValue = new GetRequestRequest();
            inValue.UserCredentials = UserCredentials;
            return ((SynergyService)(this)).GetRequestAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendApptsDataResponse SynergyService.SendApptsData(SendApptsDataRequest request)
        {
            // Forwards the dataset-carrying request to the channel.
            return base.Channel.SendApptsData(request);
        }
        
        /// <summary>
        /// Hands the whole DataSet to the service and returns its bool reply. Only the reference is
        /// placed in the request, so the caller's DataSet object is not copied before it is sent.
        /// </summary>
        public bool SendApptsData(UserCredentials UserCredentials, System.Data.DataSet ds)
        {
            SendApptsDataRequest inValue = new SendApptsDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ds = ds;
            SendApptsDataResponse retVal = ((SynergyService)(this)).SendApptsData(inValue);
            // A false result is returned as a value. Only transport or service faults become
            // exceptions.
            return retVal.SendApptsDataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SendApptsDataResponse> SynergyService.SendApptsDataAsync(SendApptsDataRequest request)
        {
            // This is the async form of the dataset send, with the channel task returned
            // untouched.
            return base.Channel.SendApptsDataAsync(request);
        }
        
        /// <summary>
        /// The same DataSet reference goes into the request. The caller receives the response task
        /// and unwraps SendApptsDataResult.
        /// </summary>
        public System.Threading.Tasks.Task<SendApptsDataResponse> SendApptsDataAsync(UserCredentials UserCredentials, System.Data.DataSet ds)
        {
            SendApptsDataRequest inValue = new SendApptsDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ds = ds;
            return ((SynergyService)(this)).SendApptsDataAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetApptsDataResponse SynergyService.GetApptsData(GetApptsDataRequest request)
        {
            // This is the read side of the appointment data. Its request holds only credentials.
            return base.Channel.GetApptsData(request);
        }
        
        /// <summary>
        /// Returns the DataSet taken from the response wrapper. Its tables and rows are whatever
        /// the service serialized.
        /// </summary>
        public System.Data.DataSet GetApptsData(UserCredentials UserCredentials)
        {
            GetApptsDataRequest inValue = new GetApptsDataRequest();
            inValue.UserCredentials = UserCredentials;
            GetApptsDataResponse retVal = ((SynergyService)(this)).GetApptsData(inValue);
            return retVal.GetApptsDataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetApptsDataResponse> SynergyService.GetApptsDataAsync(GetApptsDataRequest request)
        {
            // Returns the channel task for the dataset read without awaiting it.
            return base.Channel.GetApptsDataAsync(request);
        }
        
        /// <summary>
        /// After awaiting, the DataSet sits in GetApptsDataResult on the response.
        /// </summary>
        public System.Threading.Tasks.Task<GetApptsDataResponse> GetApptsDataAsync(UserCredentials UserCredentials)
        {
            GetApptsDataRequest inValue = new GetApptsDataRequest();
            inValue.UserCredentials = UserCredentials;
            return ((SynergyService)(this)).GetApptsDataAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantRecordsToSynergyServerResponse SynergyService.GetMerchantRecordsToSynergyServer(GetMerchantRecordsToSynergyServerRequest request)
        {
            // Forwards the merchant-records request, including the server location, to the
            // channel.
            return base.Channel.GetMerchantRecordsToSynergyServer(request);
        }
        
        /// <summary>
        /// The Cards string goes over as a single value and is not split or validated here. Any
        /// list format inside it is agreed with the service, not enforced by this method.
        /// </summary>
        public string GetMerchantRecordsToSynergyServer(UserCredentials UserCredentials, string Cards, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetMerchantRecordsToSynergyServerRequest inValue = new GetMerchantRecordsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Returns just the record text, shaped by the ResponseFormat in the request.
            GetMerchantRecordsToSynergyServerResponse retVal = ((SynergyService)(this)).GetMerchantRecordsToSynergyServer(inValue);
            return retVal.GetMerchantRecordsToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantRecordsToSynergyServerResponse> SynergyService.GetMerchantRecordsToSynergyServerAsync(GetMerchantRecordsToSynergyServerRequest request)
        {
            // This is the task form of the located merchant-records call.
            return base.Channel.GetMerchantRecordsToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// This has the same four fields as the blocking form. Callers read
        /// GetMerchantRecordsToSynergyServerResult after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantRecordsToSynergyServerResponse> GetMerchantRecordsToSynergyServerAsync(UserCredentials UserCredentials, string Cards, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetMerchantRecordsToSynergyServerRequest inValue = new GetMerchantRecordsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetMerchantRecordsToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantRecordsInPagesResponse SynergyService.GetMerchantRecordsInPages(GetMerchantRecordsInPagesRequest request)
        {
            // Forwards the paged merchant-records request to the channel.
            return base.Channel.GetMerchantRecordsInPages(request);
        }
        
        /// <summary>
        /// Takes the page list as one comma-separated string instead of a server location. A value
        /// like "1,3,4" is sent verbatim, with no parsing, deduplication or range checking on the
        /// client.
        /// </summary>
        public string GetMerchantRecordsInPages(UserCredentials UserCredentials, string Cards, ResponseFormat ResponseFormat, string PageNumbersCommaSeparated)
        {
            GetMerchantRecordsInPagesRequest inValue = new GetMerchantRecordsInPagesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            inValue.ResponseFormat = ResponseFormat;
            inValue.PageNumbersCommaSeparated = PageNumbersCommaSeparated;
            // The reply string covers whatever pages the service chose to return for that list.
            GetMerchantRecordsInPagesResponse retVal = ((SynergyService)(this)).GetMerchantRecordsInPages(inValue);
            return retVal.GetMerchantRecordsInPagesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantRecordsInPagesResponse> SynergyService.GetMerchantRecordsInPagesAsync(GetMerchantRecordsInPagesRequest request)
        {
            // Returns the channel task for the paged lookup without awaiting it.
            return base.Channel.GetMerchantRecordsInPagesAsync(request);
        }
        
        /// <summary>
        /// This builds the same request as the blocking form, and the awaited response must be
        /// unwrapped through GetMerchantRecordsInPagesResult.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantRecordsInPagesResponse> GetMerchantRecordsInPagesAsync(UserCredentials UserCredentials, string Cards, ResponseFormat ResponseFormat, string PageNumbersCommaSeparated)
        {
            GetMerchantRecordsInPagesRequest inValue = new GetMerchantRecordsInPagesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            inValue.ResponseFormat = ResponseFormat;
            inValue.PageNumbersCommaSeparated = PageNumbersCommaSeparated;
            return ((SynergyService)(this)).GetMerchantRecordsInPagesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantRecordsResponse SynergyService.GetMerchantRecords(GetMerchantRecordsRequest request)
        {
            // Forwards the plain merchant-records request, which carries no server location and no
            // page list.
            return base.Channel.GetMerchantRecords(request);
        }
        
        /// <summary>
        /// This is the narrowest merchant-records overload: credentials, Cards and ResponseFormat
        /// only. Its request type differs from the located and paged variants, so each reaches its
        /// own remote operation.
        /// </summary>
        public string GetMerchantRecords(UserCredentials UserCredentials, string Cards, ResponseFormat ResponseFormat)
        {
            GetMerchantRecordsRequest inValue = new GetMerchantRecordsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            inValue.ResponseFormat = ResponseFormat;
            // The blocking call returns only the record string.
            GetMerchantRecordsResponse retVal = ((SynergyService)(this)).GetMerchantRecords(inValue);
            return retVal.GetMerchantRecordsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantRecordsResponse> SynergyService.GetMerchantRecordsAsync(GetMerchantRecordsRequest request)
        {
            // This is the task form of the plain merchant-records call.
            return base.Channel.GetMerchantRecordsAsync(request);
        }
        
        /// <summary>
        /// Callers await a GetMerchantRecordsResponse and read GetMerchantRecordsResult from it.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantRecordsResponse> GetMerchantRecordsAsync(UserCredentials UserCredentials, string Cards, ResponseFormat ResponseFormat)
        {
            GetMerchantRecordsRequest inValue = new GetMerchantRecordsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).GetMerchantRecordsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantsToSynergyServerResponse SynergyService.GetMerchantsToSynergyServer(GetMerchantsToSynergyServerRequest request)
        {
            // Forwards the merchant list request, which names a server location, to the channel.
            return base.Channel.GetMerchantsToSynergyServer(request);
        }
        
        /// <summary>
        /// Returns an XmlNode rather than a formatted string. This request has no ResponseFormat
        /// field, so the caller walks the XML itself.
        /// </summary>
        public System.Xml.XmlNode GetMerchantsToSynergyServer(UserCredentials UserCredentials, string SynergyServerLocation)
        {
            GetMerchantsToSynergyServerRequest inValue = new GetMerchantsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.SynergyServerLocation = SynergyServerLocation;
            GetMerchantsToSynergyServerResponse retVal = ((SynergyService)(this)).GetMerchantsToSynergyServer(inValue);
            // The node is returned as it appears on the response wrapper.
            return retVal.GetMerchantsToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantsToSynergyServerResponse> SynergyService.GetMerchantsToSynergyServerAsync(GetMerchantsToSynergyServerRequest request)
        {
            // Returns the channel task for the located merchant list.
            return base.Channel.GetMerchantsToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// The awaited response carries the XmlNode in GetMerchantsToSynergyServerResult.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantsToSynergyServerResponse> GetMerchantsToSynergyServerAsync(UserCredentials UserCredentials, string SynergyServerLocation)
        {
            GetMerchantsToSynergyServerRequest inValue = new GetMerchantsToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetMerchantsToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantsResponse SynergyService.GetMerchants(GetMerchantsRequest request)
        {
            // Forwards the credentials-only merchant list request.
            return base.Channel.GetMerchants(request);
        }
        
        /// <summary>
        /// Has the same XmlNode return shape as the located variant, but the request carries
        /// nothing except credentials.
        /// </summary>
        public System.Xml.XmlNode GetMerchants(UserCredentials UserCredentials)
        {
            GetMerchantsRequest inValue = new GetMerchantsRequest();
            inValue.UserCredentials = UserCredentials;
            GetMerchantsResponse retVal = ((SynergyService)(this)).GetMerchants(inValue);
            return retVal.GetMerchantsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantsResponse> SynergyService.GetMerchantsAsync(GetMerchantsRequest request)
        {
            // This is the task form of the credentials-only merchant list.
            return base.Channel.GetMerchantsAsync(request);
        }
        
        /// <summary>
        /// After awaiting, callers read the node from GetMerchantsResult.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantsResponse> GetMerchantsAsync(UserCredentials UserCredentials)
        {
            GetMerchantsRequest inValue = new GetMerchantsRequest();
            inValue.UserCredentials = UserCredentials;
            return ((SynergyService)(this)).GetMerchantsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMerchantsDataToSynergyServerResponse SynergyService.GetMerchantsDataToSynergyServer(GetMerchantsDataToSynergyServerRequest request)
        {
            // Forwards the merchant-data request, which combines Cards with a server location, to
            // the channel.
            return base.Channel.GetMerchantsDataToSynergyServer(request);
        }
        
        /// <summary>
        /// Takes a Cards string and a location and returns XML. Cards is passed unparsed, just as
        /// in the string-returning record calls above.
        /// </summary>
        public System.Xml.XmlNode GetMerchantsDataToSynergyServer(UserCredentials UserCredentials, string Cards, string SynergyServerLocation)
        {
            GetMerchantsDataToSynergyServerRequest inValue = new GetMerchantsDataToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The XmlNode is taken from the response wrapper and handed back unchanged.
            GetMerchantsDataToSynergyServerResponse retVal = ((SynergyService)(this)).GetMerchantsDataToSynergyServer(inValue);
            return retVal.GetMerchantsDataToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetMerchantsDataToSynergyServerResponse> SynergyService.GetMerchantsDataToSynergyServerAsync(GetMerchantsDataToSynergyServerRequest request)
        {
            // Returns the channel task for the merchant-data request without awaiting it.
            return base.Channel.GetMerchantsDataToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// This builds the same three-field request as the blocking overload. The caller unwraps
        /// GetMerchantsDataToSynergyServerResult after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<GetMerchantsDataToSynergyServerResponse> GetMerchantsDataToSynergyServerAsync(UserCredentials UserCredentials, string Cards, string SynergyServerLocation)
        {
            GetMerchantsDataToSynergyServerRequest inValue = new GetMerchantsDataToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.Cards = Cards;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetMerchantsDataToSynergyServerAsync(inValue);
        }
    }
}
