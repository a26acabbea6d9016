/*
 * Exposes the operations of a remote loyalty service to the rest of the program as a WCF client
 * proxy built on ClientBase. The operations cover coupon creation, client name, email and password
 * changes, card moves and linked card ranges, campaign membership and several balance inquiries.
 * Each public method copies its flat parameter list into a matching request message. It then casts
 * this to the SynergyService contract so the call reaches the explicit interface member, which
 * hands the request to the channel that ClientBase manages. Synchronous methods unwrap the single
 * string result from the reply, while Async methods return the channel's Task of the whole
 * response message. No state is kept between calls apart from that channel, and nothing here
 * validates, trims or converts arguments before they are sent.
 */
namespace Pos.Loyalty.Synergy.SynergyClient {
    
    
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService {
        
        /// <summary>
        /// Older form of coupon creation: every coupon setting goes into one
        /// CreateCoupon_oldRequest and only the string result of the reply comes back. Unlike
        /// CreateCoupon, CoupMin is a decimal here, so the two operations cannot be swapped at a
        /// call site without changing that argument.
        /// </summary>
        public string CreateCoupon_old(UserCredentials UserCredentials, string MerchantID, string CoupDesc, int CoupType, decimal CoupAmt, decimal CoupMin, System.DateTime CoupExpire, bool CoupOneTime, bool CoupAllDays, bool CoupMon, string CoupMonFrom, string CoupMonTo, bool CoupTue, string CoupTueFrom, string CoupTueTo, bool CoupWed, string CoupWedFrom, string CoupWedTo, bool CoupThu, string CoupThuFrom, string CoupThuTo, bool CoupFri, string CoupFriFrom, string CoupFriTo, bool CoupSat, string CoupSatFrom, string CoupSatTo, bool CoupSun, string CoupSunFrom, string CoupSunTo, int CoupGroupSel, bool CoupNoRoll, int CoupDays, int CoupDay2, int CoupDayX, int CoupLast, bool CoupRegMerch, System.DateTime CoupStart, bool CoupNoReward, string CoupCampaign, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            // A fresh request object is built on every call, so two calls made at the same time on
            // one client never share or overwrite a message.
            CreateCoupon_oldRequest inValue = new CreateCoupon_oldRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CoupDesc = CoupDesc;
            inValue.CoupType = CoupType;
            inValue.CoupAmt = CoupAmt;
            inValue.CoupMin = CoupMin;
            inValue.CoupExpire = CoupExpire;
            inValue.CoupOneTime = CoupOneTime;
            inValue.CoupAllDays = CoupAllDays;
            // Each weekday has an enable flag plus From and To strings. The strings are sent
            // exactly as given, with no time parsing and no check that From comes before To.
            // CoupAllDays is sent alongside the weekday flags and is not reconciled with them
            // here.
            inValue.CoupMon = CoupMon;
            inValue.CoupMonFrom = CoupMonFrom;
            inValue.CoupMonTo = CoupMonTo;
            inValue.CoupTue = CoupTue;
            inValue.CoupTueFrom = CoupTueFrom;
            inValue.CoupTueTo = CoupTueTo;
            inValue.CoupWed = CoupWed;
            inValue.CoupWedFrom = CoupWedFrom;
            inValue.CoupWedTo = CoupWedTo;
            inValue.CoupThu = CoupThu;
            inValue.CoupThuFrom = CoupThuFrom;
            inValue.CoupThuTo = CoupThuTo;
            inValue.CoupFri = CoupFri;
            inValue.CoupFriFrom = CoupFriFrom;
            inValue.CoupFriTo = CoupFriTo;
            inValue.CoupSat = CoupSat;
            inValue.CoupSatFrom = CoupSatFrom;
            inValue.CoupSatTo = CoupSatTo;
            inValue.CoupSun = CoupSun;
            inValue.CoupSunFrom = CoupSunFrom;
            inValue.CoupSunTo = CoupSunTo;
            // CoupGroupSel, CoupDays, CoupDay2, CoupDayX and CoupLast are plain ints passed
            // straight through, so zero and negative values are not rejected on this side.
            inValue.CoupGroupSel = CoupGroupSel;
            inValue.CoupNoRoll = CoupNoRoll;
            inValue.CoupDays = CoupDays;
            inValue.CoupDay2 = CoupDay2;
            inValue.CoupDayX = CoupDayX;
            inValue.CoupLast = CoupLast;
            inValue.CoupRegMerch = CoupRegMerch;
            // CoupStart and CoupExpire are DateTime values and cannot be null. A value the caller
            // never set goes out as DateTime.MinValue, and nothing here checks that the start
            // falls before the expiry.
            inValue.CoupStart = CoupStart;
            inValue.CoupNoReward = CoupNoReward;
            inValue.CoupCampaign = CoupCampaign;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast is needed because the request-taking overload is an explicit interface
            // member, reachable only through a SynergyService reference. Only
            // CreateCoupon_oldResult leaves this method. Faults and transport failures raised by
            // the channel propagate to the caller as exceptions, since nothing here catches them.
            return ((SynergyService)(this)).CreateCoupon_old(inValue).CreateCoupon_oldResult;
        }
        
        /// <summary>
        /// Explicit interface member for the async message form; it does nothing but forward to the
        /// channel. EditorBrowsable Advanced keeps it out of default IntelliSense listings, so
        /// callers normally see the flat-parameter overload instead.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateCoupon_oldResponse> SynergyService.CreateCoupon_oldAsync(CreateCoupon_oldRequest request) {
            return base.Channel.CreateCoupon_oldAsync(request);
        }
        
        /// <summary>
        /// Same field copying as the synchronous CreateCoupon_old, but the whole
        /// CreateCoupon_oldResponse is returned wrapped in a Task. The caller must await it and
        /// read CreateCoupon_oldResult itself.
        /// </summary>
        public System.Threading.Tasks.Task<CreateCoupon_oldResponse> CreateCoupon_oldAsync(UserCredentials UserCredentials, string MerchantID, string CoupDesc, int CoupType, decimal CoupAmt, decimal CoupMin, System.DateTime CoupExpire, bool CoupOneTime, bool CoupAllDays, bool CoupMon, string CoupMonFrom, string CoupMonTo, bool CoupTue, string CoupTueFrom, string CoupTueTo, bool CoupWed, string CoupWedFrom, string CoupWedTo, bool CoupThu, string CoupThuFrom, string CoupThuTo, bool CoupFri, string CoupFriFrom, string CoupFriTo, bool CoupSat, string CoupSatFrom, string CoupSatTo, bool CoupSun, string CoupSunFrom, string CoupSunTo, int CoupGroupSel, bool CoupNoRoll, int CoupDays, int CoupDay2, int CoupDayX, int CoupLast, bool CoupRegMerch, System.DateTime CoupStart, bool CoupNoReward, string CoupCampaign, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            CreateCoupon_oldRequest inValue = new CreateCoupon_oldRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CoupDesc = CoupDesc;
            inValue.CoupType = CoupType;
            inValue.CoupAmt = CoupAmt;
            inValue.CoupMin = CoupMin;
            inValue.CoupExpire = CoupExpire;
            inValue.CoupOneTime = CoupOneTime;
            inValue.CoupAllDays = CoupAllDays;
            inValue.CoupMon = CoupMon;
            inValue.CoupMonFrom = CoupMonFrom;
            inValue.CoupMonTo = CoupMonTo;
            inValue.CoupTue = CoupTue;
            inValue.CoupTueFrom = CoupTueFrom;
            inValue.CoupTueTo = CoupTueTo;
            inValue.CoupWed = CoupWed;
            inValue.CoupWedFrom = CoupWedFrom;
            inValue.CoupWedTo = CoupWedTo;
            inValue.CoupThu = CoupThu;
            inValue.CoupThuFrom = CoupThuFrom;
            inValue.CoupThuTo = CoupThuTo;
            inValue.CoupFri = CoupFri;
            inValue.CoupFriFrom = CoupFriFrom;
            inValue.CoupFriTo = CoupFriTo;
            inValue.CoupSat = CoupSat;
            inValue.CoupSatFrom = CoupSatFrom;
            inValue.CoupSatTo = CoupSatTo;
            inValue.CoupSun = CoupSun;
            inValue.CoupSunFrom = CoupSunFrom;
            inValue.CoupSunTo = CoupSunTo;
            inValue.CoupGroupSel = CoupGroupSel;
            inValue.CoupNoRoll = CoupNoRoll;
            inValue.CoupDays = CoupDays;
            inValue.CoupDay2 = CoupDay2;
            inValue.CoupDayX = CoupDayX;
            inValue.CoupLast = CoupLast;
            inValue.CoupRegMerch = CoupRegMerch;
            inValue.CoupStart = CoupStart;
            inValue.CoupNoReward = CoupNoReward;
            inValue.CoupCampaign = CoupCampaign;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The task is returned without being awaited, so errors reported through it surface
            // where the caller awaits, not inside this method.
            return ((SynergyService)(this)).CreateCoupon_oldAsync(inValue);
        }
        
        /// <summary>
        /// Synchronous message-level entry point for the current coupon operation. The public
        /// CreateCoupon overload funnels into it, and it hands the request unchanged to the channel
        /// that ClientBase manages.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateCouponResponse SynergyService.CreateCoupon(CreateCouponRequest request) {
            return base.Channel.CreateCoupon(request);
        }
        
        /// <summary>
        /// Current form of coupon creation. The parameter list matches CreateCoupon_old except that
        /// CoupMin is a string, so a minimum passed as 25.50m to the old form is passed here as the
        /// text "25.50".
        /// </summary>
        public string CreateCoupon(UserCredentials UserCredentials, string MerchantID, string CoupDesc, int CoupType, decimal CoupAmt, string CoupMin, System.DateTime CoupExpire, bool CoupOneTime, bool CoupAllDays, bool CoupMon, string CoupMonFrom, string CoupMonTo, bool CoupTue, string CoupTueFrom, string CoupTueTo, bool CoupWed, string CoupWedFrom, string CoupWedTo, bool CoupThu, string CoupThuFrom, string CoupThuTo, bool CoupFri, string CoupFriFrom, string CoupFriTo, bool CoupSat, string CoupSatFrom, string CoupSatTo, bool CoupSun, string CoupSunFrom, string CoupSunTo, int CoupGroupSel, bool CoupNoRoll, int CoupDays, int CoupDay2, int CoupDayX, int CoupLast, bool CoupRegMerch, System.DateTime CoupStart, bool CoupNoReward, string CoupCampaign, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            CreateCouponRequest inValue = new CreateCouponRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CoupDesc = CoupDesc;
            inValue.CoupType = CoupType;
            inValue.CoupAmt = CoupAmt;
            // CoupMin is copied as text without parsing, so an empty string or a culture-formatted
            // value such as "25,50" reaches the service unchanged.
            inValue.CoupMin = CoupMin;
            inValue.CoupExpire = CoupExpire;
            inValue.CoupOneTime = CoupOneTime;
            inValue.CoupAllDays = CoupAllDays;
            inValue.CoupMon = CoupMon;
            inValue.CoupMonFrom = CoupMonFrom;
            inValue.CoupMonTo = CoupMonTo;
            inValue.CoupTue = CoupTue;
            inValue.CoupTueFrom = CoupTueFrom;
            inValue.CoupTueTo = CoupTueTo;
            inValue.CoupWed = CoupWed;
            inValue.CoupWedFrom = CoupWedFrom;
            inValue.CoupWedTo = CoupWedTo;
            inValue.CoupThu = CoupThu;
            inValue.CoupThuFrom = CoupThuFrom;
            inValue.CoupThuTo = CoupThuTo;
            inValue.CoupFri = CoupFri;
            inValue.CoupFriFrom = CoupFriFrom;
            inValue.CoupFriTo = CoupFriTo;
            inValue.CoupSat = CoupSat;
            inValue.CoupSatFrom = CoupSatFrom;
            inValue.CoupSatTo = CoupSatTo;
            inValue.CoupSun = CoupSun;
            inValue.CoupSunFrom = CoupSunFrom;
            inValue.CoupSunTo = CoupSunTo;
            inValue.CoupGroupSel = CoupGroupSel;
            inValue.CoupNoRoll = CoupNoRoll;
            inValue.CoupDays = CoupDays;
            inValue.CoupDay2 = CoupDay2;
            inValue.CoupDayX = CoupDayX;
            inValue.CoupLast = CoupLast;
            inValue.CoupRegMerch = CoupRegMerch;
            inValue.CoupStart = CoupStart;
            inValue.CoupNoReward = CoupNoReward;
            // CoupCampaign may be null; the request then carries a null property, and no default
            // is substituted here.
            inValue.CoupCampaign = CoupCampaign;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Only the CreateCouponResult string is handed back. A caller that needs the response
            // message itself must use the async form or the interface member.
            return ((SynergyService)(this)).CreateCoupon(inValue).CreateCouponResult;
        }
        
        /// <summary>
        /// Async message-level counterpart used by CreateCouponAsync. It returns the channel's task
        /// directly, without awaiting or wrapping it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreateCouponResponse> SynergyService.CreateCouponAsync(CreateCouponRequest request) {
            return base.Channel.CreateCouponAsync(request);
        }
        
        /// <summary>
        /// Async twin of CreateCoupon with identical parameter copying. The caller receives the
        /// whole CreateCouponResponse and reads CreateCouponResult after awaiting it.
        /// </summary>
        public System.Threading.Tasks.Task<CreateCouponResponse> CreateCouponAsync(UserCredentials UserCredentials, string MerchantID, string CoupDesc, int CoupType, decimal CoupAmt, string CoupMin, System.DateTime CoupExpire, bool CoupOneTime, bool CoupAllDays, bool CoupMon, string CoupMonFrom, string CoupMonTo, bool CoupTue, string CoupTueFrom, string CoupTueTo, bool CoupWed, string CoupWedFrom, string CoupWedTo, bool CoupThu, string CoupThuFrom, string CoupThuTo, bool CoupFri, string CoupFriFrom, string CoupFriTo, bool CoupSat, string CoupSatFrom, string CoupSatTo, bool CoupSun, string CoupSunFrom, string CoupSunTo, int CoupGroupSel, bool CoupNoRoll, int CoupDays, int CoupDay2, int CoupDayX, int CoupLast, bool CoupRegMerch, System.DateTime CoupStart, bool CoupNoReward, string CoupCampaign, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            CreateCouponRequest inValue = new CreateCouponRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.CoupDesc = CoupDesc;
            inValue.CoupType = CoupType;
            inValue.CoupAmt = CoupAmt;
            inValue.CoupMin = CoupMin;
            inValue.CoupExpire = CoupExpire;
            inValue.CoupOneTime = CoupOneTime;
            inValue.CoupAllDays = CoupAllDays;
            inValue.CoupMon = CoupMon;
            inValue.CoupMonFrom = CoupMonFrom;
            inValue.CoupMonTo = CoupMonTo;
            inValue.CoupTue = CoupTue;
            inValue.CoupTueFrom = CoupTueFrom;
            inValue.CoupTueTo = CoupTueTo;
            inValue.CoupWed = CoupWed;
            inValue.CoupWedFrom = CoupWedFrom;
            inValue.CoupWedTo = CoupWedTo;
            inValue.CoupThu = CoupThu;
            inValue.CoupThuFrom = CoupThuFrom;
            inValue.CoupThuTo = CoupThuTo;
            inValue.CoupFri = CoupFri;
            inValue.CoupFriFrom = CoupFriFrom;
            inValue.CoupFriTo = CoupFriTo;
            inValue.CoupSat = CoupSat;
            inValue.CoupSatFrom = CoupSatFrom;
            inValue.CoupSatTo = CoupSatTo;
            inValue.CoupSun = CoupSun;
            inValue.CoupSunFrom = CoupSunFrom;
            inValue.CoupSunTo = CoupSunTo;
            inValue.CoupGroupSel = CoupGroupSel;
            inValue.CoupNoRoll = CoupNoRoll;
            inValue.CoupDays = CoupDays;
            inValue.CoupDay2 = CoupDay2;
            inValue.CoupDayX = CoupDayX;
            inValue.CoupLast = CoupLast;
            inValue.CoupRegMerch = CoupRegMerch;
            inValue.CoupStart = CoupStart;
            inValue.CoupNoReward = CoupNoReward;
            inValue.CoupCampaign = CoupCampaign;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Routed through the interface cast for the same reason as the synchronous path: the
            // message-taking overload is explicit.
            return ((SynergyService)(this)).CreateCouponAsync(inValue);
        }
        
        /// <summary>
        /// Message-level update of a client's name and email, forwarded straight to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientUpdateNameEmailResponse SynergyService.ClientUpdateNameEmail(ClientUpdateNameEmailRequest request) {
            return base.Channel.ClientUpdateNameEmail(request);
        }
        
        /// <summary>
        /// Sends first name, last name and email for the client identified by ClientNumber in one
        /// request. All three strings go out as given, so null or empty values are not filtered
        /// here.
        /// </summary>
        public string ClientUpdateNameEmail(UserCredentials UserCredentials, string ClientNumber, string FirstName, string LastName, string Email, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateNameEmailRequest inValue = new ClientUpdateNameEmailRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.FirstName = FirstName;
            inValue.LastName = LastName;
            inValue.Email = Email;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit member above, and the reply's string result is
            // returned as it arrives.
            return ((SynergyService)(this)).ClientUpdateNameEmail(inValue).ClientUpdateNameEmailResult;
        }
        
        /// <summary>
        /// Async message-level form; it returns the channel's task for the full
        /// ClientUpdateNameEmailResponse.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientUpdateNameEmailResponse> SynergyService.ClientUpdateNameEmailAsync(ClientUpdateNameEmailRequest request) {
            return base.Channel.ClientUpdateNameEmailAsync(request);
        }
        
        /// <summary>
        /// Async twin of ClientUpdateNameEmail. The caller awaits the task and reads
        /// ClientUpdateNameEmailResult from the response.
        /// </summary>
        public System.Threading.Tasks.Task<ClientUpdateNameEmailResponse> ClientUpdateNameEmailAsync(UserCredentials UserCredentials, string ClientNumber, string FirstName, string LastName, string Email, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateNameEmailRequest inValue = new ClientUpdateNameEmailRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.FirstName = FirstName;
            inValue.LastName = LastName;
            inValue.Email = Email;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientUpdateNameEmailAsync(inValue);
        }
        
        /// <summary>
        /// Message-level password reset, passed to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientPasswordResetResponse SynergyService.ClientPasswordReset(ClientPasswordResetRequest request) {
            return base.Channel.ClientPasswordReset(request);
        }
        
        /// <summary>
        /// Sets a new password for the client given by ClientNumber and returns the service's
        /// string result.
        /// </summary>
        public string ClientPasswordReset(UserCredentials UserCredentials, string ClientNumber, string NewPassword, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientPasswordResetRequest inValue = new ClientPasswordResetRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            // NewPassword is copied into the request as it was received. Any protection on the
            // wire comes from the WCF binding and its security settings, not from this method.
            inValue.NewPassword = NewPassword;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Only ClientPasswordResetResult is returned. An exception from the channel means the
            // outcome of the reset is not reported through this return value.
            return ((SynergyService)(this)).ClientPasswordReset(inValue).ClientPasswordResetResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientPasswordResetResponse> SynergyService.ClientPasswordResetAsync(ClientPasswordResetRequest request) {
            return base.Channel.ClientPasswordResetAsync(request);
        }
        
        /// <summary>
        /// Async variant: it returns the task of the full ClientPasswordResetResponse, and the
        /// caller reads ClientPasswordResetResult after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<ClientPasswordResetResponse> ClientPasswordResetAsync(UserCredentials UserCredentials, string ClientNumber, string NewPassword, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientPasswordResetRequest inValue = new ClientPasswordResetRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ClientNumber = ClientNumber;
            inValue.NewPassword = NewPassword;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientPasswordResetAsync(inValue);
        }
        
        /// <summary>
        /// Message-level form of ClientMoveToClient, forwarded to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientMoveToClientResponse SynergyService.ClientMoveToClient(ClientMoveToClientRequest request) {
            return base.Channel.ClientMoveToClient(request);
        }
        
        /// <summary>
        /// Besides credentials, format and server location, the only input is CardNumber. No target
        /// account is supplied by this client, so the request carries just the card.
        /// </summary>
        public string ClientMoveToClient(UserCredentials UserCredentials, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientMoveToClientRequest inValue = new ClientMoveToClientRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Returns the string result of the move without inspecting it.
            return ((SynergyService)(this)).ClientMoveToClient(inValue).ClientMoveToClientResult;
        }
        
        /// <summary>
        /// Async message-level form; it hands back the channel's task untouched.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientMoveToClientResponse> SynergyService.ClientMoveToClientAsync(ClientMoveToClientRequest request) {
            return base.Channel.ClientMoveToClientAsync(request);
        }
        
        /// <summary>
        /// Async twin of ClientMoveToClient with the same four values copied into the request.
        /// </summary>
        public System.Threading.Tasks.Task<ClientMoveToClientResponse> ClientMoveToClientAsync(UserCredentials UserCredentials, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientMoveToClientRequest inValue = new ClientMoveToClientRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientMoveToClientAsync(inValue);
        }
        
        /// <summary>
        /// Message-level form of ClientUpdateWOM, forwarded to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientUpdateWOMResponse SynergyService.ClientUpdateWOM(ClientUpdateWOMRequest request) {
            return base.Channel.ClientUpdateWOM(request);
        }
        
        /// <summary>
        /// Sends a WOMAmt for one card together with a WOMBegin to WOMEnd period, tagged with
        /// ActivityName and MerchantID. The amount is a decimal, so a value such as 12.50 is
        /// carried without binary floating-point rounding.
        /// </summary>
        public string ClientUpdateWOM(UserCredentials UserCredentials, string CardNumber, decimal WOMAmt, System.DateTime WOMBegin, System.DateTime WOMEnd, string ActivityName, string MerchantID, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateWOMRequest inValue = new ClientUpdateWOMRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.WOMAmt = WOMAmt;
            // Nothing here checks that WOMBegin is not later than WOMEnd. Both dates go out as
            // given, and unset values travel as DateTime.MinValue.
            inValue.WOMBegin = WOMBegin;
            inValue.WOMEnd = WOMEnd;
            inValue.ActivityName = ActivityName;
            inValue.MerchantID = MerchantID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Returns ClientUpdateWOMResult, the only part of the reply the synchronous caller
            // sees.
            return ((SynergyService)(this)).ClientUpdateWOM(inValue).ClientUpdateWOMResult;
        }
        
        /// <summary>
        /// Async message-level form of ClientUpdateWOM; it returns the channel's task directly.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientUpdateWOMResponse> SynergyService.ClientUpdateWOMAsync(ClientUpdateWOMRequest request) {
            return base.Channel.ClientUpdateWOMAsync(request);
        }
        
        /// <summary>
        /// Async twin of ClientUpdateWOM; it copies the same nine values and returns the whole
        /// response in a task.
        /// </summary>
        public System.Threading.Tasks.Task<ClientUpdateWOMResponse> ClientUpdateWOMAsync(UserCredentials UserCredentials, string CardNumber, decimal WOMAmt, System.DateTime WOMBegin, System.DateTime WOMEnd, string ActivityName, string MerchantID, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientUpdateWOMRequest inValue = new ClientUpdateWOMRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.WOMAmt = WOMAmt;
            inValue.WOMBegin = WOMBegin;
            inValue.WOMEnd = WOMEnd;
            inValue.ActivityName = ActivityName;
            inValue.MerchantID = MerchantID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientUpdateWOMAsync(inValue);
        }
        
        /// <summary>
        /// Message-level form of ClientLinkWOMRange, forwarded unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ClientLinkWOMRangeResponse SynergyService.ClientLinkWOMRange(ClientLinkWOMRangeRequest request) {
            return base.Channel.ClientLinkWOMRange(request);
        }
        
        /// <summary>
        /// Links the cards from CardBegin to CardEnd with CardPrimary. The bounds are strings, so
        /// the client makes no numeric comparison or ordering check, and a reversed range such as
        /// CardBegin "500" with CardEnd "100" is sent as is.
        /// </summary>
        public string ClientLinkWOMRange(UserCredentials UserCredentials, string CardPrimary, string CardBegin, string CardEnd, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientLinkWOMRangeRequest inValue = new ClientLinkWOMRangeRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardPrimary = CardPrimary;
            inValue.CardBegin = CardBegin;
            inValue.CardEnd = CardEnd;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The reply's string result is returned without interpretation.
            return ((SynergyService)(this)).ClientLinkWOMRange(inValue).ClientLinkWOMRangeResult;
        }
        
        /// <summary>
        /// Async message-level form; it returns the channel's task for ClientLinkWOMRangeResponse.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ClientLinkWOMRangeResponse> SynergyService.ClientLinkWOMRangeAsync(ClientLinkWOMRangeRequest request) {
            return base.Channel.ClientLinkWOMRangeAsync(request);
        }
        
        /// <summary>
        /// Async twin of ClientLinkWOMRange with identical copying of the three card values.
        /// </summary>
        public System.Threading.Tasks.Task<ClientLinkWOMRangeResponse> ClientLinkWOMRangeAsync(UserCredentials UserCredentials, string CardPrimary, string CardBegin, string CardEnd, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            ClientLinkWOMRangeRequest inValue = new ClientLinkWOMRangeRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardPrimary = CardPrimary;
            inValue.CardBegin = CardBegin;
            inValue.CardEnd = CardEnd;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).ClientLinkWOMRangeAsync(inValue);
        }
        
        /// <summary>
        /// Message-level form of AddClientToCoupon, forwarded to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddClientToCouponResponse SynergyService.AddClientToCoupon(AddClientToCouponRequest request) {
            return base.Channel.AddClientToCoupon(request);
        }
        
        /// <summary>
        /// Adds accounts to a coupon campaign identified by CampaignID, GroupNumber and MerchantID.
        /// Several account numbers travel in one string, so three accounts go out as
        /// "1001,1002,1003". A single AccountType value is sent for the whole list.
        /// </summary>
        public string AddClientToCoupon(UserCredentials UserCredentials, string CampaignID, string GroupNumber, string MerchantID, AccountType AccountType, string CommaSeparatedNumbers, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddClientToCouponRequest inValue = new AddClientToCouponRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CampaignID = CampaignID;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantID = MerchantID;
            inValue.AccountType = AccountType;
            // The list is not split, trimmed or deduplicated here. A trailing comma, a space or a
            // repeated number reaches the service exactly as written.
            inValue.CommaSeparatedNumbers = CommaSeparatedNumbers;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Only AddClientToCouponResult is returned; nothing on this side reports how many
            // numbers in the list were accepted.
            return ((SynergyService)(this)).AddClientToCoupon(inValue).AddClientToCouponResult;
        }
        
        /// <summary>
        /// Async message-level form of AddClientToCoupon, returning the channel's task as is.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddClientToCouponResponse> SynergyService.AddClientToCouponAsync(AddClientToCouponRequest request) {
            return base.Channel.AddClientToCouponAsync(request);
        }
        
        /// <summary>
        /// Async twin of AddClientToCoupon. The comma-joined string is passed through just as in
        /// the synchronous form.
        /// </summary>
        public System.Threading.Tasks.Task<AddClientToCouponResponse> AddClientToCouponAsync(UserCredentials UserCredentials, string CampaignID, string GroupNumber, string MerchantID, AccountType AccountType, string CommaSeparatedNumbers, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            AddClientToCouponRequest inValue = new AddClientToCouponRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CampaignID = CampaignID;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantID = MerchantID;
            inValue.AccountType = AccountType;
            inValue.CommaSeparatedNumbers = CommaSeparatedNumbers;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).AddClientToCouponAsync(inValue);
        }
        
        /// <summary>
        /// Message-level balance lookup without a merchant, forwarded to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BalanceInquiryWithoutMerchantResponse SynergyService.BalanceInquiryWithoutMerchant(BalanceInquiryWithoutMerchantRequest request) {
            return base.Channel.BalanceInquiryWithoutMerchant(request);
        }
        
        /// <summary>
        /// Looks up a balance by card number alone. The request carries no merchant field, only
        /// credentials, card, format and server location.
        /// </summary>
        public string BalanceInquiryWithoutMerchant(UserCredentials UserCredentials, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            BalanceInquiryWithoutMerchantRequest inValue = new BalanceInquiryWithoutMerchantRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Returns the service's string result, shaped by the ResponseFormat passed in.
            return ((SynergyService)(this)).BalanceInquiryWithoutMerchant(inValue).BalanceInquiryWithoutMerchantResult;
        }
        
        /// <summary>
        /// Async message-level form; it returns the channel's task untouched.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<BalanceInquiryWithoutMerchantResponse> SynergyService.BalanceInquiryWithoutMerchantAsync(BalanceInquiryWithoutMerchantRequest request) {
            return base.Channel.BalanceInquiryWithoutMerchantAsync(request);
        }
        
        /// <summary>
        /// Async twin of BalanceInquiryWithoutMerchant.
        /// </summary>
        public System.Threading.Tasks.Task<BalanceInquiryWithoutMerchantResponse> BalanceInquiryWithoutMerchantAsync(UserCredentials UserCredentials, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            BalanceInquiryWithoutMerchantRequest inValue = new BalanceInquiryWithoutMerchantRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).BalanceInquiryWithoutMerchantAsync(inValue);
        }
        
        /// <summary>
        /// Message-level balance lookup scoped by network, forwarded to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BalanceInquiryWithNetworkResponse SynergyService.BalanceInquiryWithNetwork(BalanceInquiryWithNetworkRequest request) {
            return base.Channel.BalanceInquiryWithNetwork(request);
        }
        
        /// <summary>
        /// Same lookup as BalanceInquiryWithoutMerchant plus a NetworkID. That value is sent as a
        /// string without checking, so an empty NetworkID is not caught here.
        /// </summary>
        public string BalanceInquiryWithNetwork(UserCredentials UserCredentials, string CardNumber, string NetworkID, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            BalanceInquiryWithNetworkRequest inValue = new BalanceInquiryWithNetworkRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.NetworkID = NetworkID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Only BalanceInquiryWithNetworkResult is returned to the caller.
            return ((SynergyService)(this)).BalanceInquiryWithNetwork(inValue).BalanceInquiryWithNetworkResult;
        }
        
        /// <summary>
        /// Async message-level form of the network-scoped lookup.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<BalanceInquiryWithNetworkResponse> SynergyService.BalanceInquiryWithNetworkAsync(BalanceInquiryWithNetworkRequest request) {
            return base.Channel.BalanceInquiryWithNetworkAsync(request);
        }
        
        /// <summary>
        /// Async twin of BalanceInquiryWithNetwork with the same five values copied.
        /// </summary>
        public System.Threading.Tasks.Task<BalanceInquiryWithNetworkResponse> BalanceInquiryWithNetworkAsync(UserCredentials UserCredentials, string CardNumber, string NetworkID, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            BalanceInquiryWithNetworkRequest inValue = new BalanceInquiryWithNetworkRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.CardNumber = CardNumber;
            inValue.NetworkID = NetworkID;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).BalanceInquiryWithNetworkAsync(inValue);
        }
        
        /// <summary>
        /// Message-level POS balance inquiry that BalanceInquiryPOS funnels into.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BalanceInquiryPOSResponse SynergyService.BalanceInquiryPOS(BalanceInquiryPOSRequest request) {
            return base.Channel.BalanceInquiryPOS(request);
        }
        
        /// <summary>
        /// CommaSeparatedClientSurrogate is one comma-joined string, so several clients can be
        /// queried in a single call for the merchant given by MerchantLorsaVexID.
        /// </summary>
        public string BalanceInquiryPOS(UserCredentials UserCredentials, string MerchantLorsaVexID, string CommaSeparatedClientSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            // As with every other operation here, a new request object is filled from the
            // arguments. The comma-joined client string is copied verbatim, without splitting or
            // trimming.
            BalanceInquiryPOSRequest inValue = new BalanceInquiryPOSRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CommaSeparatedClientSurrogate = CommaSeparatedClientSurrogate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The combined result for all listed clients comes back as one string and is returned
            // without being split per client.
            return ((SynergyService)(this)).BalanceInquiryPOS(inValue).BalanceInquiryPOSResult;
        }
        
        /// <summary>
        /// Async message-level form of the POS inquiry; it returns the channel's task directly.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<BalanceInquiryPOSResponse> SynergyService.BalanceInquiryPOSAsync(BalanceInquiryPOSRequest request) {
            return base.Channel.BalanceInquiryPOSAsync(request);
        }
        
        /// <summary>
        /// Async twin of BalanceInquiryPOS. The caller awaits and reads BalanceInquiryPOSResult
        /// from the response.
        /// </summary>
        public System.Threading.Tasks.Task<BalanceInquiryPOSResponse> BalanceInquiryPOSAsync(UserCredentials UserCredentials, string MerchantLorsaVexID, string CommaSeparatedClientSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            BalanceInquiryPOSRequest inValue = new BalanceInquiryPOSRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CommaSeparatedClientSurrogate = CommaSeparatedClientSurrogate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).BalanceInquiryPOSAsync(inValue);
        }

        /// <summary>
        /// POS test balance inquiry defined only as an explicit interface member. It can be called
        /// only through a SynergyService reference, with a BalanceInquiryPOSTestRequest that the
        /// caller builds.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BalanceInquiryPOSTestResponse SynergyService.BalanceInquiryPOSTest(BalanceInquiryPOSTestRequest request) {
            // Forwards the request to the channel and returns the full response message without
            // unwrapping it.
            return base.Channel.BalanceInquiryPOSTest(request);
        }
    }
}
