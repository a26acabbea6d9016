#pragma warning disable 1591

namespace Pos.Loyalty.Synergy.SynergyClient {

public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService {
    
    /// <summary>
    /// Blocking registration call with 34 arguments. It fills a
    /// PostRegistrationLongToSynergyServerRequest, sends it through the SynergyService member and
    /// gives back only PostRegistrationLongToSynergyServerResult. No argument is checked here, so
    /// null or empty strings go into the request as given. Any exception raised while sending is
    /// not caught here and reaches the caller.
    /// </summary>
    public string PostRegistrationLongToSynergyServer(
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
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // A new request object is built on every call, so concurrent calls on one client never
        // share request state through this method.
        PostRegistrationLongToSynergyServerRequest inValue = new PostRegistrationLongToSynergyServerRequest();
        // Each assignment stores its argument unchanged. The order of the lines does not matter to
        // the caller, and every parameter has a property of the same name.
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
        // BirthDate is a string and is not parsed here. Any date format the caller supplies goes
        // into the request as is, and so does AnniversaryDate further down.
        inValue.BirthDate = BirthDate;
        inValue.Password = Password;
        inValue.MaritalStatus = MaritalStatus;
        inValue.Gender = Gender;
        inValue.Country = Country;
        inValue.Occupation = Occupation;
        // The four flags are plain bools. A caller that means "not set" still sends false, because
        // a bool has no null state.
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
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The cast to SynergyService is needed because the request-taking overload is an explicit
        // interface member, which can only be reached through the interface type. Without the
        // cast, overload resolution would find only this public method, and it does not take a
        // request object.
        PostRegistrationLongToSynergyServerResponse retVal = ((SynergyService)(this)).PostRegistrationLongToSynergyServer(inValue);
        // Only the Result string is returned. Any other data on the response object is dropped, so
        // callers that need it must use the Task overload.
        return retVal.PostRegistrationLongToSynergyServerResult;
    }
    
    /// <summary>
    /// Hidden Task member for the long registration. EditorBrowsable Advanced keeps it out of the
    /// default member lists in editors. The explicit implementation means it can only be called
    /// through a SynergyService reference.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<PostRegistrationLongToSynergyServerResponse> SynergyService.PostRegistrationLongToSynergyServerAsync(PostRegistrationLongToSynergyServerRequest request) {
        // The request goes to the channel unchanged. The returned Task is the channel's own, so
        // nothing here waits for it or catches its faults.
        return base.Channel.PostRegistrationLongToSynergyServerAsync(request);
    }
    
    /// <summary>
    /// Task form of the long registration. It takes the same 34 arguments as the blocking form and
    /// fills the same request type. It returns the full response object, not just the Result
    /// string.
    /// </summary>
    public System.Threading.Tasks.Task<PostRegistrationLongToSynergyServerResponse> PostRegistrationLongToSynergyServerAsync(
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
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // A fresh request per call, as in the blocking form. The object is handed to the channel
        // and not kept by the client.
        PostRegistrationLongToSynergyServerRequest inValue = new PostRegistrationLongToSynergyServerRequest();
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
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The Task is returned without awaiting, so faults from the send appear only when the
        // caller awaits or inspects the Task.
        return ((SynergyService)(this)).PostRegistrationLongToSynergyServerAsync(inValue);
    }
    
    /// <summary>
    /// Hidden blocking member for the international registration. It forwards the request to the
    /// channel with no change.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    PostRegistrationIntlToSynergyServerResponse SynergyService.PostRegistrationIntlToSynergyServer(PostRegistrationIntlToSynergyServerRequest request) {
        // The channel call blocks until the response arrives or the channel raises an exception.
        // Nothing here catches that exception.
        return base.Channel.PostRegistrationIntlToSynergyServer(request);
    }
    
    /// <summary>
    /// International registration with 37 arguments. These are the 34 of the long form plus
    /// CompanyName, IntlPhoneCodeHome and IntlPhoneCodeMobile, placed before ResponseFormat and
    /// SynergyServerLocation. Because most parameters are strings in the same positions, swapping
    /// two of them still compiles, so argument order must be checked by eye or with named
    /// arguments.
    /// </summary>
    public string PostRegistrationIntlToSynergyServer(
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
                string CompanyName, 
                string IntlPhoneCodeHome, 
                string IntlPhoneCodeMobile, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Built fresh per call and filled field by field from the arguments, like the long form.
        PostRegistrationIntlToSynergyServerRequest inValue = new PostRegistrationIntlToSynergyServerRequest();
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
        // These three assignments are the only difference from the long form's request filling.
        // The phone codes are strings and are not checked for format here.
        inValue.CompanyName = CompanyName;
        inValue.IntlPhoneCodeHome = IntlPhoneCodeHome;
        inValue.IntlPhoneCodeMobile = IntlPhoneCodeMobile;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The same interface cast as in the long form routes the call to the hidden member.
        PostRegistrationIntlToSynergyServerResponse retVal = ((SynergyService)(this)).PostRegistrationIntlToSynergyServer(inValue);
        // Only PostRegistrationIntlToSynergyServerResult reaches the caller.
        return retVal.PostRegistrationIntlToSynergyServerResult;
    }
    
    /// <summary>
    /// Hidden Task member for the international registration. It passes the request straight to the
    /// channel.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<PostRegistrationIntlToSynergyServerResponse> SynergyService.PostRegistrationIntlToSynergyServerAsync(PostRegistrationIntlToSynergyServerRequest request) {
        // The channel's Task is returned as is.
        return base.Channel.PostRegistrationIntlToSynergyServerAsync(request);
    }
    
    /// <summary>
    /// Task form of the international registration. It takes the same 37 arguments in the same
    /// order and returns the full response object.
    /// </summary>
    public System.Threading.Tasks.Task<PostRegistrationIntlToSynergyServerResponse> PostRegistrationIntlToSynergyServerAsync(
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
                string CompanyName, 
                string IntlPhoneCodeHome, 
                string IntlPhoneCodeMobile, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Fresh request per call. Nothing here validates the values before they are stored.
        PostRegistrationIntlToSynergyServerRequest inValue = new PostRegistrationIntlToSynergyServerRequest();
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
        inValue.IntlPhoneCodeHome = IntlPhoneCodeHome;
        inValue.IntlPhoneCodeMobile = IntlPhoneCodeMobile;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // Returned without awaiting. The caller reads PostRegistrationIntlToSynergyServerResult
        // from the completed response.
        return ((SynergyService)(this)).PostRegistrationIntlToSynergyServerAsync(inValue);
    }
    
    /// <summary>
    /// Hidden blocking member for updating a registration. It forwards to the channel unchanged.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    UpdateRegistrationLongToSynergyServerResponse SynergyService.UpdateRegistrationLongToSynergyServer(UpdateRegistrationLongToSynergyServerRequest request) {
        // Blocks on the channel. Exceptions pass through to the caller.
        return base.Channel.UpdateRegistrationLongToSynergyServer(request);
    }
    
    /// <summary>
    /// Updates a registration with 35 arguments. These are the 34 of the long registration plus
    /// CardholderSurrogate, placed just before ResponseFormat. The other fields are the same as in
    /// PostRegistrationLongToSynergyServer, so the same argument values line up in both calls apart
    /// from that one extra string.
    /// </summary>
    public string UpdateRegistrationLongToSynergyServer(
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
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // A fresh update request per call. Null values are stored just as non-null ones are,
        // because nothing here filters them.
        UpdateRegistrationLongToSynergyServerRequest inValue = new UpdateRegistrationLongToSynergyServerRequest();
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
        // CardholderSurrogate is the only field that the update request has and the long
        // registration request lacks. Like the others, it is stored without any check.
        inValue.CardholderSurrogate = CardholderSurrogate;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The interface cast is needed to reach the explicit update member.
        UpdateRegistrationLongToSynergyServerResponse retVal = ((SynergyService)(this)).UpdateRegistrationLongToSynergyServer(inValue);
        // The caller gets only UpdateRegistrationLongToSynergyServerResult.
        return retVal.UpdateRegistrationLongToSynergyServerResult;
    }
    
    /// <summary>
    /// Hidden Task member for the registration update. It passes the request to the channel.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<UpdateRegistrationLongToSynergyServerResponse> SynergyService.UpdateRegistrationLongToSynergyServerAsync(UpdateRegistrationLongToSynergyServerRequest request) {
        // The Task is returned without awaiting.
        return base.Channel.UpdateRegistrationLongToSynergyServerAsync(request);
    }
    
    /// <summary>
    /// Task form of the registration update. It takes the same 35 arguments as the blocking form
    /// and returns the full response object.
    /// </summary>
    public System.Threading.Tasks.Task<UpdateRegistrationLongToSynergyServerResponse> UpdateRegistrationLongToSynergyServerAsync(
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
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Built and filled in the same order as the blocking update.
        UpdateRegistrationLongToSynergyServerRequest inValue = new UpdateRegistrationLongToSynergyServerRequest();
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
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The caller awaits this to get the response, and any fault from the send surfaces at that
        // point.
        return ((SynergyService)(this)).UpdateRegistrationLongToSynergyServerAsync(inValue);
    }
    
    /// <summary>
    /// Hidden blocking member for the special registration. It forwards to the channel.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    PostRegistrationSpecialResponse SynergyService.PostRegistrationSpecial(PostRegistrationSpecialRequest request) {
        // Blocks until the response arrives. Exceptions reach the caller.
        return base.Channel.PostRegistrationSpecial(request);
    }
    
    /// <summary>
    /// Special registration with 38 arguments. These are the 32 shared fields, then CompanyName,
    /// UniqueID, CaretSeparatedExtraFields and CaretSeparatedExtraValues, then ResponseFormat and
    /// SynergyServerLocation. UniqueID is the only int among the arguments of the registration
    /// methods in this class.
    /// </summary>
    public string PostRegistrationSpecial(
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
                string CompanyName, 
                int UniqueID, 
                string CaretSeparatedExtraFields, 
                string CaretSeparatedExtraValues, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Fresh request per call, filled in parameter order.
        PostRegistrationSpecialRequest inValue = new PostRegistrationSpecialRequest();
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
        // UniqueID is a value type, so it can never be null. A caller that passes nothing
        // meaningful still sends a number, such as 0.
        inValue.UniqueID = UniqueID;
        // The two caret strings go in unsplit. Nothing here counts their parts or checks that the
        // number of fields matches the number of values.
        inValue.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
        inValue.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The call is routed through the interface cast to the explicit special registration
        // member.
        PostRegistrationSpecialResponse retVal = ((SynergyService)(this)).PostRegistrationSpecial(inValue);
        // Only PostRegistrationSpecialResult is returned.
        return retVal.PostRegistrationSpecialResult;
    }
    
    /// <summary>
    /// Hidden Task member for the special registration.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<PostRegistrationSpecialResponse> SynergyService.PostRegistrationSpecialAsync(PostRegistrationSpecialRequest request) {
        // The channel's Task is passed back as is.
        return base.Channel.PostRegistrationSpecialAsync(request);
    }
    
    /// <summary>
    /// Task form of the special registration. It takes the same 38 arguments and returns the whole
    /// response.
    /// </summary>
    public System.Threading.Tasks.Task<PostRegistrationSpecialResponse> PostRegistrationSpecialAsync(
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
                string CompanyName, 
                int UniqueID, 
                string CaretSeparatedExtraFields, 
                string CaretSeparatedExtraValues, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Built fresh, like the blocking special registration.
        PostRegistrationSpecialRequest inValue = new PostRegistrationSpecialRequest();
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
        inValue.SynergyServerLocation = SynergyServerLocation;
        // Returned without awaiting. Faults appear when the caller awaits.
        return ((SynergyService)(this)).PostRegistrationSpecialAsync(inValue);
    }
    
    /// <summary>
    /// Hidden blocking member for linking a card. It forwards the request to the channel.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    LinkCardToAccountResponse SynergyService.LinkCardToAccount(LinkCardToAccountRequest request) {
        // Blocks on the channel call.
        return base.Channel.LinkCardToAccount(request);
    }
    
    /// <summary>
    /// Links a card number to the account given by CardholderSurrogate. It takes five arguments,
    /// with UserCredentials first and ResponseFormat and SynergyServerLocation last, as in every
    /// public overload here. CardholderSurrogate comes before CardNumber, and both are strings, so
    /// swapping them compiles but fills the wrong fields.
    /// </summary>
    public string LinkCardToAccount(
                UserCredentials UserCredentials, 
                string CardholderSurrogate, 
                string CardNumber, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Fresh request per call. Neither string is checked for null or empty.
        LinkCardToAccountRequest inValue = new LinkCardToAccountRequest();
        inValue.UserCredentials = UserCredentials;
        inValue.CardholderSurrogate = CardholderSurrogate;
        inValue.CardNumber = CardNumber;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The interface cast reaches the explicit LinkCardToAccount member.
        LinkCardToAccountResponse retVal = ((SynergyService)(this)).LinkCardToAccount(inValue);
        // The caller receives only LinkCardToAccountResult.
        return retVal.LinkCardToAccountResult;
    }
    
    /// <summary>
    /// Hidden Task member for card linking.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<LinkCardToAccountResponse> SynergyService.LinkCardToAccountAsync(LinkCardToAccountRequest request) {
        // The channel's Task is returned as is.
        return base.Channel.LinkCardToAccountAsync(request);
    }
    
    /// <summary>
    /// Task form of card linking. It returns the full response object rather than the Result
    /// string.
    /// </summary>
    public System.Threading.Tasks.Task<LinkCardToAccountResponse> LinkCardToAccountAsync(
                UserCredentials UserCredentials, 
                string CardholderSurrogate, 
                string CardNumber, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Built with the same five values, in the same order, as the blocking form.
        LinkCardToAccountRequest inValue = new LinkCardToAccountRequest();
        inValue.UserCredentials = UserCredentials;
        inValue.CardholderSurrogate = CardholderSurrogate;
        inValue.CardNumber = CardNumber;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // Not awaited here, so send errors surface when the caller awaits.
        return ((SynergyService)(this)).LinkCardToAccountAsync(inValue);
    }
    
    /// <summary>
    /// Hidden request/response member for CalriviaBalanceTransfer.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    CalriviaBalanceTransferResponse SynergyService.CalriviaBalanceTransfer(CalriviaBalanceTransferRequest request) {
        // Passes the request to the channel unchanged and blocks for the reply.
        return base.Channel.CalriviaBalanceTransfer(request);
    }
    
    /// <summary>
    /// Balance transfer from CardNumberFrom to CardNumberTo. Both are strings in adjacent
    /// positions, so reversing them compiles and swaps the direction. If both numbers are the same,
    /// the request is still sent, because nothing here compares them.
    /// </summary>
    public string CalriviaBalanceTransfer(
                UserCredentials UserCredentials, 
                string CardNumberFrom, 
                string CardNumberTo, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Fresh transfer request per call.
        CalriviaBalanceTransferRequest inValue = new CalriviaBalanceTransferRequest();
        inValue.UserCredentials = UserCredentials;
        inValue.CardNumberFrom = CardNumberFrom;
        inValue.CardNumberTo = CardNumberTo;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The interface cast reaches the explicit CalriviaBalanceTransfer member.
        CalriviaBalanceTransferResponse retVal = ((SynergyService)(this)).CalriviaBalanceTransfer(inValue);
        // Only CalriviaBalanceTransferResult is returned to the caller.
        return retVal.CalriviaBalanceTransferResult;
    }
    
    /// <summary>
    /// Hidden Task member for CalriviaBalanceTransfer. It forwards to the channel.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<CalriviaBalanceTransferResponse> SynergyService.CalriviaBalanceTransferAsync(CalriviaBalanceTransferRequest request) {
        // The channel's Task is returned without awaiting.
        return base.Channel.CalriviaBalanceTransferAsync(request);
    }
    
    /// <summary>
    /// Task form of CalriviaBalanceTransfer. The from/to order matters exactly as in the blocking
    /// form.
    /// </summary>
    public System.Threading.Tasks.Task<CalriviaBalanceTransferResponse> CalriviaBalanceTransferAsync(
                UserCredentials UserCredentials, 
                string CardNumberFrom, 
                string CardNumberTo, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Built exactly as in the blocking form, with the from and to values in matching fields.
        CalriviaBalanceTransferRequest inValue = new CalriviaBalanceTransferRequest();
        inValue.UserCredentials = UserCredentials;
        inValue.CardNumberFrom = CardNumberFrom;
        inValue.CardNumberTo = CardNumberTo;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // Returns the full CalriviaBalanceTransferResponse Task. The caller reads the Result
        // property after awaiting.
        return ((SynergyService)(this)).CalriviaBalanceTransferAsync(inValue);
    }
    
    /// <summary>
    /// Hidden request/response member for JalvonoBalanceTransfer.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    JalvonoBalanceTransferResponse SynergyService.JalvonoBalanceTransfer(JalvonoBalanceTransferRequest request) {
        // Sends the request over the channel and blocks for the reply. Exceptions pass through.
        return base.Channel.JalvonoBalanceTransfer(request);
    }
    
    /// <summary>
    /// It has the same shape as CalriviaBalanceTransfer but goes to its own service operation. The
    /// from/to argument order sets the direction of the transfer.
    /// </summary>
    public string JalvonoBalanceTransfer(
                UserCredentials UserCredentials, 
                string CardNumberFrom, 
                string CardNumberTo, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Fresh request per call. The from and to numbers are not compared or checked.
        JalvonoBalanceTransferRequest inValue = new JalvonoBalanceTransferRequest();
        inValue.UserCredentials = UserCredentials;
        inValue.CardNumberFrom = CardNumberFrom;
        inValue.CardNumberTo = CardNumberTo;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // The cast to SynergyService is needed to call the explicit JalvonoBalanceTransfer member.
        JalvonoBalanceTransferResponse retVal = ((SynergyService)(this)).JalvonoBalanceTransfer(inValue);
        // The caller gets only JalvonoBalanceTransferResult.
        return retVal.JalvonoBalanceTransferResult;
    }
    
    /// <summary>
    /// Hidden Task member for JalvonoBalanceTransfer.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    System.Threading.Tasks.Task<JalvonoBalanceTransferResponse> SynergyService.JalvonoBalanceTransferAsync(JalvonoBalanceTransferRequest request) {
        // The channel's Task is passed back as is.
        return base.Channel.JalvonoBalanceTransferAsync(request);
    }
    
    /// <summary>
    /// Task form of JalvonoBalanceTransfer; it returns the full response object.
    /// </summary>
    public System.Threading.Tasks.Task<JalvonoBalanceTransferResponse> JalvonoBalanceTransferAsync(
                UserCredentials UserCredentials, 
                string CardNumberFrom, 
                string CardNumberTo, 
                ResponseFormat ResponseFormat, 
                string SynergyServerLocation) {
        // Filled the same way as the blocking Jalvono transfer.
        JalvonoBalanceTransferRequest inValue = new JalvonoBalanceTransferRequest();
        inValue.UserCredentials = UserCredentials;
        inValue.CardNumberFrom = CardNumberFrom;
        inValue.CardNumberTo = CardNumberTo;
        inValue.ResponseFormat = ResponseFormat;
        inValue.SynergyServerLocation = SynergyServerLocation;
        // Not awaited here, so a failed send shows up only when the caller awaits the Task.
        return ((SynergyService)(this)).JalvonoBalanceTransferAsync(inValue);
    }
    
    /// <summary>
    /// Hidden blocking member for UpdateRegistrationSpecial. It takes a complete request object
    /// that the caller has already filled.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    UpdateRegistrationSpecialResponse SynergyService.UpdateRegistrationSpecial(UpdateRegistrationSpecialRequest request) {
        // Forwards to the channel unchanged and blocks for the reply, and any exception reaches
        // the caller.
        return base.Channel.UpdateRegistrationSpecial(request);
    }
}
}
#pragma warning restore 1591
