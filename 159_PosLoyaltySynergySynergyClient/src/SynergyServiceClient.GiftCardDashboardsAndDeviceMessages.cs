#pragma warning disable 1591

namespace Pos.Loyalty.Synergy.SynergyClient {
    
    
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService {
        /// <summary>
        /// Sends a full registration record for one card and returns the service's string result.
        /// All 39 arguments are copied into a DorrevoUpdateRegistrationRequest without checks, so
        /// nulls, empty strings and out-of-range values reach the service as given. Argument
        /// position is the only mapping, and most neighbouring parameters are strings (FirstName,
        /// LastName, Address, City, State and so on), so swapping two at a call site still compiles
        /// and sends the wrong data. ResponseFormat is forwarded as well; this method never reads
        /// it and returns whatever string comes back.
        /// </summary>
        public string DorrevoUpdateRegistration(
                    UserCredentials UserCredentials, 
                    string CardNumber, 
                    string FirstName, 
                    string LastName, 
                    string Address, 
                    string City, 
                    string State, 
                    string ZipCode, 
                    string Email, 
                    string HomePhone, 
                    string CellNumber, 
                    string BirthDate, 
                    string Password, 
                    string MaritalStatus, 
                    string Gender, 
                    string Country, 
                    string Occupation, 
                    bool ReceiveEmailsFlag, 
                    bool ReceiveThankYouEmailsFLag, 
                    bool TextMessageFlag, 
                    bool ReceiveCouponFlag, 
                    string MerchantID, 
                    string ReferralID, 
                    string GroupNumber, 
                    string TerminalID, 
                    string ServerID, 
                    string PrimaryCardNumber, 
                    string PrimaryPhoneNumber, 
                    string CardType, 
                    bool StreetSavingFlag, 
                    string AnniversaryDate, 
                    bool YouGotCashFlag, 
                    string CardholderSurrogate, 
                    string OriginalPassword, 
                    string CompanyName, 
                    int UniqueID, 
                    string CaretSeparatedExtraFields, 
                    string CaretSeparatedExtraValues, 
                    ResponseFormat ResponseFormat) {
            // A new request object is built on every call, so nothing from an earlier call on the
            // same client leaks into this one, and the caller's argument values are captured here
            // before anything is sent.
            DorrevoUpdateRegistrationRequest inValue = new DorrevoUpdateRegistrationRequest();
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
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            // The two caret-separated strings travel as two independent fields. This client does
            // not split them, count their entries or check that both lists have the same length,
            // so any pairing of extra field names with extra values happens on the receiving side.
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.ResponseFormat = ResponseFormat;
            // The cast reaches the explicit SynergyService member declared just below. Without it
            // the compiler sees only this class's public overloads, and none of them takes a
            // request object. The call blocks until the channel returns a response or throws, and
            // any communication, timeout or fault exception propagates to the caller unchanged
            // because nothing here catches it.
            DorrevoUpdateRegistrationResponse retVal = ((SynergyService)(this)).DorrevoUpdateRegistration(inValue);
            // Only the string result leaves this overload. Anything else the response message
            // carries is dropped here, so callers that need the full message use the Task overload
            // instead.
            return retVal.DorrevoUpdateRegistrationResult;
        }
        
        /// <summary>
        /// An explicit interface implementation can be called only through a SynergyService
        /// reference, which is how both flat overloads reach it. The EditorBrowsable Advanced
        /// setting keeps it out of default member listings in the editor.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DorrevoUpdateRegistrationResponse> SynergyService.DorrevoUpdateRegistrationAsync(DorrevoUpdateRegistrationRequest request) {
            // base.Channel is the channel ClientBase holds for this client instance, and
            // ClientBase opens it on first use if Open was not called. Once a call has faulted
            // that channel, later calls on the same client fail as well, so a faulted client has
            // to be replaced rather than reused.
            return base.Channel.DorrevoUpdateRegistrationAsync(request);
        }
        
        /// <summary>
        /// Asynchronous form. It returns the whole response message rather than the string, so
        /// callers read DorrevoUpdateRegistrationResult from the completed task. Nothing is awaited
        /// here, and faults surface when the task is awaited.
        /// </summary>
        public System.Threading.Tasks.Task<DorrevoUpdateRegistrationResponse> DorrevoUpdateRegistrationAsync(
                    UserCredentials UserCredentials, 
                    string CardNumber, 
                    string FirstName, 
                    string LastName, 
                    string Address, 
                    string City, 
                    string State, 
                    string ZipCode, 
                    string Email, 
                    string HomePhone, 
                    string CellNumber, 
                    string BirthDate, 
                    string Password, 
                    string MaritalStatus, 
                    string Gender, 
                    string Country, 
                    string Occupation, 
                    bool ReceiveEmailsFlag, 
                    bool ReceiveThankYouEmailsFLag, 
                    bool TextMessageFlag, 
                    bool ReceiveCouponFlag, 
                    string MerchantID, 
                    string ReferralID, 
                    string GroupNumber, 
                    string TerminalID, 
                    string ServerID, 
                    string PrimaryCardNumber, 
                    string PrimaryPhoneNumber, 
                    string CardType, 
                    bool StreetSavingFlag, 
                    string AnniversaryDate, 
                    bool YouGotCashFlag, 
                    string CardholderSurrogate, 
                    string OriginalPassword, 
                    string CompanyName, 
                    int UniqueID, 
                    string CaretSeparatedExtraFields, 
                    string CaretSeparatedExtraValues, 
                    ResponseFormat ResponseFormat) {
            // This is the same field-for-field copy as the synchronous overload, in the same
            // order. The two lists have to stay identical; otherwise the synchronous and Task
            // paths send different requests for the same arguments.
            DorrevoUpdateRegistrationRequest inValue = new DorrevoUpdateRegistrationRequest();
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
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.ResponseFormat = ResponseFormat;
            // The channel's task is returned directly without awaiting. The request object is
            // complete before the operation starts, so reassigning the caller's variables
            // afterwards does not change what is sent.
            return ((SynergyService)(this)).DorrevoUpdateRegistrationAsync(inValue);
        }
        
        /// <summary>
        /// Hands the Intl request message to the channel unchanged. Both flat
        /// DorrevoUpdateRegistrationIntl overloads end up here or at the Task member further down.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DorrevoUpdateRegistrationIntlResponse SynergyService.DorrevoUpdateRegistrationIntl(DorrevoUpdateRegistrationIntlRequest request) {
            return base.Channel.DorrevoUpdateRegistrationIntl(request);
        }
        
        /// <summary>
        /// Takes the same parameter list as DorrevoUpdateRegistration but builds a different request
        /// type and hits a separate service operation. The two are not interchangeable even though
        /// the fields match.
        /// </summary>
        public string DorrevoUpdateRegistrationIntl(
                    UserCredentials UserCredentials, 
                    string CardNumber, 
                    string FirstName, 
                    string LastName, 
                    string Address, 
                    string City, 
                    string State, 
                    string ZipCode, 
                    string Email, 
                    string HomePhone, 
                    string CellNumber, 
                    string BirthDate, 
                    string Password, 
                    string MaritalStatus, 
                    string Gender, 
                    string Country, 
                    string Occupation, 
                    bool ReceiveEmailsFlag, 
                    bool ReceiveThankYouEmailsFLag, 
                    bool TextMessageFlag, 
                    bool ReceiveCouponFlag, 
                    string MerchantID, 
                    string ReferralID, 
                    string GroupNumber, 
                    string TerminalID, 
                    string ServerID, 
                    string PrimaryCardNumber, 
                    string PrimaryPhoneNumber, 
                    string CardType, 
                    bool StreetSavingFlag, 
                    string AnniversaryDate, 
                    bool YouGotCashFlag, 
                    string CardholderSurrogate, 
                    string OriginalPassword, 
                    string CompanyName, 
                    int UniqueID, 
                    string CaretSeparatedExtraFields, 
                    string CaretSeparatedExtraValues, 
                    ResponseFormat ResponseFormat) {
            // Builds a DorrevoUpdateRegistrationIntlRequest instead of the plain registration
            // request. Its 39 assignments match the non-Intl method entry for entry, so reading
            // the two side by side shows at once whether a field has drifted between them.
            DorrevoUpdateRegistrationIntlRequest inValue = new DorrevoUpdateRegistrationIntlRequest();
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
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.ResponseFormat = ResponseFormat;
            // Goes through the Intl interface member, so the channel invokes the Intl operation
            // and not the plain one even though the fields are the same. The answer is read from
            // DorrevoUpdateRegistrationIntlResult.
            DorrevoUpdateRegistrationIntlResponse retVal = ((SynergyService)(this)).DorrevoUpdateRegistrationIntl(inValue);
            return retVal.DorrevoUpdateRegistrationIntlResult;
        }
        
        /// <summary>
        /// Task form of the Intl forwarder. It returns the channel's task as is, with the full Intl
        /// response message as its result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DorrevoUpdateRegistrationIntlResponse> SynergyService.DorrevoUpdateRegistrationIntlAsync(DorrevoUpdateRegistrationIntlRequest request) {
            return base.Channel.DorrevoUpdateRegistrationIntlAsync(request);
        }
        
        /// <summary>
        /// Returns the whole DorrevoUpdateRegistrationIntlResponse, so callers read
        /// DorrevoUpdateRegistrationIntlResult from the completed task. The argument list and its
        /// order are the same as in the synchronous Intl overload.
        /// </summary>
        public System.Threading.Tasks.Task<DorrevoUpdateRegistrationIntlResponse> DorrevoUpdateRegistrationIntlAsync(
                    UserCredentials UserCredentials, 
                    string CardNumber, 
                    string FirstName, 
                    string LastName, 
                    string Address, 
                    string City, 
                    string State, 
                    string ZipCode, 
                    string Email, 
                    string HomePhone, 
                    string CellNumber, 
                    string BirthDate, 
                    string Password, 
                    string MaritalStatus, 
                    string Gender, 
                    string Country, 
                    string Occupation, 
                    bool ReceiveEmailsFlag, 
                    bool ReceiveThankYouEmailsFLag, 
                    bool TextMessageFlag, 
                    bool ReceiveCouponFlag, 
                    string MerchantID, 
                    string ReferralID, 
                    string GroupNumber, 
                    string TerminalID, 
                    string ServerID, 
                    string PrimaryCardNumber, 
                    string PrimaryPhoneNumber, 
                    string CardType, 
                    bool StreetSavingFlag, 
                    string AnniversaryDate, 
                    bool YouGotCashFlag, 
                    string CardholderSurrogate, 
                    string OriginalPassword, 
                    string CompanyName, 
                    int UniqueID, 
                    string CaretSeparatedExtraFields, 
                    string CaretSeparatedExtraValues, 
                    ResponseFormat ResponseFormat) {
            // A separate request object from the synchronous Intl path. Each call gets its own
            // message, so concurrent calls on one client do not share request state here.
            DorrevoUpdateRegistrationIntlRequest inValue = new DorrevoUpdateRegistrationIntlRequest();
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
            inValue.CompanyName = CompanyName;
            inValue.UniqueID = UniqueID;
            inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            inValue.ResponseFormat = ResponseFormat;
            // The cast picks the explicit Intl Task member, which forwards to the channel. No
            // await happens in this method.
            return ((SynergyService)(this)).DorrevoUpdateRegistrationIntlAsync(inValue);
        }
        
        /// <summary>
        /// Forwards the PostDorrevoRegistrationLongToSynergyServerTest request message straight to
        /// the channel without looking at it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PostDorrevoRegistrationLongToSynergyServerTestResponse SynergyService.PostDorrevoRegistrationLongToSynergyServerTest(PostDorrevoRegistrationLongToSynergyServerTestRequest request) {
            return base.Channel.PostDorrevoRegistrationLongToSynergyServerTest(request);
        }
        
        /// <summary>
        /// Takes 33 arguments: the registration list up to YouGotCashFlag, followed by
        /// ResponseFormat. CardholderSurrogate, OriginalPassword, CompanyName, UniqueID and the two
        /// caret-separated strings are left out. A call moving here from DorrevoUpdateRegistration
        /// has to drop those six, and because ResponseFormat now comes right after YouGotCashFlag,
        /// a positional argument list cannot be reused unchanged.
        /// </summary>
        public string PostDorrevoRegistrationLongToSynergyServerTest(
                    UserCredentials UserCredentials, 
                    string CardNumber, 
                    string FirstName, 
                    string LastName, 
                    string Address, 
                    string City, 
                    string State, 
                    string ZipCode, 
                    string Email, 
                    string HomePhone, 
                    string CellNumber, 
                    string BirthDate, 
                    string Password, 
                    string MaritalStatus, 
                    string Gender, 
                    string Country, 
                    string Occupation, 
                    bool ReceiveEmailsFlag, 
                    bool ReceiveThankYouEmailsFLag, 
                    bool TextMessageFlag, 
                    bool ReceiveCouponFlag, 
                    string MerchantID, 
                    string ReferralID, 
                    string GroupNumber, 
                    string TerminalID, 
                    string ServerID, 
                    string PrimaryCardNumber, 
                    string PrimaryPhoneNumber, 
                    string CardType, 
                    bool StreetSavingFlag, 
                    string AnniversaryDate, 
                    bool YouGotCashFlag, 
                    ResponseFormat ResponseFormat) {
            // The request type has no members for the six fields this method omits, so they are
            // simply never set. This is not an empty-value default applied by this code.
            PostDorrevoRegistrationLongToSynergyServerTestRequest inValue = new PostDorrevoRegistrationLongToSynergyServerTestRequest();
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
            // Same dispatch as the registration calls: the cast reaches the explicit member, the
            // call blocks, and exceptions propagate uncaught.
            PostDorrevoRegistrationLongToSynergyServerTestResponse retVal = ((SynergyService)(this)).PostDorrevoRegistrationLongToSynergyServerTest(inValue);
            // Only PostDorrevoRegistrationLongToSynergyServerTestResult is returned to the caller.
            return retVal.PostDorrevoRegistrationLongToSynergyServerTestResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PostDorrevoRegistrationLongToSynergyServerTestResponse> SynergyService.PostDorrevoRegistrationLongToSynergyServerTestAsync(PostDorrevoRegistrationLongToSynergyServerTestRequest request) {
            return base.Channel.PostDorrevoRegistrationLongToSynergyServerTestAsync(request);
        }
        
        /// <summary>
        /// Task overload with the same 33-argument list. It returns the full response message, and
        /// its result is read from PostDorrevoRegistrationLongToSynergyServerTestResult once the
        /// task completes.
        /// </summary>
        public System.Threading.Tasks.Task<PostDorrevoRegistrationLongToSynergyServerTestResponse> PostDorrevoRegistrationLongToSynergyServerTestAsync(
                    UserCredentials UserCredentials, 
                    string CardNumber, 
                    string FirstName, 
                    string LastName, 
                    string Address, 
                    string City, 
                    string State, 
                    string ZipCode, 
                    string Email, 
                    string HomePhone, 
                    string CellNumber, 
                    string BirthDate, 
                    string Password, 
                    string MaritalStatus, 
                    string Gender, 
                    string Country, 
                    string Occupation, 
                    bool ReceiveEmailsFlag, 
                    bool ReceiveThankYouEmailsFLag, 
                    bool TextMessageFlag, 
                    bool ReceiveCouponFlag, 
                    string MerchantID, 
                    string ReferralID, 
                    string GroupNumber, 
                    string TerminalID, 
                    string ServerID, 
                    string PrimaryCardNumber, 
                    string PrimaryPhoneNumber, 
                    string CardType, 
                    bool StreetSavingFlag, 
                    string AnniversaryDate, 
                    bool YouGotCashFlag, 
                    ResponseFormat ResponseFormat) {
            // Built with the same assignments as the synchronous overload, in the same order.
            PostDorrevoRegistrationLongToSynergyServerTestRequest inValue = new PostDorrevoRegistrationLongToSynergyServerTestRequest();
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
            // Returns the task from the explicit member without awaiting it.
            return ((SynergyService)(this)).PostDorrevoRegistrationLongToSynergyServerTestAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DorrevoLoadActivateGiftCardResponse SynergyService.DorrevoLoadActivateGiftCard(DorrevoLoadActivateGiftCardRequest request) {
            // Forwards the gift card request message to the channel unchanged.
            return base.Channel.DorrevoLoadActivateGiftCard(request);
        }
        
        /// <summary>
        /// Sends one card operation for one merchant and one customer card. CardAction carries the
        /// kind of operation and AccountType the account it applies to, and this method passes both
        /// through without branching on either. NumPoints is a decimal, so an amount such as 25.50
        /// is copied exactly, with none of the binary rounding a double would introduce. No sign or
        /// range check is made, so zero or negative amounts reach the service as given.
        /// </summary>
        public string DorrevoLoadActivateGiftCard(
                    UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal NumPoints, 
                    CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    bool MobileFlag, 
                    AccountType AccountType, 
                    ResponseFormat ResponseFormat) {
            DorrevoLoadActivateGiftCardRequest inValue = new DorrevoLoadActivateGiftCardRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            // The decimal is assigned unchanged. Any scaling or rounding of the amount happens
            // only where the message is serialized or received, never here.
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.MobileFlag = MobileFlag;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // Blocks until the service answers. A fault from the service, or a communication
            // failure, surfaces here as an exception instead of a returned string.
            DorrevoLoadActivateGiftCardResponse retVal = ((SynergyService)(this)).DorrevoLoadActivateGiftCard(inValue);
            return retVal.DorrevoLoadActivateGiftCardResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DorrevoLoadActivateGiftCardResponse> SynergyService.DorrevoLoadActivateGiftCardAsync(DorrevoLoadActivateGiftCardRequest request) {
            // Task form of the gift card forwarder. It returns the channel's task as is.
            return base.Channel.DorrevoLoadActivateGiftCardAsync(request);
        }
        
        /// <summary>
        /// Task overload taking the same ten arguments in the same order. Callers read
        /// DorrevoLoadActivateGiftCardResult from the completed response.
        /// </summary>
        public System.Threading.Tasks.Task<DorrevoLoadActivateGiftCardResponse> DorrevoLoadActivateGiftCardAsync(
                    UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string CustomerCardNumber, 
                    decimal NumPoints, 
                    CardAction CardAction, 
                    string ClerkID, 
                    string CheckNumber, 
                    bool MobileFlag, 
                    AccountType AccountType, 
                    ResponseFormat ResponseFormat) {
            DorrevoLoadActivateGiftCardRequest inValue = new DorrevoLoadActivateGiftCardRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.CustomerCardNumber = CustomerCardNumber;
            inValue.NumPoints = NumPoints;
            inValue.CardAction = CardAction;
            inValue.ClerkID = ClerkID;
            inValue.CheckNumber = CheckNumber;
            inValue.MobileFlag = MobileFlag;
            inValue.AccountType = AccountType;
            inValue.ResponseFormat = ResponseFormat;
            // The request is fully populated before this call, so the amount and the action are
            // fixed at the moment the task is created.
            return ((SynergyService)(this)).DorrevoLoadActivateGiftCardAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PushServiceToSynergyServerResponse SynergyService.PushServiceToSynergyServer(PushServiceToSynergyServerRequest request) {
            // Forwards the push registration message to the channel without looking at it.
            return base.Channel.PushServiceToSynergyServer(request);
        }
        
        /// <summary>
        /// Sends push settings for one device token. push_new_merchant and push_synergy are plain
        /// ints copied as-is: this client gives their values no meaning and does not limit them to
        /// 0 and 1. SynergyServerLocation is only a request field; the endpoint actually called is
        /// always the one this client was constructed with, whatever that string holds. There is no
        /// ResponseFormat argument for this operation.
        /// </summary>
        public string PushServiceToSynergyServer(
                    UserCredentials UserCredentials, 
                    string device_token, 
                    int push_new_merchant, 
                    int push_synergy, 
                    string ProgramName, 
                    string CustomerName, 
                    string ZipCode, 
                    string SynergyServerLocation) {
            // The parameter names and request members keep their underscores (device_token,
            // push_new_merchant, push_synergy), so every assignment must use those exact
            // spellings.
            PushServiceToSynergyServerRequest inValue = new PushServiceToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.device_token = device_token;
            inValue.push_new_merchant = push_new_merchant;
            inValue.push_synergy = push_synergy;
            inValue.ProgramName = ProgramName;
            inValue.CustomerName = CustomerName;
            inValue.ZipCode = ZipCode;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Synchronous round trip through the explicit member; the only thing returned to the
            // caller is PushServiceToSynergyServerResult.
            PushServiceToSynergyServerResponse retVal = ((SynergyService)(this)).PushServiceToSynergyServer(inValue);
            return retVal.PushServiceToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PushServiceToSynergyServerResponse> SynergyService.PushServiceToSynergyServerAsync(PushServiceToSynergyServerRequest request) {
            return base.Channel.PushServiceToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// Task overload with the same eight arguments. It hands back the whole
        /// PushServiceToSynergyServerResponse without awaiting it.
        /// </summary>
        public System.Threading.Tasks.Task<PushServiceToSynergyServerResponse> PushServiceToSynergyServerAsync(
                    UserCredentials UserCredentials, 
                    string device_token, 
                    int push_new_merchant, 
                    int push_synergy, 
                    string ProgramName, 
                    string CustomerName, 
                    string ZipCode, 
                    string SynergyServerLocation) {
            PushServiceToSynergyServerRequest inValue = new PushServiceToSynergyServerRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.device_token = device_token;
            inValue.push_new_merchant = push_new_merchant;
            inValue.push_synergy = push_synergy;
            inValue.ProgramName = ProgramName;
            inValue.CustomerName = CustomerName;
            inValue.ZipCode = ZipCode;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Goes through the explicit Task member to the channel, the same as the other Task
            // overloads.
            return ((SynergyService)(this)).PushServiceToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCPAYGiftCardDashboardDataResponse SynergyService.GetCPAYGiftCardDashboardData(GetCPAYGiftCardDashboardDataRequest request) {
            // Forwards the CPAY dashboard request message to the channel unchanged.
            return base.Channel.GetCPAYGiftCardDashboardData(request);
        }
        
        /// <summary>
        /// Requests dashboard data for one merchant over a date range. TransDateFrom and
        /// TransDateTo are strings, so this code does no parsing, ordering or time-zone handling. A
        /// range whose From is later than its To, or a date that cannot be parsed, is sent
        /// unchanged, and any complaint comes back from the service either in the string result or
        /// as a fault. Unlike GetGiftCardDashboardData, it takes no GroupNumber and no
        /// SynergyServerLocation.
        /// </summary>
        public string GetCPAYGiftCardDashboardData(
                    UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string TransDateFrom, 
                    string TransDateTo, 
                    ResponseFormat ResponseFormat) {
            GetCPAYGiftCardDashboardDataRequest inValue = new GetCPAYGiftCardDashboardDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.TransDateFrom = TransDateFrom;
            inValue.TransDateTo = TransDateTo;
            inValue.ResponseFormat = ResponseFormat;
            // Blocks for the response and returns GetCPAYGiftCardDashboardDataResult. Its content
            // is decided by the service and by the ResponseFormat sent with the request.
            GetCPAYGiftCardDashboardDataResponse retVal = ((SynergyService)(this)).GetCPAYGiftCardDashboardData(inValue);
            return retVal.GetCPAYGiftCardDashboardDataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetCPAYGiftCardDashboardDataResponse> SynergyService.GetCPAYGiftCardDashboardDataAsync(GetCPAYGiftCardDashboardDataRequest request) {
            return base.Channel.GetCPAYGiftCardDashboardDataAsync(request);
        }
        
        /// <summary>
        /// Task overload with the same five arguments. It returns the full response message for the
        /// caller to unwrap.
        /// </summary>
        public System.Threading.Tasks.Task<GetCPAYGiftCardDashboardDataResponse> GetCPAYGiftCardDashboardDataAsync(
                    UserCredentials UserCredentials, 
                    string MerchantLorsaVexID, 
                    string TransDateFrom, 
                    string TransDateTo, 
                    ResponseFormat ResponseFormat) {
            GetCPAYGiftCardDashboardDataRequest inValue = new GetCPAYGiftCardDashboardDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.TransDateFrom = TransDateFrom;
            inValue.TransDateTo = TransDateTo;
            inValue.ResponseFormat = ResponseFormat;
            return ((SynergyService)(this)).GetCPAYGiftCardDashboardDataAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetGiftCardDashboardDataResponse SynergyService.GetGiftCardDashboardData(GetGiftCardDashboardDataRequest request) {
            // Forwards the gift card dashboard request message to the channel unchanged.
            return base.Channel.GetGiftCardDashboardData(request);
        }
        
        /// <summary>
        /// Sends the same kind of date-range request as the CPAY dashboard, adding GroupNumber
        /// before the merchant ID and SynergyServerLocation after ResponseFormat. Because the
        /// positions differ between the two dashboard methods, rewriting a call from one to the
        /// other means reordering the arguments, not just adding new ones at the end.
        /// </summary>
        public string GetGiftCardDashboardData(
                    UserCredentials UserCredentials, 
                    string GroupNumber, 
                    string MerchantLorsaVexID, 
                    string TransDateFrom, 
                    string TransDateTo, 
                    ResponseFormat ResponseFormat, 
                    string SynergyServerLocation) {
            GetGiftCardDashboardDataRequest inValue = new GetGiftCardDashboardDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.TransDateFrom = TransDateFrom;
            inValue.TransDateTo = TransDateTo;
            inValue.ResponseFormat = ResponseFormat;
            // SynergyServerLocation is set like any other field. It is data inside the message and
            // does not affect which endpoint this client contacts.
            inValue.SynergyServerLocation = SynergyServerLocation;
            GetGiftCardDashboardDataResponse retVal = ((SynergyService)(this)).GetGiftCardDashboardData(inValue);
            // Only GetGiftCardDashboardDataResult is returned to the caller.
            return retVal.GetGiftCardDashboardDataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetGiftCardDashboardDataResponse> SynergyService.GetGiftCardDashboardDataAsync(GetGiftCardDashboardDataRequest request) {
            return base.Channel.GetGiftCardDashboardDataAsync(request);
        }
        
        /// <summary>
        /// Task overload with the same seven arguments in the same order. It returns the whole
        /// GetGiftCardDashboardDataResponse.
        /// </summary>
        public System.Threading.Tasks.Task<GetGiftCardDashboardDataResponse> GetGiftCardDashboardDataAsync(
                    UserCredentials UserCredentials, 
                    string GroupNumber, 
                    string MerchantLorsaVexID, 
                    string TransDateFrom, 
                    string TransDateTo, 
                    ResponseFormat ResponseFormat, 
                    string SynergyServerLocation) {
            GetGiftCardDashboardDataRequest inValue = new GetGiftCardDashboardDataRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantLorsaVexID = MerchantLorsaVexID;
            inValue.TransDateFrom = TransDateFrom;
            inValue.TransDateTo = TransDateTo;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetGiftCardDashboardDataAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetIPhoneDeviceMessagesResponse SynergyService.GetIPhoneDeviceMessages(GetIPhoneDeviceMessagesRequest request) {
            // Forwards the device-message request message to the channel unchanged.
            return base.Channel.GetIPhoneDeviceMessages(request);
        }
        
        /// <summary>
        /// Fetches the messages held for one device token within a program. Both the parameter and
        /// the request member are spelled responseFormat in lower camel case, unlike the other
        /// format-taking methods here, so the assignment has to use that exact member name.
        /// </summary>
        public string GetIPhoneDeviceMessages(
                    UserCredentials UserCredentials, 
                    string ProgramName, 
                    string device_token, 
                    ResponseFormat responseFormat, 
                    string SynergyServerLocation) {
            GetIPhoneDeviceMessagesRequest inValue = new GetIPhoneDeviceMessagesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ProgramName = ProgramName;
            inValue.device_token = device_token;
            // This is the lower-case request member. Writing ResponseFormat here would not compile
            // against this request type.
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Blocks for the answer and returns GetIPhoneDeviceMessagesResult as a single string;
            // any splitting into separate messages is left to the caller.
            GetIPhoneDeviceMessagesResponse retVal = ((SynergyService)(this)).GetIPhoneDeviceMessages(inValue);
            return retVal.GetIPhoneDeviceMessagesResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetIPhoneDeviceMessagesResponse> SynergyService.GetIPhoneDeviceMessagesAsync(GetIPhoneDeviceMessagesRequest request) {
            return base.Channel.GetIPhoneDeviceMessagesAsync(request);
        }
        
        /// <summary>
        /// Task overload with the same five arguments. The result is read from
        /// GetIPhoneDeviceMessagesResult after the task completes.
        /// </summary>
        public System.Threading.Tasks.Task<GetIPhoneDeviceMessagesResponse> GetIPhoneDeviceMessagesAsync(
                    UserCredentials UserCredentials, 
                    string ProgramName, 
                    string device_token, 
                    ResponseFormat responseFormat, 
                    string SynergyServerLocation) {
            GetIPhoneDeviceMessagesRequest inValue = new GetIPhoneDeviceMessagesRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.ProgramName = ProgramName;
            inValue.device_token = device_token;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            return ((SynergyService)(this)).GetIPhoneDeviceMessagesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeactivateIPhoneMessageResponse SynergyService.DeactivateIPhoneMessage(DeactivateIPhoneMessageRequest request) {
            // Forwards the deactivation request message to the channel unchanged.
            return base.Channel.DeactivateIPhoneMessage(request);
        }
        
        /// <summary>
        /// Deactivates one message for one device, identified by DeviceID and IPhoneMessageID, both
        /// passed as strings. The push and message-fetch calls take a device_token instead; this
        /// method does no lookup or translation between the two, so the caller supplies the
        /// identifier exactly as this operation receives it. There is no ResponseFormat argument.
        /// </summary>
        public string DeactivateIPhoneMessage(
                    UserCredentials UserCredentials, 
                    string DeviceID, 
                    string IPhoneMessageID, 
                    string SynergyServerLocation) {
            DeactivateIPhoneMessageRequest inValue = new DeactivateIPhoneMessageRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.DeviceID = DeviceID;
            inValue.IPhoneMessageID = IPhoneMessageID;
            inValue.SynergyServerLocation = SynergyServerLocation;
            DeactivateIPhoneMessageResponse retVal = ((SynergyService)(this)).DeactivateIPhoneMessage(inValue);
            // Only DeactivateIPhoneMessageResult is returned, and it is not checked here to see
            // whether the deactivation took effect.
            return retVal.DeactivateIPhoneMessageResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DeactivateIPhoneMessageResponse> SynergyService.DeactivateIPhoneMessageAsync(DeactivateIPhoneMessageRequest request) {
            return base.Channel.DeactivateIPhoneMessageAsync(request);
        }
        
        /// <summary>
        /// Task overload with the same four arguments. It returns the whole
        /// DeactivateIPhoneMessageResponse without awaiting.
        /// </summary>
        public System.Threading.Tasks.Task<DeactivateIPhoneMessageResponse> DeactivateIPhoneMessageAsync(
                    UserCredentials UserCredentials, 
                    string DeviceID, 
                    string IPhoneMessageID, 
                    string SynergyServerLocation) {
            DeactivateIPhoneMessageRequest inValue = new DeactivateIPhoneMessageRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.DeviceID = DeviceID;
            inValue.IPhoneMessageID = IPhoneMessageID;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Goes through the explicit Task member to the channel, the same as the other Task
            // overloads.
            return ((SynergyService)(this)).DeactivateIPhoneMessageAsync(inValue);
        }
        
        /// <summary>
        /// Because this is an explicit implementation, it can be reached only through a
        /// SynergyService reference. The caller builds the CreateCoupon_oldRequest itself and gets
        /// the whole CreateCoupon_oldResponse back.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateCoupon_oldResponse SynergyService.CreateCoupon_old(CreateCoupon_oldRequest request) {
            // Uses the same shared channel as every other call on this client, so a channel that
            // an earlier call left faulted makes this call fail too.
            return base.Channel.CreateCoupon_old(request);
        }
    }
}
#pragma warning restore 1591
