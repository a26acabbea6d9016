/*
 * Extends the WCF client proxy with registration operations, each offered in up to four forms. An
 * explicit SynergyService implementation takes a message-contract request and forwards it
 * unchanged to base.Channel. A public overload with flat parameters copies every argument into a
 * new request object and returns the response's result string. An async pair has the same shape
 * but returns the whole response task. Data always flows from flat arguments to request object to
 * channel to response wrapper, and each call builds its own request, so no per-call state is
 * shared apart from the channel that ClientBase owns.
 */
namespace Pos.Loyalty.Synergy.SynergyClient {
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService {
    
        /// <summary>
        /// Builds an UpdateRegistrationSpecialRequest from the arguments and sends it
        /// synchronously, returning only the result string. Of the overloads in this class, this
        /// one carries the widest field set: CompanyName, UniqueID, the two caret-separated extra
        /// lists, CardholderSurrogate and SynergyServerLocation. No argument is validated or
        /// transformed here, so null strings, empty strings and a UniqueID of 0 are placed on the
        /// request exactly as given.
        /// </summary>
        public string UpdateRegistrationSpecial(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CompanyName, int UniqueID, string CaretSeparatedExtraFields, string CaretSeparatedExtraValues, string CardholderSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            // A fresh request per call means two calls on the same client never see each other's
            // field values; only the underlying channel is shared.
            var inValue = new UpdateRegistrationSpecialRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            // Bool flags are value types, so they are always present on the request; a caller
            // cannot leave one unset, and passing nothing meaningful still sends false.
            // ReceiveThankYouEmailsFLag keeps its spelling because it must match the request
            // member of that name.
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.CompanyName = CompanyName;
            // UniqueID is an int, so unlike the string fields it has no null form; 0 is sent
            // whenever the caller passes 0.
            inValue.UniqueID = UniqueID;
            // The extra field names and values are passed through as two separate strings. This
            // client neither splits them on '^' nor checks that the counts match, so for example
            // "A^B" with "1" goes out unchanged and any pairing is left to the receiver.
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.CardholderSurrogate = CardholderSurrogate;
            inValue.ResponseFormat = ResponseFormat;
            // SynergyServerLocation is only copied onto the request as one more message field. It
            // does not change where this call is sent, because the endpoint is whatever the
            // ClientBase channel was configured with.
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast is required because the request-taking overload is an explicit interface
            // member and cannot be reached through the class type. Without it, overload resolution
            // would find no public method taking a single request argument, and the code would not
            // compile.
            var retVal = ((SynergyService)(this)).UpdateRegistrationSpecial(inValue);
            // Only the result string is returned and the rest of the response wrapper is dropped.
            // If the call returned a null response, this dereference would throw
            // NullReferenceException rather than return null.
            return retVal.UpdateRegistrationSpecialResult;
        }
        
        /// <summary>
        /// Explicit async interface member: it passes the already-built request straight to the
        /// channel without touching any field, so callers holding a request object can use it
        /// through a SynergyService reference.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateRegistrationSpecialResponse> SynergyService.UpdateRegistrationSpecialAsync(UpdateRegistrationSpecialRequest request) {
            // base.Channel is the proxy channel that ClientBase creates and owns, and every
            // operation in this class ends up on it.
            return base.Channel.UpdateRegistrationSpecialAsync(request);
        }
        
        /// <summary>
        /// Async twin of the flat UpdateRegistrationSpecial overload, with the same parameter list
        /// and the same field-by-field copy. Unlike the sync form, it returns the full
        /// UpdateRegistrationSpecialResponse task, so the caller must read
        /// UpdateRegistrationSpecialResult after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<UpdateRegistrationSpecialResponse> UpdateRegistrationSpecialAsync(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CompanyName, int UniqueID, string CaretSeparatedExtraFields, string CaretSeparatedExtraValues, string CardholderSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            var inValue = new UpdateRegistrationSpecialRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.CardholderSurrogate = CardholderSurrogate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast routes the call to the explicit async member above; the request is fully
            // populated before this single send, so the order of the assignments has no effect on
            // what is sent.
            return ((SynergyService)(this)).UpdateRegistrationSpecialAsync(inValue);
        }
        
        /// <summary>
        /// Explicit sync member for the long Dorrevo registration post; it forwards the caller's
        /// request object to the channel as-is.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PostDorrevoRegistrationLongToSynergyServerResponse SynergyService.PostDorrevoRegistrationLongToSynergyServer(PostDorrevoRegistrationLongToSynergyServerRequest request) {
            return base.Channel.PostDorrevoRegistrationLongToSynergyServer(request);
        }
        
        /// <summary>
        /// Sends the long Dorrevo registration synchronously and returns the result string. Its
        /// parameter list stops at YouGotCashFlag plus ResponseFormat: there is no CompanyName,
        /// UniqueID, extra-field lists, CardholderSurrogate or server location, so those cannot be
        /// supplied through this overload.
        /// </summary>
        public string PostDorrevoRegistrationLongToSynergyServer(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, ResponseFormat ResponseFormat) {
            // Each invocation allocates its own request, so concurrent callers do not overwrite
            // one another's cardholder fields.
            var inValue = new PostDorrevoRegistrationLongToSynergyServerRequest();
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
            // Password is copied as a plain string like every other field; no hashing or encoding
            // happens in this method.
            inValue.Password = Password;
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            // ResponseFormat is the last field set and is passed through unchanged; this method
            // does not inspect it or parse the returned string in any way.
            inValue.ResponseFormat = ResponseFormat;
            // Goes through the explicit interface member via the cast, which then reaches
            // base.Channel; the flat overload never talks to the channel directly.
            var retVal = ((SynergyService)(this)).PostDorrevoRegistrationLongToSynergyServer(inValue);
            // Unwraps the response to its single result string; a null response would surface here
            // as NullReferenceException.
            return retVal.PostDorrevoRegistrationLongToSynergyServerResult;
        }
        
        /// <summary>
        /// Explicit async member for the long registration post; it hands the request to the
        /// channel's async operation and returns that task unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PostDorrevoRegistrationLongToSynergyServerResponse> SynergyService.PostDorrevoRegistrationLongToSynergyServerAsync(PostDorrevoRegistrationLongToSynergyServerRequest request) {
            return base.Channel.PostDorrevoRegistrationLongToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// Async counterpart of the flat long-registration overload, taking the same 33 parameters.
        /// It returns the response wrapper task rather than the string, so reading
        /// PostDorrevoRegistrationLongToSynergyServerResult is the caller's step.
        /// </summary>
        public System.Threading.Tasks.Task<PostDorrevoRegistrationLongToSynergyServerResponse> PostDorrevoRegistrationLongToSynergyServerAsync(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, ResponseFormat ResponseFormat) {
            var inValue = new PostDorrevoRegistrationLongToSynergyServerRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.ResponseFormat = ResponseFormat;
            // The request is complete before this call, so the returned task represents one send
            // of a fully populated message.
            return ((SynergyService)(this)).PostDorrevoRegistrationLongToSynergyServerAsync(inValue);
        }
        
        /// <summary>
        /// Explicit sync member for DorrevoPostRegistration; it forwards the request object to the
        /// channel without modification.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DorrevoPostRegistrationResponse SynergyService.DorrevoPostRegistration(DorrevoPostRegistrationRequest request) {
            return base.Channel.DorrevoPostRegistration(request);
        }
        
        /// <summary>
        /// Posts a Dorrevo registration synchronously and returns the result string. The field set
        /// matches the long post plus CompanyName, UniqueID and the two caret-separated extra
        /// lists, but without CardholderSurrogate or a server location. Its parameter list is
        /// identical to DorrevoPostRegistrationIntl, so choosing between the two is only a choice
        /// of operation, not of data.
        /// </summary>
        public string DorrevoPostRegistration(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CompanyName, int UniqueID, string CaretSeparatedExtraFields, string CaretSeparatedExtraValues, ResponseFormat ResponseFormat) {
            // A new DorrevoPostRegistrationRequest per call keeps the caller's arguments isolated
            // from any other call on the same client.
            var inValue = new DorrevoPostRegistrationRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            // CompanyName and UniqueID are copied as given; UniqueID, being an int, is always
            // sent, with 0 when the caller passes 0.
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            // As in the other overloads, the two caret-separated strings are copied verbatim with
            // no split or length check, so mismatched lists reach the request unchanged.
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.ResponseFormat = ResponseFormat;
            // The cast selects the explicit interface member, which is the only path from these
            // flat arguments to base.Channel.
            var retVal = ((SynergyService)(this)).DorrevoPostRegistration(inValue);
            // Returns only DorrevoPostRegistrationResult; any other content of the response is
            // discarded, and a null response would throw here.
            return retVal.DorrevoPostRegistrationResult;
        }
        
        /// <summary>
        /// Explicit async member: it passes the request through to the channel and returns the
        /// channel's task.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DorrevoPostRegistrationResponse> SynergyService.DorrevoPostRegistrationAsync(DorrevoPostRegistrationRequest request) {
            return base.Channel.DorrevoPostRegistrationAsync(request);
        }
        
        /// <summary>
        /// Async form of DorrevoPostRegistration with the same 37 parameters. It yields the whole
        /// DorrevoPostRegistrationResponse, so callers await it and then read
        /// DorrevoPostRegistrationResult themselves.
        /// </summary>
        public System.Threading.Tasks.Task<DorrevoPostRegistrationResponse> DorrevoPostRegistrationAsync(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CompanyName, int UniqueID, string CaretSeparatedExtraFields, string CaretSeparatedExtraValues, ResponseFormat ResponseFormat) {
            var inValue = new DorrevoPostRegistrationRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.ResponseFormat = ResponseFormat;
            // Everything has been assigned before this single call, so the task covers exactly one
            // request built from these arguments.
            return ((SynergyService)(this)).DorrevoPostRegistrationAsync(inValue);
        }
        
        /// <summary>
        /// Explicit sync member for the Intl registration; it forwards the request unchanged to the
        /// channel's operation of the same name.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DorrevoPostRegistrationIntlResponse SynergyService.DorrevoPostRegistrationIntl(DorrevoPostRegistrationIntlRequest request) {
            return base.Channel.DorrevoPostRegistrationIntl(request);
        }
        
        /// <summary>
        /// Sends DorrevoPostRegistrationIntl synchronously and returns its result string. The
        /// parameters and the copy order are the same as DorrevoPostRegistration; the only
        /// differences are the request type and the channel operation, so any field added to one of
        /// these overloads has to be added to the other separately.
        /// </summary>
        public string DorrevoPostRegistrationIntl(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CompanyName, int UniqueID, string CaretSeparatedExtraFields, string CaretSeparatedExtraValues, ResponseFormat ResponseFormat) {
            // Uses the Intl request type, which keeps this call on its own operation even though
            // the arguments are identical to the non-Intl form.
            var inValue = new DorrevoPostRegistrationIntlRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            // ResponseFormat is forwarded verbatim; nothing here interprets it or the string that
            // comes back.
            inValue.ResponseFormat = ResponseFormat;
            // The cast is needed to reach the explicitly implemented DorrevoPostRegistrationIntl
            // that takes a request; without it the call would not resolve.
            var retVal = ((SynergyService)(this)).DorrevoPostRegistrationIntl(inValue);
            // Unwraps to DorrevoPostRegistrationIntlResult; a null response throws
            // NullReferenceException at this point.
            return retVal.DorrevoPostRegistrationIntlResult;
        }
        
        /// <summary>
        /// Explicit async member for the Intl registration; it is a pure pass-through to the
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DorrevoPostRegistrationIntlResponse> SynergyService.DorrevoPostRegistrationIntlAsync(DorrevoPostRegistrationIntlRequest request) {
            return base.Channel.DorrevoPostRegistrationIntlAsync(request);
        }
        
        /// <summary>
        /// Async Intl registration taking the same arguments as the sync form; it returns the
        /// response wrapper task, so the result string must be read after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<DorrevoPostRegistrationIntlResponse> DorrevoPostRegistrationIntlAsync(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CompanyName, int UniqueID, string CaretSeparatedExtraFields, string CaretSeparatedExtraValues, ResponseFormat ResponseFormat) {
            var inValue = new DorrevoPostRegistrationIntlRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.ResponseFormat = ResponseFormat;
            // One send of a fully built request; the returned task is the channel's, not wrapped
            // or continued here.
            return ((SynergyService)(this)).DorrevoPostRegistrationIntlAsync(inValue);
        }
        
        /// <summary>
        /// Explicit sync member for UpdateDorrevoRegistration; it forwards the request to the
        /// channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateDorrevoRegistrationResponse SynergyService.UpdateDorrevoRegistration(UpdateDorrevoRegistrationRequest request) {
            return base.Channel.UpdateDorrevoRegistration(request);
        }
        
        /// <summary>
        /// Updates a Dorrevo registration synchronously and returns the result string. It shares
        /// the base cardholder fields with the long post but adds CardholderSurrogate and
        /// OriginalPassword, and it omits CompanyName, UniqueID and the caret-separated extra
        /// lists, which therefore cannot be changed through this overload.
        /// </summary>
        public string UpdateDorrevoRegistration(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CardholderSurrogate, string OriginalPassword, ResponseFormat ResponseFormat) {
            // A fresh UpdateDorrevoRegistrationRequest per call, so Password and OriginalPassword
            // from one call never carry over into another.
            var inValue = new UpdateDorrevoRegistrationRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            // CardholderSurrogate and OriginalPassword are the two fields this update carries that
            // the post overloads do not; both are copied as given, including null.
            inValue.CardholderSurrogate = CardholderSurrogate;
            inValue.OriginalPassword = OriginalPassword;
            inValue.ResponseFormat = ResponseFormat;
            // The cast is the route to the explicit member, which in turn calls base.Channel.
            var retVal = ((SynergyService)(this)).UpdateDorrevoRegistration(inValue);
            // Only UpdateDorrevoRegistrationResult is returned; a null response would throw here
            // instead of returning null.
            return retVal.UpdateDorrevoRegistrationResult;
        }
        
        /// <summary>
        /// Explicit async member for UpdateDorrevoRegistration; it passes the request through and
        /// returns the channel's task.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UpdateDorrevoRegistrationResponse> SynergyService.UpdateDorrevoRegistrationAsync(UpdateDorrevoRegistrationRequest request) {
            return base.Channel.UpdateDorrevoRegistrationAsync(request);
        }
        
        /// <summary>
        /// Async form of UpdateDorrevoRegistration with the same 35 parameters. It returns the full
        /// response task, so the result string is read by the caller after awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<UpdateDorrevoRegistrationResponse> UpdateDorrevoRegistrationAsync(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CardholderSurrogate, string OriginalPassword, ResponseFormat ResponseFormat) {
            var inValue = new UpdateDorrevoRegistrationRequest();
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
            inValue.MaritalStatus = MaritalStatus;
            inValue.Gender = Gender;
            inValue.Country = Country;
            inValue.Occupation = Occupation;
            inValue.ReceiveEmailsFlag = ReceiveEmailsFlag;
            inValue.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            inValue.TextMessageFlag = TextMessageFlag;
            inValue.ReceiveCouponFlag = ReceiveCouponFlag;
            inValue.MerchantID = MerchantID;
            inValue.ReferralID = ReferralID;
            inValue.GroupNumber = GroupNumber;
            inValue.TerminalID = TerminalID;
            inValue.ServerID = ServerID;
            inValue.PrimaryCardNumber = PrimaryCardNumber;
            inValue.PrimaryPhoneNumber = PrimaryPhoneNumber;
            inValue.CardType = CardType;
            inValue.StreetSavingFlag = StreetSavingFlag;
            inValue.AnniversaryDate = AnniversaryDate;
            inValue.YouGotCashFlag = YouGotCashFlag;
            inValue.CardholderSurrogate = CardholderSurrogate;
            inValue.OriginalPassword = OriginalPassword;
            inValue.ResponseFormat = ResponseFormat;
            // The request is fully populated before this single send; the order of the assignments
            // above does not change what goes out.
            return ((SynergyService)(this)).UpdateDorrevoRegistrationAsync(inValue);
        }
        
        /// <summary>
        /// Explicit sync member for DorrevoUpdateRegistration; it accepts a ready-made request, so
        /// callers must build that request themselves and call it through a SynergyService
        /// reference.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DorrevoUpdateRegistrationResponse SynergyService.DorrevoUpdateRegistration(DorrevoUpdateRegistrationRequest request) {
            // Forwards the request unchanged to the channel that ClientBase owns and returns the
            // response wrapper as received.
            return base.Channel.DorrevoUpdateRegistration(request);
        }
    }
}
