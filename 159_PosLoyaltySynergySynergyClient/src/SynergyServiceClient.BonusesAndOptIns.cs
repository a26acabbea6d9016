/*
 * Wraps the remote operations of the Synergy service for balance inquiries, client
 * registration-date and opt-in updates, mobile payment registration, bonus and gift promotions,
 * text fees, birthdays and gift-card redemption. An operation can have up to four members:
 * explicit SynergyService implementations that pass a request object straight to the WCF channel
 * held by ClientBase, and public synchronous and asynchronous wrappers that copy their arguments
 * one to one into a new request object and call back through the interface. Synchronous wrappers
 * return only the result string from the response. Asynchronous wrappers return the task of the
 * whole response object. No argument is checked or transformed on the way out, and no state is
 * kept between calls apart from the channel that ClientBase owns.
 */
namespace Pos.Loyalty.Synergy.SynergyClient {
    using System;
    
    
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService {
        
        /// <summary>
        /// Builds a BalanceInquiryPOSTestRequest from the five arguments, sends it through the
        /// interface's synchronous operation and returns only the result string. Nothing here
        /// catches exceptions, so a fault or transport error from the channel reaches the caller
        /// unchanged.
        /// </summary>
        public string BalanceInquiryPOSTest(UserCredentials UserCredentials, string MerchantLorsaVexID, string CommaSeparatedClientSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            // A new request object is created on every call, so concurrent callers never share
            // request state. Each property below is copied from the argument with the same name,
            // and a null argument stays null.
            BalanceInquiryPOSTestRequest inValue = new BalanceInquiryPOSTestRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CommaSeparatedClientSurrogate = CommaSeparatedClientSurrogate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast is required. The overload that takes a request object is an explicit
            // interface member, so it can only be reached through a SynergyService reference.
            // Without the cast the call would not bind to it. This call blocks until the service
            // replies or the channel fails.
            BalanceInquiryPOSTestResponse retVal = ((SynergyService)(this)).BalanceInquiryPOSTest(inValue);
            // Only the result string leaves this method and the rest of the response object is
            // discarded. The string is returned unparsed, exactly as the response carried it.
            return retVal.BalanceInquiryPOSTestResult;
        }

        /// <summary>
        /// EditorBrowsableState.Advanced hides this member from default IntelliSense lists, which
        /// leaves the public overload below as the visible entry point. The body passes the request
        /// untouched to the channel and returns that task without awaiting it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<BalanceInquiryPOSTestResponse> SynergyService.BalanceInquiryPOSTestAsync(BalanceInquiryPOSTestRequest request) {
            return base.Channel.BalanceInquiryPOSTestAsync(request);
        }
        
        /// <summary>
        /// Asynchronous counterpart of the wrapper above. Unlike the synchronous form it hands back
        /// the whole BalanceInquiryPOSTestResponse, so after awaiting, the caller reads
        /// BalanceInquiryPOSTestResult itself.
        /// </summary>
        public System.Threading.Tasks.Task<BalanceInquiryPOSTestResponse> BalanceInquiryPOSTestAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CommaSeparatedClientSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            BalanceInquiryPOSTestRequest inValue = new BalanceInquiryPOSTestRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CommaSeparatedClientSurrogate = CommaSeparatedClientSurrogate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The task is returned as is, with no await, so this method adds no continuation and
            // no error handling of its own.
            return ((SynergyService)(this)).BalanceInquiryPOSTestAsync(inValue);
        }

        /// <summary>
        /// Like every explicit member in this class, this is a single line that forwards to
        /// base.Channel. Serialization and transport behaviour therefore come from the channel, not
        /// from this code.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BalanceInquiryPOSOver20Response SynergyService.BalanceInquiryPOSOver20(BalanceInquiryPOSOver20Request request) {
            return base.Channel.BalanceInquiryPOSOver20(request);
        }
        
        /// <summary>
        /// The client numbers go to the service as a single comma separated string, as the
        /// parameter name states. This method neither splits nor checks that string; whatever the
        /// caller passes is sent as is. MerchantLorsaVexID is likewise sent unchanged.
        /// </summary>
        public string BalanceInquiryPOSOver20(UserCredentials UserCredentials, string MerchantLorsaVexID, string CommaSeparatedClientSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            // The fields are the same five as in BalanceInquiryPOSTest, but the request type
            // differs, so identical arguments reach a different service operation depending on
            // which wrapper is called.
            BalanceInquiryPOSOver20Request inValue = new BalanceInquiryPOSOver20Request();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CommaSeparatedClientSurrogate = CommaSeparatedClientSurrogate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Dispatches through the explicit member just above. The cast is needed for the same
            // reason as in the test variant.
            BalanceInquiryPOSOver20Response retVal = ((SynergyService)(this)).BalanceInquiryPOSOver20(inValue);
            return retVal.BalanceInquiryPOSOver20Result;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<BalanceInquiryPOSOver20Response> SynergyService.BalanceInquiryPOSOver20Async(BalanceInquiryPOSOver20Request request) {
            // Returns the channel's task directly. The response type carries
            // BalanceInquiryPOSOver20Result, which the synchronous wrapper unwraps.
            return base.Channel.BalanceInquiryPOSOver20Async(request);
        }
        
        /// <summary>
        /// Returns the whole BalanceInquiryPOSOver20Response after the task completes, not the
        /// result string. Callers moving from the synchronous form must read
        /// BalanceInquiryPOSOver20Result themselves.
        /// </summary>
        public System.Threading.Tasks.Task<BalanceInquiryPOSOver20Response> BalanceInquiryPOSOver20Async(UserCredentials UserCredentials, string MerchantLorsaVexID, string CommaSeparatedClientSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            BalanceInquiryPOSOver20Request inValue = new BalanceInquiryPOSOver20Request();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CommaSeparatedClientSurrogate = CommaSeparatedClientSurrogate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).BalanceInquiryPOSOver20Async(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientUpdateRegDateResponse SynergyService.ClientUpdateRegDate(ClientUpdateRegDateRequest request) {
            // Forwards the registration-date update unchanged to the channel.
            return base.Channel.ClientUpdateRegDate(request);
        }
        
        /// <summary>
        /// RegistrationDate is a plain string, not a DateTime. No date formatting or parsing
        /// happens here, and the text reaches the service exactly as the caller wrote it. Any
        /// format rules belong to the service.
        /// </summary>
        public string ClientUpdateRegDate(UserCredentials UserCredentials, string ClientNumber, string RegistrationDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateRegDateRequest inValue = new ClientUpdateRegDateRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.RegistrationDate = RegistrationDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Returns after the service answers. Only ClientUpdateRegDateResult is kept from the
            // response.
            ClientUpdateRegDateResponse retVal = ((SynergyService)(this)).ClientUpdateRegDate(inValue);
            return retVal.ClientUpdateRegDateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientUpdateRegDateResponse> SynergyService.ClientUpdateRegDateAsync(ClientUpdateRegDateRequest request) {
            return base.Channel.ClientUpdateRegDateAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form with the same string-typed RegistrationDate. The task yields the full
        /// ClientUpdateRegDateResponse.
        /// </summary>
        public System.Threading.Tasks.Task<ClientUpdateRegDateResponse> ClientUpdateRegDateAsync(UserCredentials UserCredentials, string ClientNumber, string RegistrationDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateRegDateRequest inValue = new ClientUpdateRegDateRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.RegistrationDate = RegistrationDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientUpdateRegDateAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientUpdateTextOptinResponse SynergyService.ClientUpdateTextOptin(ClientUpdateTextOptinRequest request) {
            // Forwards the text opt-in request to the channel untouched.
            return base.Channel.ClientUpdateTextOptin(request);
        }
        
        /// <summary>
        /// TextOptin is a string rather than a bool. This wrapper does not map yes/no or true/false
        /// values, and whatever text is passed is what the service receives.
        /// </summary>
        public string ClientUpdateTextOptin(UserCredentials UserCredentials, string ClientNumber, string TextOptin, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateTextOptinRequest inValue = new ClientUpdateTextOptinRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            // ClientNumber identifies the client here. The mobile payment wrapper further down
            // identifies its target by CardNumber instead.
            inValue.TextOptin = TextOptin;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            ClientUpdateTextOptinResponse retVal = ((SynergyService)(this)).ClientUpdateTextOptin(inValue);
            return retVal.ClientUpdateTextOptinResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientUpdateTextOptinResponse> SynergyService.ClientUpdateTextOptinAsync(ClientUpdateTextOptinRequest request) {
            return base.Channel.ClientUpdateTextOptinAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form of the text opt-in update. The caller reads
        /// ClientUpdateTextOptinResult from the awaited response.
        /// </summary>
        public System.Threading.Tasks.Task<ClientUpdateTextOptinResponse> ClientUpdateTextOptinAsync(UserCredentials UserCredentials, string ClientNumber, string TextOptin, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateTextOptinRequest inValue = new ClientUpdateTextOptinRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.TextOptin = TextOptin;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientUpdateTextOptinAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientUpdateEmailOptinResponse SynergyService.ClientUpdateEmailOptin(ClientUpdateEmailOptinRequest request) {
            // Forwards the email opt-in request to the channel untouched.
            return base.Channel.ClientUpdateEmailOptin(request);
        }
        
        /// <summary>
        /// Has the same shape as the text opt-in wrapper: ClientNumber plus one opt-in string. The
        /// two differ only in request type and field name, so calling the wrong one still compiles
        /// and changes the other channel's opt-in.
        /// </summary>
        public string ClientUpdateEmailOptin(UserCredentials UserCredentials, string ClientNumber, string EmailOptin, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateEmailOptinRequest inValue = new ClientUpdateEmailOptinRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.EmailOptin = EmailOptin;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            ClientUpdateEmailOptinResponse retVal = ((SynergyService)(this)).ClientUpdateEmailOptin(inValue);
            return retVal.ClientUpdateEmailOptinResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientUpdateEmailOptinResponse> SynergyService.ClientUpdateEmailOptinAsync(ClientUpdateEmailOptinRequest request) {
            return base.Channel.ClientUpdateEmailOptinAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form of the email opt-in update. It returns the full response object, not
        /// the result string.
        /// </summary>
        public System.Threading.Tasks.Task<ClientUpdateEmailOptinResponse> ClientUpdateEmailOptinAsync(UserCredentials UserCredentials, string ClientNumber, string EmailOptin, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateEmailOptinRequest inValue = new ClientUpdateEmailOptinRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.EmailOptin = EmailOptin;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientUpdateEmailOptinAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MobilePaymentRegResponse SynergyService.MobilePaymentReg(MobilePaymentRegRequest request) {
            // Forwards mobile payment registration to the channel.
            return base.Channel.MobilePaymentReg(request);
        }
        
        /// <summary>
        /// Targets a CardNumber rather than a ClientNumber. MobilePaymentFlag is a real bool,
        /// unlike the string opt-in values above, so only true or false can be sent.
        /// </summary>
        public string MobilePaymentReg(UserCredentials UserCredentials, string CardNumber, bool MobilePaymentFlag, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            MobilePaymentRegRequest inValue = new MobilePaymentRegRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.MobilePaymentFlag = MobilePaymentFlag;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Blocks until the reply arrives, then returns just MobilePaymentRegResult.
            MobilePaymentRegResponse retVal = ((SynergyService)(this)).MobilePaymentReg(inValue);
            return retVal.MobilePaymentRegResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<MobilePaymentRegResponse> SynergyService.MobilePaymentRegAsync(MobilePaymentRegRequest request) {
            return base.Channel.MobilePaymentRegAsync(request);
        }
        
        /// <summary>
        /// Asynchronous counterpart with the same card and bool flag. It returns the task of the
        /// whole MobilePaymentRegResponse.
        /// </summary>
        public System.Threading.Tasks.Task<MobilePaymentRegResponse> MobilePaymentRegAsync(UserCredentials UserCredentials, string CardNumber, bool MobilePaymentFlag, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            MobilePaymentRegRequest inValue = new MobilePaymentRegRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.MobilePaymentFlag = MobilePaymentFlag;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).MobilePaymentRegAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetBonusPointsResponse SynergyService.SetBonusPoints(SetBonusPointsRequest request) {
            // Forwards the bonus-points request to the channel.
            return base.Channel.SetBonusPoints(request);
        }
        
        /// <summary>
        /// This method takes eleven arguments and copies them in declaration order. Because
        /// DateFrom, DateTo, TimeFrom and TimeTo are all strings, swapping two of them compiles
        /// cleanly and goes unnoticed here. DayOfWeek is the service's own enum; Sunday is 0.
        /// </summary>
        public string SetBonusPoints(UserCredentials UserCredentials, string MerchantID, string GroupNumber, DayOfWeek DayOfWeek, decimal BonusPoints, string DateFrom, string DateTo, string TimeFrom, string TimeTo, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            // Field assignments follow the parameter list. When a field is added to the request,
            // both this wrapper and the asynchronous one below need a matching line. Otherwise
            // that field goes out at its type's default value, such as null for a string or 0 for
            // a decimal.
            SetBonusPointsRequest inValue = new SetBonusPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.DayOfWeek = DayOfWeek;
            // BonusPoints is a decimal and is copied with no rounding or range check. A value of
            // 2.5, for example, is sent as 2.5, and a negative value is sent unchanged.
            inValue.BonusPoints = BonusPoints;
            inValue.DateFrom = DateFrom;
            inValue.DateTo = DateTo;
            inValue.TimeFrom = TimeFrom;
            inValue.TimeTo = TimeTo;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Dispatches through the explicit member above and keeps only SetBonusPointsResult.
            SetBonusPointsResponse retVal = ((SynergyService)(this)).SetBonusPoints(inValue);
            return retVal.SetBonusPointsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetBonusPointsResponse> SynergyService.SetBonusPointsAsync(SetBonusPointsRequest request) {
            return base.Channel.SetBonusPointsAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form that takes the same eleven arguments in the same order. The same risk
        /// applies that two string-typed date or time arguments can be swapped without a compile
        /// error.
        /// </summary>
        public System.Threading.Tasks.Task<SetBonusPointsResponse> SetBonusPointsAsync(UserCredentials UserCredentials, string MerchantID, string GroupNumber, DayOfWeek DayOfWeek, decimal BonusPoints, string DateFrom, string DateTo, string TimeFrom, string TimeTo, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            SetBonusPointsRequest inValue = new SetBonusPointsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.DayOfWeek = DayOfWeek;
            inValue.BonusPoints = BonusPoints;
            inValue.DateFrom = DateFrom;
            inValue.DateTo = DateTo;
            inValue.TimeFrom = TimeFrom;
            inValue.TimeTo = TimeTo;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).SetBonusPointsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GiftLoadBonusResponse SynergyService.GiftLoadBonus(GiftLoadBonusRequest request) {
            // Forwards the gift-load bonus request to the channel.
            return base.Channel.GiftLoadBonus(request);
        }
        
        /// <summary>
        /// BonusDiscount is a decimal and the begin and end dates are strings, all sent as given.
        /// GiftLoadBonus and GiftRedeemDiscount have identical parameter lists, so choosing the
        /// wrong one compiles and only the request type tells them apart.
        /// </summary>
        public string GiftLoadBonus(UserCredentials UserCredentials, string MerchantID, string GroupNumber, decimal BonusDiscount, string BonusBeginDate, string BonusEndDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GiftLoadBonusRequest inValue = new GiftLoadBonusRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.BonusDiscount = BonusDiscount;
            inValue.BonusBeginDate = BonusBeginDate;
            inValue.BonusEndDate = BonusEndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Only GiftLoadBonusResult is returned. Nothing here checks that BonusBeginDate
            // precedes BonusEndDate.
            GiftLoadBonusResponse retVal = ((SynergyService)(this)).GiftLoadBonus(inValue);
            return retVal.GiftLoadBonusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GiftLoadBonusResponse> SynergyService.GiftLoadBonusAsync(GiftLoadBonusRequest request) {
            return base.Channel.GiftLoadBonusAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form of the gift-load bonus. The caller reads GiftLoadBonusResult from the
        /// awaited response.
        /// </summary>
        public System.Threading.Tasks.Task<GiftLoadBonusResponse> GiftLoadBonusAsync(UserCredentials UserCredentials, string MerchantID, string GroupNumber, decimal BonusDiscount, string BonusBeginDate, string BonusEndDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GiftLoadBonusRequest inValue = new GiftLoadBonusRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.BonusDiscount = BonusDiscount;
            inValue.BonusBeginDate = BonusBeginDate;
            inValue.BonusEndDate = BonusEndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GiftLoadBonusAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GiftRedeemDiscountResponse SynergyService.GiftRedeemDiscount(GiftRedeemDiscountRequest request) {
            // Forwards the gift redeem-discount request to the channel.
            return base.Channel.GiftRedeemDiscount(request);
        }
        
        /// <summary>
        /// Same eight parameters and the same copying as GiftLoadBonus, with a different request
        /// type and therefore a different service operation.
        /// </summary>
        public string GiftRedeemDiscount(UserCredentials UserCredentials, string MerchantID, string GroupNumber, decimal BonusDiscount, string BonusBeginDate, string BonusEndDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GiftRedeemDiscountRequest inValue = new GiftRedeemDiscountRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.BonusDiscount = BonusDiscount;
            inValue.BonusBeginDate = BonusBeginDate;
            inValue.BonusEndDate = BonusEndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            GiftRedeemDiscountResponse retVal = ((SynergyService)(this)).GiftRedeemDiscount(inValue);
            return retVal.GiftRedeemDiscountResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GiftRedeemDiscountResponse> SynergyService.GiftRedeemDiscountAsync(GiftRedeemDiscountRequest request) {
            return base.Channel.GiftRedeemDiscountAsync(request);
        }
        
        /// <summary>
        /// Asynchronous counterpart of the redeem-discount wrapper. It returns the full
        /// GiftRedeemDiscountResponse.
        /// </summary>
        public System.Threading.Tasks.Task<GiftRedeemDiscountResponse> GiftRedeemDiscountAsync(UserCredentials UserCredentials, string MerchantID, string GroupNumber, decimal BonusDiscount, string BonusBeginDate, string BonusEndDate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            GiftRedeemDiscountRequest inValue = new GiftRedeemDiscountRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.BonusDiscount = BonusDiscount;
            inValue.BonusBeginDate = BonusBeginDate;
            inValue.BonusEndDate = BonusEndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GiftRedeemDiscountAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DorrevoTextFeesResponse SynergyService.DorrevoTextFees(DorrevoTextFeesRequest request) {
            // Forwards the text-fee request to the channel.
            return base.Channel.DorrevoTextFees(request);
        }
        
        /// <summary>
        /// NumMessages and Amount are passed as two independent values, and Amount is not derived
        /// from the message count here. For example, 3 messages with an Amount of 0.30 go out as
        /// exactly those two numbers. Date is a System.DateTime, so its text form on the wire comes
        /// from the serializer, not from this code.
        /// </summary>
        public string DorrevoTextFees(UserCredentials UserCredentials, string MerchantID, string GroupNumber, int NumMessages, decimal Amount, System.DateTime Date, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            DorrevoTextFeesRequest inValue = new DorrevoTextFeesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.NumMessages = NumMessages;
            inValue.Amount = Amount;
            inValue.Date = Date;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Returns DorrevoTextFeesResult once the service replies. Channel exceptions are not
            // caught.
            DorrevoTextFeesResponse retVal = ((SynergyService)(this)).DorrevoTextFees(inValue);
            return retVal.DorrevoTextFeesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DorrevoTextFeesResponse> SynergyService.DorrevoTextFeesAsync(DorrevoTextFeesRequest request) {
            // Returns the channel's task for the text-fee request directly, without awaiting it.
            return base.Channel.DorrevoTextFeesAsync(request);
        }
        
        /// <summary>
        /// This is the awaitable form of DorrevoTextFees and has the same DateTime handling.
        /// </summary>
        public System.Threading.Tasks.Task<DorrevoTextFeesResponse> DorrevoTextFeesAsync(UserCredentials UserCredentials, string MerchantID, string GroupNumber, int NumMessages, decimal Amount, System.DateTime Date, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            DorrevoTextFeesRequest inValue = new DorrevoTextFeesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.GroupNumber = GroupNumber;
            inValue.NumMessages = NumMessages;
            inValue.Amount = Amount;
            inValue.Date = Date;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).DorrevoTextFeesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddCLedgerBonusResponse SynergyService.AddCLedgerBonus(AddCLedgerBonusRequest request) {
            // Forwards the per-card bonus request to the channel.
            return base.Channel.AddCLedgerBonus(request);
        }
        
        /// <summary>
        /// Unlike SetBonusPoints, which addresses a merchant and group, this wrapper addresses a
        /// single CardNumber. It also carries Clerk and TerminalID strings, all copied unchanged.
        /// </summary>
        public string AddCLedgerBonus(UserCredentials UserCredentials, string MerchantID, string CardNumber, decimal BonusPoints, string BonusDescription, string Clerk, string TerminalID, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddCLedgerBonusRequest inValue = new AddCLedgerBonusRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CardNumber = CardNumber;
            // BonusPoints is copied as is, with no sign or range check in this method.
            inValue.BonusPoints = BonusPoints;
            inValue.BonusDescription = BonusDescription;
            inValue.Clerk = Clerk;
            inValue.TerminalID = TerminalID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddCLedgerBonusResponse retVal = ((SynergyService)(this)).AddCLedgerBonus(inValue);
            return retVal.AddCLedgerBonusResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddCLedgerBonusResponse> SynergyService.AddCLedgerBonusAsync(AddCLedgerBonusRequest request) {
            return base.Channel.AddCLedgerBonusAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form of the per-card bonus. It returns the task of the whole
        /// AddCLedgerBonusResponse.
        /// </summary>
        public System.Threading.Tasks.Task<AddCLedgerBonusResponse> AddCLedgerBonusAsync(UserCredentials UserCredentials, string MerchantID, string CardNumber, decimal BonusPoints, string BonusDescription, string Clerk, string TerminalID, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddCLedgerBonusRequest inValue = new AddCLedgerBonusRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CardNumber = CardNumber;
            inValue.BonusPoints = BonusPoints;
            inValue.BonusDescription = BonusDescription;
            inValue.Clerk = Clerk;
            inValue.TerminalID = TerminalID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddCLedgerBonusAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddBonusPointsCampaingResponse SynergyService.AddBonusPointsCampaing(AddBonusPointsCampaingRequest request) {
            // Forwards the bonus campaign request to the channel.
            return base.Channel.AddBonusPointsCampaing(request);
        }
        
        /// <summary>
        /// GroupNumber comes before MerchantID here, the reverse of SetBonusPoints and the gift
        /// methods. Both are strings, so passing them in the other wrappers' order compiles and
        /// silently swaps them. Dates are DateTime values while times are strings.
        /// </summary>
        public string AddBonusPointsCampaing(UserCredentials UserCredentials, string GroupNumber, string MerchantID, decimal BonusPoints, string BonusDescription, System.DateTime BonusDateFrom, string BonusTimeFrom, System.DateTime BonusDateTo, string BonusTimeTo, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddBonusPointsCampaingRequest inValue = new AddBonusPointsCampaingRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantID = MerchantID;
            inValue.BonusPoints = BonusPoints;
            inValue.BonusDescription = BonusDescription;
            // Nothing here truncates BonusDateFrom to a date. Any time-of-day it carries is sent
            // as well, next to the separate BonusTimeFrom string, and the two are not reconciled.
            inValue.BonusDateFrom = BonusDateFrom;
            inValue.BonusTimeFrom = BonusTimeFrom;
            // BonusDateTo is not compared with BonusDateFrom, so an end date before the start date
            // is still sent.
            inValue.BonusDateTo = BonusDateTo;
            inValue.BonusTimeTo = BonusTimeTo;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            AddBonusPointsCampaingResponse retVal = ((SynergyService)(this)).AddBonusPointsCampaing(inValue);
            return retVal.AddBonusPointsCampaingResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddBonusPointsCampaingResponse> SynergyService.AddBonusPointsCampaingAsync(AddBonusPointsCampaingRequest request) {
            return base.Channel.AddBonusPointsCampaingAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form with the same GroupNumber-first order and the same mix of DateTime
        /// dates and string times.
        /// </summary>
        public System.Threading.Tasks.Task<AddBonusPointsCampaingResponse> AddBonusPointsCampaingAsync(UserCredentials UserCredentials, string GroupNumber, string MerchantID, decimal BonusPoints, string BonusDescription, System.DateTime BonusDateFrom, string BonusTimeFrom, System.DateTime BonusDateTo, string BonusTimeTo, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddBonusPointsCampaingRequest inValue = new AddBonusPointsCampaingRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantID = MerchantID;
            inValue.BonusPoints = BonusPoints;
            inValue.BonusDescription = BonusDescription;
            inValue.BonusDateFrom = BonusDateFrom;
            inValue.BonusTimeFrom = BonusTimeFrom;
            inValue.BonusDateTo = BonusDateTo;
            inValue.BonusTimeTo = BonusTimeTo;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddBonusPointsCampaingAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetMultipleBirthdaysResponse SynergyService.SetMultipleBirthdays(SetMultipleBirthdaysRequest request) {
            // Forwards the multiple-birthday request to the channel.
            return base.Channel.SetMultipleBirthdays(request);
        }
        
        /// <summary>
        /// Takes five fixed birthday slots rather than a collection. A caller with fewer birthdays
        /// still supplies every slot.
        /// </summary>
        public string SetMultipleBirthdays(UserCredentials UserCredentials, string GroupNumber, string CardNumber, string Birthday1, string Birthday2, string Birthday3, string Birthday4, string Birthday5, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            SetMultipleBirthdaysRequest inValue = new SetMultipleBirthdaysRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.CardNumber = CardNumber;
            // The slots are copied one for one and are not compacted or reordered. If Birthday3 is
            // null and Birthday4 is set, the request carries exactly that gap.
            inValue.Birthday1 = Birthday1;
            inValue.Birthday2 = Birthday2;
            inValue.Birthday3 = Birthday3;
            inValue.Birthday4 = Birthday4;
            inValue.Birthday5 = Birthday5;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            SetMultipleBirthdaysResponse retVal = ((SynergyService)(this)).SetMultipleBirthdays(inValue);
            // Returns only SetMultipleBirthdaysResult.
            return retVal.SetMultipleBirthdaysResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetMultipleBirthdaysResponse> SynergyService.SetMultipleBirthdaysAsync(SetMultipleBirthdaysRequest request) {
            return base.Channel.SetMultipleBirthdaysAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form that also takes five separate birthday strings. The caller reads
        /// SetMultipleBirthdaysResult after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<SetMultipleBirthdaysResponse> SetMultipleBirthdaysAsync(UserCredentials UserCredentials, string GroupNumber, string CardNumber, string Birthday1, string Birthday2, string Birthday3, string Birthday4, string Birthday5, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            SetMultipleBirthdaysRequest inValue = new SetMultipleBirthdaysRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.CardNumber = CardNumber;
            inValue.Birthday1 = Birthday1;
            inValue.Birthday2 = Birthday2;
            inValue.Birthday3 = Birthday3;
            inValue.Birthday4 = Birthday4;
            inValue.Birthday5 = Birthday5;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).SetMultipleBirthdaysAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RedeemGiftCardOnlyResponse SynergyService.RedeemGiftCardOnly(RedeemGiftCardOnlyRequest request) {
            // Forwards the gift-card redemption request to the channel.
            return base.Channel.RedeemGiftCardOnly(request);
        }
        
        /// <summary>
        /// This is the only wrapper in this class without a SynergyServerLocation parameter, so
        /// that field is never set on this request. CardAction and AccountType are the service's
        /// own enums and are copied as given. NumPoints is a decimal and is not range-checked.
        /// </summary>
        public string RedeemGiftCardOnly(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            RedeemGiftCardOnlyRequest inValue = new RedeemGiftCardOnlyRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Dispatches through the explicit member above and returns RedeemGiftCardOnlyResult.
            RedeemGiftCardOnlyResponse retVal = ((SynergyService)(this)).RedeemGiftCardOnly(inValue);
            return retVal.RedeemGiftCardOnlyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RedeemGiftCardOnlyResponse> SynergyService.RedeemGiftCardOnlyAsync(RedeemGiftCardOnlyRequest request) {
            return base.Channel.RedeemGiftCardOnlyAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form that also lacks SynergyServerLocation. It returns the task of the
        /// whole RedeemGiftCardOnlyResponse.
        /// </summary>
        public System.Threading.Tasks.Task<RedeemGiftCardOnlyResponse> RedeemGiftCardOnlyAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CustomerCardNumber, decimal NumPoints, CardAction CardAction, string ClerkID, string CheckNumber, AccountType AccountType, ResponseFormat ResponseFormat) {
            RedeemGiftCardOnlyRequest inValue = new RedeemGiftCardOnlyRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).RedeemGiftCardOnlyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RedeemGiftCardOnlyWithNetResponse SynergyService.RedeemGiftCardOnlyWithNet(RedeemGiftCardOnlyWithNetRequest request) {
            // Forwards the net-amount redemption request unchanged to the channel. Like the other
            // explicit members, it can only be called through a SynergyService reference.
            return base.Channel.RedeemGiftCardOnlyWithNet(request);
        }
    }
}
