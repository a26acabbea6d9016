namespace Pos.Loyalty.Synergy.SynergyClient
{
    public partial class SynergyServiceClient : System.ServiceModel.ClientBase<SynergyService>, SynergyService
    {

        /// <summary>
        /// This is an explicit interface implementation that forwards the request object unchanged
        /// to the WCF channel. EditorBrowsable Advanced hides it from default IntelliSense, so
        /// callers see the flattened parameter overload below.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PostRegistrationToSynergyServerResponse SynergyService.PostRegistrationToSynergyServer(PostRegistrationToSynergyServerRequest request)
        {
            return base.Channel.PostRegistrationToSynergyServer(request);
        }
        
        /// <summary>
        /// Posts a processed registration card to the Synergy server
        /// </summary>
        /// <param name="UserCredentials">account credentials for Synergy server</param>
        /// <param name="CardNumber">card number to register</param> 
        /// <param name="FirstName">cardholder name</param> 
        /// <param name="LastName">cardholder last name</param> 
        /// <param name="Address">cardholder address</param> 
        /// <param name="City">cardholder city</param> 
        /// <param name="State">cardholder state</param> 
        /// <param name="ZipCode">cardholder zip code</param> 
        /// <param name="Email">cardholder email address</param> 
        /// <param name="HomePhone">cardholder home phone number</param> 
        /// <param name="CellNumber">cardholder cell phone number</param> 
        /// <param name="BirthDate">cardholder birthdate (yyyyMMdd)</param> 
        /// <param name="Password">password assigned to card</param> 
        /// <param name="ReceiveEmailsFlag">receive email promotions flag</param> 
        /// <param name="ReceiveThankYouEmailsFLag">receive thank you email flag</param> 
        /// <param name="MerchantID">merchant from where the registration card was processed</param> 
        /// <param name="ReferralID">if the registration card was processed, from where was it referred</param> 
        /// <param name="GroupNumber">group number assigned for this card processing session</param> 
        /// <param name="TerminalID">terminal ID</param> 
        /// <param name="StreetSavingFlag">street saving flag</param> 
        /// <param name="AnniversaryDate">anniversary date(yyyyMMdd)</param> 
        /// <param name="YouGotCashFlag">You Got Cash flag</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// success/fail message
        /// </returns>

        public string PostRegistrationToSynergyServer(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            // Each argument is copied one-to-one into the request with no validation or
            // defaulting, so null strings and default dates are sent exactly as given. Adding a
            // field to the request type needs a matching assignment here and in the async
            // overload.
            PostRegistrationToSynergyServerRequest inValue = new PostRegistrationToSynergyServerRequest();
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
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast to SynergyService is needed because the request-object overload above is an
            // explicit interface member, which can only be reached through the interface type.
            // Calling PostRegistrationToSynergyServer on this without the cast would bind back to
            // this public overload instead.
            PostRegistrationToSynergyServerResponse retVal = ((SynergyService)(this)).PostRegistrationToSynergyServer(inValue);
            // Only the result string is returned, so any other member of the response wrapper is
            // dropped here. A channel fault propagates as an exception and never becomes a fail
            // message.
            return retVal.PostRegistrationToSynergyServerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PostRegistrationToSynergyServerResponse> SynergyService.PostRegistrationToSynergyServerAsync(PostRegistrationToSynergyServerRequest request)
        {
            return base.Channel.PostRegistrationToSynergyServerAsync(request);
        }
        
        /// <summary>
        /// Posts a processed registration card to the Synergy server asynchronously
        /// </summary>
        /// <param name="UserCredentials">account credentials for Synergy server</param>
        /// <param name="CardNumber">card number to register</param> 
        /// <param name="FirstName">cardholder name</param> 
        /// <param name="LastName">cardholder last name</param> 
        /// <param name="Address">cardholder address</param> 
        /// <param name="City">cardholder city</param> 
        /// <param name="State">cardholder state</param> 
        /// <param name="ZipCode">cardholder zip code</param> 
        /// <param name="Email">cardholder email address</param> 
        /// <param name="HomePhone">cardholder home phone number</param> 
        /// <param name="CellNumber">cardholder cell phone number</param> 
        /// <param name="BirthDate">cardholder birthdate (yyyyMMdd)</param> 
        /// <param name="Password">password assigned to card</param> 
        /// <param name="ReceiveEmailsFlag">receive email promotions flag</param> 
        /// <param name="ReceiveThankYouEmailsFLag">receive thank you email flag</param> 
        /// <param name="MerchantID">merchant from where the registration card was processed</param> 
        /// <param name="ReferralID">if the registration card was processed, from where was it referred</param> 
        /// <param name="GroupNumber">group number assigned for this card processing session</param> 
        /// <param name="TerminalID">terminal ID</param> 
        /// <param name="StreetSavingFlag">street saving flag</param> 
        /// <param name="AnniversaryDate">anniversary date(yyyyMMdd)</param> 
        /// <param name="YouGotCashFlag">You Got Cash flag</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// success/fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<PostRegistrationToSynergyServerResponse> PostRegistrationToSynergyServerAsync(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            PostRegistrationToSynergyServerRequest inValue = new PostRegistrationToSynergyServerRequest();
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
            inValue.SynergyServerLocation = SynergyServerLocation;
            // Unlike the synchronous overload, this returns the whole response wrapper, so callers
            // must read PostRegistrationToSynergyServerResult themselves after awaiting.
            return ((SynergyService)(this)).PostRegistrationToSynergyServerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PostRegistrationLongResponse SynergyService.PostRegistrationLong(PostRegistrationLongRequest request)
        {
            return base.Channel.PostRegistrationLong(request);
        }
        
        /// <summary>
        /// Posts a processed registration card to the Synergy server. All available fields are listed. 
        /// </summary>
        /// <param name="UserCredentials">account credentials for Synergy server</param>
        /// <param name="CardNumber">card number to register</param> 
        /// <param name="FirstName">cardholder name</param> 
        /// <param name="LastName">cardholder last name</param> 
        /// <param name="Address">cardholder address</param> 
        /// <param name="City">cardholder city</param> 
        /// <param name="State">cardholder state</param> 
        /// <param name="ZipCode">cardholder zip code</param> 
        /// <param name="Email">cardholder email address</param> 
        /// <param name="HomePhone">cardholder home phone number</param> 
        /// <param name="CellNumber">cardholder cell phone number</param> 
        /// <param name="BirthDate">cardholder birthdate (yyyyMMdd)</param> 
        /// <param name="Password">password assigned to card</param> 
        /// <param name="MaritalStatus">cardholder marital status (Single, Engaged, Married, Divorced, Widowed, Partnered, None)</param> 
        /// <param name="Gender">cardholder gender (Male, Female, Unspecified)</param> 
        /// <param name="Country">cardholder country</param> 
        /// <param name="Occupation">cardholder occupation</param> 
        /// <param name="ReceiveEmailsFlag">receive email promotions flag</param> 
        /// <param name="ReceiveThankYouEmailsFLag">receive thank you email flag</param> 
        /// <param name="TextMessageFlag">text notification flag</param> 
        /// <param name="ReceiveCouponFlag">optin to receive coupons</param> 
        /// <param name="MerchantID">merchant from where the registration card was processed</param> 
        /// <param name="ReferralID">if the registration card was processed, from where was it referred</param> 
        /// <param name="GroupNumber">group number assigned for this card processing session</param> 
        /// <param name="TerminalID">terminal ID</param> 
        /// <param name="ServerID">server ID</param> 
        /// <param name="PrimaryCardNumber">primary card number if this card is a secondary card</param> 
        /// <param name="PrimaryPhoneNumber">primary phone number if this card is a secondary card</param> 
        /// <param name="CardType">type of card</param> 
        /// <param name="StreetSavingFlag">street saving flag</param> 
        /// <param name="AnniversaryDate">anniversary date(yyyyMMdd)</param> 
        /// <param name="YouGotCashFlag">You Got Cash flag</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <returns>
        /// 
        /// success/fail message
        ///                 
        /// </returns>
        public string PostRegistrationLong(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, ResponseFormat ResponseFormat)
        {
            // The long form copies every field listed above. Unlike the short form, it has no
            // SynergyServerLocation parameter.
            PostRegistrationLongRequest inValue = new PostRegistrationLongRequest();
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
            // This goes through the interface cast, the same as the other wrappers, to reach the
            // explicit channel-forwarding member.
            PostRegistrationLongResponse retVal = ((SynergyService)(this)).PostRegistrationLong(inValue);
            return retVal.PostRegistrationLongResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PostRegistrationLongResponse> SynergyService.PostRegistrationLongAsync(PostRegistrationLongRequest request)
        {
            return base.Channel.PostRegistrationLongAsync(request);
        }
        
        /// <summary>
        /// Posts a processed registration card to the Synergy server asynchronously. All available fields are listed.
        /// </summary>
        /// <param name="UserCredentials">account credentials for Synergy server</param>
        /// <param name="CardNumber">card number to register</param> 
        /// <param name="FirstName">cardholder name</param> 
        /// <param name="LastName">cardholder last name</param> 
        /// <param name="Address">cardholder address</param> 
        /// <param name="City">cardholder city</param> 
        /// <param name="State">cardholder state</param> 
        /// <param name="ZipCode">cardholder zip code</param> 
        /// <param name="Email">cardholder email address</param> 
        /// <param name="HomePhone">cardholder home phone number</param> 
        /// <param name="CellNumber">cardholder cell phone number</param> 
        /// <param name="BirthDate">cardholder birthdate (yyyyMMdd)</param> 
        /// <param name="Password">password assigned to card</param> 
        /// <param name="MaritalStatus">cardholder marital status (Single, Engaged, Married, Divorced, Widowed, Partnered, None)</param> 
        /// <param name="Gender">cardholder gender (Male, Female, Unspecified)</param> 
        /// <param name="Country">cardholder country</param> 
        /// <param name="Occupation">cardholder occupation</param> 
        /// <param name="ReceiveEmailsFlag">receive email promotions flag</param> 
        /// <param name="ReceiveThankYouEmailsFLag">receive thank you email flag</param> 
        /// <param name="TextMessageFlag">text notification flag</param> 
        /// <param name="ReceiveCouponFlag">optin to receive coupons</param> 
        /// <param name="MerchantID">merchant from where the registration card was processed</param> 
        /// <param name="ReferralID">if the registration card was processed, from where was it referred</param> 
        /// <param name="GroupNumber">group number assigned for this card processing session</param> 
        /// <param name="TerminalID">terminal ID</param> 
        /// <param name="ServerID">server ID</param> 
        /// <param name="PrimaryCardNumber">primary card number if this card is a secondary card</param> 
        /// <param name="PrimaryPhoneNumber">primary phone number if this card is a secondary card</param> 
        /// <param name="CardType">type of card</param> 
        /// <param name="StreetSavingFlag">street saving flag</param> 
        /// <param name="AnniversaryDate">anniversary date(yyyyMMdd)</param> 
        /// <param name="YouGotCashFlag">You Got Cash flag</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <returns>
        /// 
        /// success/fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<PostRegistrationLongResponse> PostRegistrationLongAsync(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, ResponseFormat ResponseFormat)
        {
            PostRegistrationLongRequest inValue = new PostRegistrationLongRequest();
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
            // This returns the response wrapper rather than the string. Read
            // PostRegistrationLongResult after awaiting.
            return ((SynergyService)(this)).PostRegistrationLongAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetPeriodicGiftLoadsForCardRangeResponse SynergyService.SetPeriodicGiftLoadsForCardRange(SetPeriodicGiftLoadsForCardRangeRequest request)
        {
            return base.Channel.SetPeriodicGiftLoadsForCardRange(request);
        }
        
        /// <summary>
        /// Sets Periodic Gift Loads Schedule for Card Range
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="MerchantID">merchant ID associated with the range</param> 
        /// <param name="MerchantNumber">merchant number associated with the range</param> 
        /// <param name="StartingCardNumber">range start</param> 
        /// <param name="EndingCardNumber">range end</param> 
        /// <param name="AmountToLoad">amount to load</param> 
        /// <param name="GiftLoadOption">Gift Load Type ('DailyDiscount', 'DailyGift')</param> 
        /// <param name="Frequency">Frequency of Load - daily (1), Weekly (7), Two Weeks (14), Monthly (30)</param> 
        /// <param name="FreqType">Frequency type - DayOfMonth, DayOfWeek</param> 
        /// <param name="StartDate">Start Date of Scheduled Load</param> 
        /// <param name="EndDate">End Date of Scheduled Load</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public string SetPeriodicGiftLoadsForCardRange(UserCredentials UserCredentials, string MerchantID, string MerchantNumber, string StartingCardNumber, string EndingCardNumber, decimal AmountToLoad, GiftLoadType GiftLoadOption, int Frequency, FrequencyType FreqType, System.DateTime StartDate, System.DateTime EndDate, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            // The range is passed through as two strings. Nothing here checks that
            // StartingCardNumber is not past EndingCardNumber, or that StartDate precedes EndDate.
            SetPeriodicGiftLoadsForCardRangeRequest inValue = new SetPeriodicGiftLoadsForCardRangeRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.MerchantNumber = MerchantNumber;
            inValue.StartingCardNumber = StartingCardNumber;
            inValue.EndingCardNumber = EndingCardNumber;
            inValue.AmountToLoad = AmountToLoad;
            inValue.GiftLoadOption = GiftLoadOption;
            // Frequency is a plain int that is sent as given, so the documented values 1, 7, 14
            // and 30 are not enforced on the client.
            inValue.Frequency = Frequency;
            inValue.FreqType = FreqType;
            inValue.StartDate = StartDate;
            inValue.EndDate = EndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit interface member. Without it, the call would resolve
            // to this overload.
            SetPeriodicGiftLoadsForCardRangeResponse retVal = ((SynergyService)(this)).SetPeriodicGiftLoadsForCardRange(inValue);
            return retVal.SetPeriodicGiftLoadsForCardRangeResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetPeriodicGiftLoadsForCardRangeResponse> SynergyService.SetPeriodicGiftLoadsForCardRangeAsync(SetPeriodicGiftLoadsForCardRangeRequest request)
        {
            return base.Channel.SetPeriodicGiftLoadsForCardRangeAsync(request);
        }
        
        /// <summary>
        /// Set Periodic Gift Loads for Card Range Asynchronously
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="MerchantID">merchant ID associated with the range</param> 
        /// <param name="MerchantNumber">merchant number associated with the range</param> 
        /// <param name="StartingCardNumber">range start</param> 
        /// <param name="EndingCardNumber">range end</param> 
        /// <param name="AmountToLoad">amount to load</param> 
        /// <param name="GiftLoadOption">Gift Load Type ('DailyDiscount', 'DailyGift')</param> 
        /// <param name="Frequency">Frequency of Load - daily (1), Weekly (7), Two Weeks (14), Monthly (30)</param> 
        /// <param name="FreqType">Frequency type - DayOfMonth, DayOfWeek</param> 
        /// <param name="StartDate">Start Date of Scheduled Load</param> 
        /// <param name="EndDate">End Date of Scheduled Load</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<SetPeriodicGiftLoadsForCardRangeResponse> SetPeriodicGiftLoadsForCardRangeAsync(UserCredentials UserCredentials, string MerchantID, string MerchantNumber, string StartingCardNumber, string EndingCardNumber, decimal AmountToLoad, GiftLoadType GiftLoadOption, int Frequency, FrequencyType FreqType, System.DateTime StartDate, System.DateTime EndDate, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            SetPeriodicGiftLoadsForCardRangeRequest inValue = new SetPeriodicGiftLoadsForCardRangeRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.MerchantNumber = MerchantNumber;
            inValue.StartingCardNumber = StartingCardNumber;
            inValue.EndingCardNumber = EndingCardNumber;
            inValue.AmountToLoad = AmountToLoad;
            inValue.GiftLoadOption = GiftLoadOption;
            inValue.Frequency = Frequency;
            inValue.FreqType = FreqType;
            inValue.StartDate = StartDate;
            inValue.EndDate = EndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the response wrapper. The caller reads
            // SetPeriodicGiftLoadsForCardRangeResult.
            return ((SynergyService)(this)).SetPeriodicGiftLoadsForCardRangeAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetPeriodicGiftLoadsForCardsResponse SynergyService.SetPeriodicGiftLoadsForCards(SetPeriodicGiftLoadsForCardsRequest request)
        {
            return base.Channel.SetPeriodicGiftLoadsForCards(request);
        }
        
        /// <summary>
        /// Set Periodic Gift Loads for Cards
        /// </summary> 
        /// <param name="UserCredentials">account credentials for synergy server</param> 
        /// <param name="MerchantID">merchant ID associated with the range</param> 
        /// <param name="MerchantNumber">merchant number associated with the range</param> 
        /// <param name="CommaSeparatedCardNumbers">comma separated list of card numbers</param> 
        /// <param name="AmountToLoad">amount to load</param> 
        /// <param name="GiftLoadOption">Gift Load Type ('DailyDiscount', 'DailyGift')</param> 
        /// <param name="Frequency">Frequency of Load - daily (1), Weekly (7), Two Weeks (14), Monthly (30)</param> 
        /// <param name="FreqType">Frequency type - DayOfMonth, DayOfWeek</param> 
        /// <param name="StartDate">Start Date of Scheduled Load</param> 
        /// <param name="EndDate">End Date of Scheduled Load</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public string SetPeriodicGiftLoadsForCards(UserCredentials UserCredentials, string MerchantID, string MerchantNumber, string CommaSeparatedCardNumbers, decimal AmountToLoad, GiftLoadType GiftLoadOption, int Frequency, FrequencyType FreqType, System.DateTime StartDate, System.DateTime EndDate, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            SetPeriodicGiftLoadsForCardsRequest inValue = new SetPeriodicGiftLoadsForCardsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.MerchantNumber = MerchantNumber;
            // The list is sent as a single string and is not split or trimmed here, so an empty
            // string or duplicate numbers reach the server unchanged.
            inValue.CommaSeparatedCardNumbers = CommaSeparatedCardNumbers;
            inValue.AmountToLoad = AmountToLoad;
            inValue.GiftLoadOption = GiftLoadOption;
            inValue.Frequency = Frequency;
            inValue.FreqType = FreqType;
            inValue.StartDate = StartDate;
            inValue.EndDate = EndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit interface member.
            SetPeriodicGiftLoadsForCardsResponse retVal = ((SynergyService)(this)).SetPeriodicGiftLoadsForCards(inValue);
            return retVal.SetPeriodicGiftLoadsForCardsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetPeriodicGiftLoadsForCardsResponse> SynergyService.SetPeriodicGiftLoadsForCardsAsync(SetPeriodicGiftLoadsForCardsRequest request)
        {
            return base.Channel.SetPeriodicGiftLoadsForCardsAsync(request);
        }
        
        /// <summary>
        /// Set Periodic Gift Loads for Cards
        /// </summary> 
        /// <param name="UserCredentials">account credentials for synergy server</param> 
        /// <param name="MerchantID">merchant ID associated with the range</param> 
        /// <param name="MerchantNumber">merchant number associated with the range</param> 
        /// <param name="CommaSeparatedCardNumbers">comma separated list of card numbers</param> 
        /// <param name="AmountToLoad">amount to load</param> 
        /// <param name="GiftLoadOption">Gift Load Type ('DailyDiscount', 'DailyGift')</param> 
        /// <param name="Frequency">Frequency of Load - daily (1), Weekly (7), Two Weeks (14), Monthly (30)</param> 
        /// <param name="FreqType">Frequency type - DayOfMonth, DayOfWeek</param> 
        /// <param name="StartDate">Start Date of Scheduled Load</param> 
        /// <param name="EndDate">End Date of Scheduled Load</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<SetPeriodicGiftLoadsForCardsResponse> SetPeriodicGiftLoadsForCardsAsync(UserCredentials UserCredentials, string MerchantID, string MerchantNumber, string CommaSeparatedCardNumbers, decimal AmountToLoad, GiftLoadType GiftLoadOption, int Frequency, FrequencyType FreqType, System.DateTime StartDate, System.DateTime EndDate, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            SetPeriodicGiftLoadsForCardsRequest inValue = new SetPeriodicGiftLoadsForCardsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.MerchantNumber = MerchantNumber;
            inValue.CommaSeparatedCardNumbers = CommaSeparatedCardNumbers;
            inValue.AmountToLoad = AmountToLoad;
            inValue.GiftLoadOption = GiftLoadOption;
            inValue.Frequency = Frequency;
            inValue.FreqType = FreqType;
            inValue.StartDate = StartDate;
            inValue.EndDate = EndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the response wrapper. The caller reads
            // SetPeriodicGiftLoadsForCardsResult.
            return ((SynergyService)(this)).SetPeriodicGiftLoadsForCardsAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetPeriodicGiftLoadsResponse SynergyService.SetPeriodicGiftLoads(SetPeriodicGiftLoadsRequest request)
        {
            return base.Channel.SetPeriodicGiftLoads(request);
        }
        
        /// <summary>
        /// Sets Periodic Gift Loads
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="MerchantID">merchant ID associated with the range</param> 
        /// <param name="MerchantNumber">merchant number associated with the range</param> 
        /// <param name="CardNumber">the card number that will be loaded</param> 
        /// <param name="CardholderSurrogate">cardholder name for the card</param> 
        /// <param name="AmountToLoad">amount to load into the card</param> 
        /// <param name="GiftLoadOption">Gift Load Type ('DailyDiscount', 'DailyGift')</param> 
        /// <param name="Frequency">Frequency of Load - daily (1), Weekly (7), Two Weeks (14), Monthly (30)</param> 
        /// <param name="FreqType">Frequency type - DayOfMonth, DayOfWeek</param> 
        /// <param name="StartDate">Start Date of Scheduled Load</param> 
        /// <param name="EndDate">End Date of Scheduled Load</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public string SetPeriodicGiftLoads(UserCredentials UserCredentials, string MerchantID, string MerchantNumber, string CardNumber, string CardholderSurrogate, decimal AmountToLoad, GiftLoadType GiftLoadOption, int Frequency, FrequencyType FreqType, System.DateTime StartDate, System.DateTime EndDate, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            SetPeriodicGiftLoadsRequest inValue = new SetPeriodicGiftLoadsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.MerchantNumber = MerchantNumber;
            inValue.CardNumber = CardNumber;
            inValue.CardholderSurrogate = CardholderSurrogate;
            inValue.AmountToLoad = AmountToLoad;
            inValue.GiftLoadOption = GiftLoadOption;
            inValue.Frequency = Frequency;
            inValue.FreqType = FreqType;
            inValue.StartDate = StartDate;
            inValue.EndDate = EndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit interface member.
            SetPeriodicGiftLoadsResponse retVal = ((SynergyService)(this)).SetPeriodicGiftLoads(inValue);
            return retVal.SetPeriodicGiftLoadsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetPeriodicGiftLoadsResponse> SynergyService.SetPeriodicGiftLoadsAsync(SetPeriodicGiftLoadsRequest request)
        {
            return base.Channel.SetPeriodicGiftLoadsAsync(request);
        }
        
        /// <summary>
        /// Sets Periodic Gift Loads
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="MerchantID">merchant ID associated with the range</param> 
        /// <param name="MerchantNumber">merchant number associated with the range</param> 
        /// <param name="CardNumber">the card number that will be loaded</param> 
        /// <param name="CardholderSurrogate">cardholder name for the card</param> 
        /// <param name="AmountToLoad">amount to load into the card</param> 
        /// <param name="GiftLoadOption">Gift Load Type ('DailyDiscount', 'DailyGift')</param> 
        /// <param name="Frequency">Frequency of Load - daily (1), Weekly (7), Two Weeks (14), Monthly (30)</param> 
        /// <param name="FreqType">Frequency type - DayOfMonth, DayOfWeek</param> 
        /// <param name="StartDate">Start Date of Scheduled Load</param> 
        /// <param name="EndDate">End Date of Scheduled Load</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<SetPeriodicGiftLoadsResponse> SetPeriodicGiftLoadsAsync(UserCredentials UserCredentials, string MerchantID, string MerchantNumber, string CardNumber, string CardholderSurrogate, decimal AmountToLoad, GiftLoadType GiftLoadOption, int Frequency, FrequencyType FreqType, System.DateTime StartDate, System.DateTime EndDate, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            SetPeriodicGiftLoadsRequest inValue = new SetPeriodicGiftLoadsRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.MerchantID = MerchantID;
            inValue.MerchantNumber = MerchantNumber;
            inValue.CardNumber = CardNumber;
            inValue.CardholderSurrogate = CardholderSurrogate;
            inValue.AmountToLoad = AmountToLoad;
            inValue.GiftLoadOption = GiftLoadOption;
            inValue.Frequency = Frequency;
            inValue.FreqType = FreqType;
            inValue.StartDate = StartDate;
            inValue.EndDate = EndDate;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the response wrapper. The caller reads SetPeriodicGiftLoadsResult.
            return ((SynergyService)(this)).SetPeriodicGiftLoadsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetVirtualTerminalAutoLoginResponse SynergyService.GetVirtualTerminalAutoLogin(GetVirtualTerminalAutoLoginRequest request)
        {
            return base.Channel.GetVirtualTerminalAutoLogin(request);
        }
        
        /// <summary>
        /// Gets virtual terminal auto login credentials
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="AutoLoginKey">auto login key</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public string GetVirtualTerminalAutoLogin(UserCredentials UserCredentials, string AutoLoginKey, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetVirtualTerminalAutoLoginRequest inValue = new GetVirtualTerminalAutoLoginRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.AutoLoginKey = AutoLoginKey;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit interface member. Only the result string is kept.
            GetVirtualTerminalAutoLoginResponse retVal = ((SynergyService)(this)).GetVirtualTerminalAutoLogin(inValue);
            return retVal.GetVirtualTerminalAutoLoginResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetVirtualTerminalAutoLoginResponse> SynergyService.GetVirtualTerminalAutoLoginAsync(GetVirtualTerminalAutoLoginRequest request)
        {
            return base.Channel.GetVirtualTerminalAutoLoginAsync(request);
        }
        
        /// <summary>
        /// Gets virtual terminal auto login credentials asynchronously
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="AutoLoginKey">auto login key</param> 
        /// <param name="ResponseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<GetVirtualTerminalAutoLoginResponse> GetVirtualTerminalAutoLoginAsync(UserCredentials UserCredentials, string AutoLoginKey, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            GetVirtualTerminalAutoLoginRequest inValue = new GetVirtualTerminalAutoLoginRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.AutoLoginKey = AutoLoginKey;
            inValue.ResponseFormat = ResponseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the response wrapper. The caller reads
            // GetVirtualTerminalAutoLoginResult.
            return ((SynergyService)(this)).GetVirtualTerminalAutoLoginAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRegistrationInfoResponse SynergyService.GetRegistrationInfo(GetRegistrationInfoRequest request)
        {
            return base.Channel.GetRegistrationInfo(request);
        }
        
        /// <summary>
        /// Gets Registration Info for cardholder based on search type
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="GroupNumber">associated group number</param>
        /// <param name="SearchBy">CardNumber, Email, Cellphone</param>
        /// <param name="SearchValue">email address, card number, or cell phone, based on the search type used</param>
        /// <param name="Password">associated password, if used</param>
        /// <param name="responseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public string GetRegistrationInfo(UserCredentials UserCredentials, string GroupNumber, SearchType SearchBy, string SearchValue, string Password, ResponseFormat responseFormat, string SynergyServerLocation)
        {
            GetRegistrationInfoRequest inValue = new GetRegistrationInfoRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.SearchBy = SearchBy;
            inValue.SearchValue = SearchValue;
            inValue.Password = Password;
            // The request property is spelled responseFormat in lower camel case here, unlike the
            // registration and gift load requests.
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit interface member.
            GetRegistrationInfoResponse retVal = ((SynergyService)(this)).GetRegistrationInfo(inValue);
            return retVal.GetRegistrationInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRegistrationInfoResponse> SynergyService.GetRegistrationInfoAsync(GetRegistrationInfoRequest request)
        {
            return base.Channel.GetRegistrationInfoAsync(request);
        }
        
        /// <summary>
        /// Gets Registration Info for cardholder based on search type
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="GroupNumber">associated group number</param>
        /// <param name="SearchBy">CardNumber, Email, Cellphone</param>
        /// <param name="SearchValue">email address, card number, or cell phone, based on the search type used</param>
        /// <param name="Password">associated password, if used</param>
        /// <param name="responseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success /fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<GetRegistrationInfoResponse> GetRegistrationInfoAsync(UserCredentials UserCredentials, string GroupNumber, SearchType SearchBy, string SearchValue, string Password, ResponseFormat responseFormat, string SynergyServerLocation)
        {
            GetRegistrationInfoRequest inValue = new GetRegistrationInfoRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.SearchBy = SearchBy;
            inValue.SearchValue = SearchValue;
            inValue.Password = Password;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the response wrapper. The caller reads GetRegistrationInfoResult.
            return ((SynergyService)(this)).GetRegistrationInfoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckRegistrationAccountResponse SynergyService.CheckRegistrationAccount(CheckRegistrationAccountRequest request)
        {
            return base.Channel.CheckRegistrationAccount(request);
        }
        
        /// <summary>
        /// Checks to see if the cardholder already has a registered account. If the card has already been registered under the merchant, the ProcessRegistration flag on the response will mark N for a cardholder already present. 
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="GroupNumber">associated group number</param>
        /// <param name="Email">email address</param>
        /// <param name="CellNumber">cell phone number</param>
        /// <param name="CardNumber">card number</param>
        /// <param name="ClientNumber">client/brand number</param>
        /// <param name="responseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success/fail message
        ///                 
        /// </returns>
        public string CheckRegistrationAccount(UserCredentials UserCredentials, string GroupNumber, string Email, string CellNumber, string CardNumber, string ClientNumber, ResponseFormat responseFormat, string SynergyServerLocation)
        {
            // Email, cell number and card number are all copied even when empty. No check here
            // requires at least one of them.
            CheckRegistrationAccountRequest inValue = new CheckRegistrationAccountRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.Email = Email;
            inValue.CellNumber = CellNumber;
            inValue.CardNumber = CardNumber;
            inValue.ClientNumber = ClientNumber;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit interface member. The ProcessRegistration flag arrives
            // inside the returned string and is not parsed here.
            CheckRegistrationAccountResponse retVal = ((SynergyService)(this)).CheckRegistrationAccount(inValue);
            return retVal.CheckRegistrationAccountResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CheckRegistrationAccountResponse> SynergyService.CheckRegistrationAccountAsync(CheckRegistrationAccountRequest request)
        {
            return base.Channel.CheckRegistrationAccountAsync(request);
        }
        
        /// <summary>
        /// Checks to see if the cardholder already has a registered account. If the card has already been registered under the merchant, the ProcessRegistration flag on the response will mark N for a cardholder already present. 
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="GroupNumber">associated group number</param>
        /// <param name="Email">email address</param>
        /// <param name="CellNumber">cell phone number</param>
        /// <param name="CardNumber">card number</param>
        /// <param name="ClientNumber">client/brand number</param>
        /// <param name="responseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success/fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<CheckRegistrationAccountResponse> CheckRegistrationAccountAsync(UserCredentials UserCredentials, string GroupNumber, string Email, string CellNumber, string CardNumber, string ClientNumber, ResponseFormat responseFormat, string SynergyServerLocation)
        {
            CheckRegistrationAccountRequest inValue = new CheckRegistrationAccountRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.Email = Email;
            inValue.CellNumber = CellNumber;
            inValue.CardNumber = CardNumber;
            inValue.ClientNumber = ClientNumber;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the response wrapper. The caller reads CheckRegistrationAccountResult.
            return ((SynergyService)(this)).CheckRegistrationAccountAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendCheckNumberResponse SynergyService.SendCheckNumber(SendCheckNumberRequest request)
        {
            return base.Channel.SendCheckNumber(request);
        }
        
        /// <summary>
        /// Sends a transaction check number to the Synergy server
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="GroupNumber">group number associated with submitted batch</param>
        /// <param name="MerchantID">merchant ID</param>
        /// <param name="CheckNumber">transaction check/ticket number</param>
        /// <param name="TransactionDate">transaction date (yyyyMMdd)</param>
        /// <param name="responseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success/fail message
        ///                 
        /// </returns>
        public string SendCheckNumber(UserCredentials UserCredentials, string GroupNumber, string MerchantID, string CheckNumber, string TransactionDate, ResponseFormat responseFormat, string SynergyServerLocation)
        {
            SendCheckNumberRequest inValue = new SendCheckNumberRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantID = MerchantID;
            inValue.CheckNumber = CheckNumber;
            // TransactionDate is a string that is passed through without format checking, so a
            // value that is not yyyyMMdd reaches the server as is.
            inValue.TransactionDate = TransactionDate;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit interface member.
            SendCheckNumberResponse retVal = ((SynergyService)(this)).SendCheckNumber(inValue);
            return retVal.SendCheckNumberResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SendCheckNumberResponse> SynergyService.SendCheckNumberAsync(SendCheckNumberRequest request)
        {
            return base.Channel.SendCheckNumberAsync(request);
        }
        
        /// <summary>
        /// Sends a transaction check number to the Synergy server asynchronously. 
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="GroupNumber">group number associated with submitted batch</param>
        /// <param name="MerchantID">merchant ID</param>
        /// <param name="CheckNumber">transaction check/ticket number</param>
        /// <param name="TransactionDate">transaction date (yyyyMMdd)</param>
        /// <param name="responseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success/fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<SendCheckNumberResponse> SendCheckNumberAsync(UserCredentials UserCredentials, string GroupNumber, string MerchantID, string CheckNumber, string TransactionDate, ResponseFormat responseFormat, string SynergyServerLocation)
        {
            SendCheckNumberRequest inValue = new SendCheckNumberRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.MerchantID = MerchantID;
            inValue.CheckNumber = CheckNumber;
            inValue.TransactionDate = TransactionDate;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the response wrapper. The caller reads SendCheckNumberResult.
            return ((SynergyService)(this)).SendCheckNumberAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckRegistrationInfoResponse SynergyService.CheckRegistrationInfo(CheckRegistrationInfoRequest request)
        {
            return base.Channel.CheckRegistrationInfo(request);
        }
        
        /// <summary>
        /// Check registration info method check registration card info and provides list of possible matching cards. 
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="GroupNumber">assigned group number</param>
        /// <param name="Email">email address</param>
        /// <param name="CellNumber">cell phone number</param>
        /// <param name="CardNumber">card number</param>
        /// <param name="responseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success/Fail message
        ///                 
        /// </returns>
        public string CheckRegistrationInfo(UserCredentials UserCredentials, string GroupNumber, string Email, string CellNumber, string CardNumber, ResponseFormat responseFormat, string SynergyServerLocation)
        {
            CheckRegistrationInfoRequest inValue = new CheckRegistrationInfoRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.Email = Email;
            inValue.CellNumber = CellNumber;
            inValue.CardNumber = CardNumber;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // The cast reaches the explicit interface member. Any list of matching cards comes
            // back inside the result string.
            CheckRegistrationInfoResponse retVal = ((SynergyService)(this)).CheckRegistrationInfo(inValue);
            return retVal.CheckRegistrationInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CheckRegistrationInfoResponse> SynergyService.CheckRegistrationInfoAsync(CheckRegistrationInfoRequest request)
        {
            return base.Channel.CheckRegistrationInfoAsync(request);
        }
        
        /// <summary>
        /// Check registration info method check registration card info and provides list of possible matching cards. 
        /// </summary>
        /// <param name="UserCredentials">account credentials for synergy server</param>
        /// <param name="GroupNumber">assigned group number</param>
        /// <param name="Email">email address</param>
        /// <param name="CellNumber">cell phone number</param>
        /// <param name="CardNumber">card number</param>
        /// <param name="responseFormat">Response format can be one of the following 'text/xml', 'application/json', 'request'. By default it is set to 'text/xml'</param>
        /// <param name="SynergyServerLocation">leave blank</param>
        /// <returns>
        /// 
        /// Success/Fail message
        ///                 
        /// </returns>
        public System.Threading.Tasks.Task<CheckRegistrationInfoResponse> CheckRegistrationInfoAsync(UserCredentials UserCredentials, string GroupNumber, string Email, string CellNumber, string CardNumber, ResponseFormat responseFormat, string SynergyServerLocation)
        {
            CheckRegistrationInfoRequest inValue = new CheckRegistrationInfoRequest();
            inValue.UserCredentials = UserCredentials;
            inValue.GroupNumber = GroupNumber;
            inValue.Email = Email;
            inValue.CellNumber = CellNumber;
            inValue.CardNumber = CardNumber;
            inValue.responseFormat = responseFormat;
            inValue.SynergyServerLocation = SynergyServerLocation;
            // This returns the response wrapper. The caller reads CheckRegistrationInfoResult.
            return ((SynergyService)(this)).CheckRegistrationInfoAsync(inValue);
        }

        /// <summary>
        /// This forwards the request object unchanged to the channel. No flattened parameter
        /// overload is defined for it in this class, so callers build
        /// PostRegistrationLongToSynergyServerRequest themselves and go through the interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PostRegistrationLongToSynergyServerResponse SynergyService.PostRegistrationLongToSynergyServer(PostRegistrationLongToSynergyServerRequest request)
        {
            return base.Channel.PostRegistrationLongToSynergyServer(request);
        }        
    }
}
