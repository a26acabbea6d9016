using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient {
    [MessageContract(WrapperName="PostRegistrationIntlToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class PostRegistrationIntlToSynergyServerRequest {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string FirstName;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string LastName;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string Address;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=4)]
        public string City;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=5)]
        public string State;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=6)]
        public string ZipCode;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=7)]
        public string Email;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=8)]
        public string HomePhone;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=9)]
        public string CellNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=10)]
        public string BirthDate;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=11)]
        public string Password;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=12)]
        public string MaritalStatus;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=13)]
        public string Gender;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=14)]
        public string Country;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=15)]
        public string Occupation;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=16)]
        public bool ReceiveEmailsFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=17)]
        public bool ReceiveThankYouEmailsFLag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=18)]
        public bool TextMessageFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=19)]
        public bool ReceiveCouponFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=20)]
        public string MerchantID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=21)]
        public string ReferralID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=22)]
        public string GroupNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=23)]
        public string TerminalID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=24)]
        public string ServerID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=25)]
        public string PrimaryCardNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=26)]
        public string PrimaryPhoneNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=27)]
        public string CardType;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=28)]
        public bool StreetSavingFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=29)]
        public string AnniversaryDate;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=30)]
        public bool YouGotCashFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=31)]
        public string CompanyName;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=32)]
        public string IntlPhoneCodeHome;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=33)]
        public string IntlPhoneCodeMobile;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=34)]
        public ResponseFormat ResponseFormat;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=35)]
        public string SynergyServerLocation;
        
        public PostRegistrationIntlToSynergyServerRequest() {
        }
        
        public PostRegistrationIntlToSynergyServerRequest(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CompanyName, string IntlPhoneCodeHome, string IntlPhoneCodeMobile, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CardNumber = CardNumber;
            this.FirstName = FirstName;
            this.LastName = LastName;
            this.Address = Address;
            this.City = City;
            this.State = State;
            this.ZipCode = ZipCode;
            this.Email = Email;
            this.HomePhone = HomePhone;
            this.CellNumber = CellNumber;
            this.BirthDate = BirthDate;
            this.Password = Password;
            this.MaritalStatus = MaritalStatus;
            this.Gender = Gender;
            this.Country = Country;
            this.Occupation = Occupation;
            this.ReceiveEmailsFlag = ReceiveEmailsFlag;
            this.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            this.TextMessageFlag = TextMessageFlag;
            this.ReceiveCouponFlag = ReceiveCouponFlag;
            this.MerchantID = MerchantID;
            this.ReferralID = ReferralID;
            this.GroupNumber = GroupNumber;
            this.TerminalID = TerminalID;
            this.ServerID = ServerID;
            this.PrimaryCardNumber = PrimaryCardNumber;
            this.PrimaryPhoneNumber = PrimaryPhoneNumber;
            this.CardType = CardType;
            this.StreetSavingFlag = StreetSavingFlag;
            this.AnniversaryDate = AnniversaryDate;
            this.YouGotCashFlag = YouGotCashFlag;
            this.CompanyName = CompanyName;
            this.IntlPhoneCodeHome = IntlPhoneCodeHome;
            this.IntlPhoneCodeMobile = IntlPhoneCodeMobile;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [MessageContract(WrapperName="UpdateRegistrationLongToSynergyServer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class UpdateRegistrationLongToSynergyServerRequest {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string FirstName;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string LastName;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string Address;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=4)]
        public string City;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=5)]
        public string State;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=6)]
        public string ZipCode;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=7)]
        public string Email;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=8)]
        public string HomePhone;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=9)]
        public string CellNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=10)]
        public string BirthDate;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=11)]
        public string Password;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=12)]
        public string MaritalStatus;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=13)]
        public string Gender;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=14)]
        public string Country;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=15)]
        public string Occupation;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=16)]
        public bool ReceiveEmailsFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=17)]
        public bool ReceiveThankYouEmailsFLag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=18)]
        public bool TextMessageFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=19)]
        public bool ReceiveCouponFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=20)]
        public string MerchantID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=21)]
        public string ReferralID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=22)]
        public string GroupNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=23)]
        public string TerminalID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=24)]
        public string ServerID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=25)]
        public string PrimaryCardNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=26)]
        public string PrimaryPhoneNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=27)]
        public string CardType;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=28)]
        public bool StreetSavingFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=29)]
        public string AnniversaryDate;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=30)]
        public bool YouGotCashFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=31)]
        public string CardholderSurrogate;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=32)]
        public ResponseFormat ResponseFormat;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=33)]
        public string SynergyServerLocation;
        
        public UpdateRegistrationLongToSynergyServerRequest() {
        }
        
        public UpdateRegistrationLongToSynergyServerRequest(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CardholderSurrogate, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CardNumber = CardNumber;
            this.FirstName = FirstName;
            this.LastName = LastName;
            this.Address = Address;
            this.City = City;
            this.State = State;
            this.ZipCode = ZipCode;
            this.Email = Email;
            this.HomePhone = HomePhone;
            this.CellNumber = CellNumber;
            this.BirthDate = BirthDate;
            this.Password = Password;
            this.MaritalStatus = MaritalStatus;
            this.Gender = Gender;
            this.Country = Country;
            this.Occupation = Occupation;
            this.ReceiveEmailsFlag = ReceiveEmailsFlag;
            this.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            this.TextMessageFlag = TextMessageFlag;
            this.ReceiveCouponFlag = ReceiveCouponFlag;
            this.MerchantID = MerchantID;
            this.ReferralID = ReferralID;
            this.GroupNumber = GroupNumber;
            this.TerminalID = TerminalID;
            this.ServerID = ServerID;
            this.PrimaryCardNumber = PrimaryCardNumber;
            this.PrimaryPhoneNumber = PrimaryPhoneNumber;
            this.CardType = CardType;
            this.StreetSavingFlag = StreetSavingFlag;
            this.AnniversaryDate = AnniversaryDate;
            this.YouGotCashFlag = YouGotCashFlag;
            this.CardholderSurrogate = CardholderSurrogate;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [MessageContract(WrapperName="PostRegistrationSpecial", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class PostRegistrationSpecialRequest {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string FirstName;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string LastName;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string Address;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=4)]
        public string City;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=5)]
        public string State;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=6)]
        public string ZipCode;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=7)]
        public string Email;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=8)]
        public string HomePhone;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=9)]
        public string CellNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=10)]
        public string BirthDate;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=11)]
        public string Password;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=12)]
        public string MaritalStatus;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=13)]
        public string Gender;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=14)]
        public string Country;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=15)]
        public string Occupation;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=16)]
        public bool ReceiveEmailsFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=17)]
        public bool ReceiveThankYouEmailsFLag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=18)]
        public bool TextMessageFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=19)]
        public bool ReceiveCouponFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=20)]
        public string MerchantID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=21)]
        public string ReferralID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=22)]
        public string GroupNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=23)]
        public string TerminalID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=24)]
        public string ServerID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=25)]
        public string PrimaryCardNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=26)]
        public string PrimaryPhoneNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=27)]
        public string CardType;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=28)]
        public bool StreetSavingFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=29)]
        public string AnniversaryDate;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=30)]
        public bool YouGotCashFlag;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=31)]
        public string CompanyName;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=32)]
        public int UniqueID;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=33)]
        public string CaretSeparatedExtraFields;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=34)]
        public string CaretSeparatedExtraValues;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=35)]
        public ResponseFormat ResponseFormat;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=36)]
        public string SynergyServerLocation;
        
        public PostRegistrationSpecialRequest() {
        }
        
        public PostRegistrationSpecialRequest(UserCredentials UserCredentials, string CardNumber, string FirstName, string LastName, string Address, string City, string State, string ZipCode, string Email, string HomePhone, string CellNumber, string BirthDate, string Password, string MaritalStatus, string Gender, string Country, string Occupation, bool ReceiveEmailsFlag, bool ReceiveThankYouEmailsFLag, bool TextMessageFlag, bool ReceiveCouponFlag, string MerchantID, string ReferralID, string GroupNumber, string TerminalID, string ServerID, string PrimaryCardNumber, string PrimaryPhoneNumber, string CardType, bool StreetSavingFlag, string AnniversaryDate, bool YouGotCashFlag, string CompanyName, int UniqueID, string CaretSeparatedExtraFields, string CaretSeparatedExtraValues, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CardNumber = CardNumber;
            this.FirstName = FirstName;
            this.LastName = LastName;
            this.Address = Address;
            this.City = City;
            this.State = State;
            this.ZipCode = ZipCode;
            this.Email = Email;
            this.HomePhone = HomePhone;
            this.CellNumber = CellNumber;
            this.BirthDate = BirthDate;
            this.Password = Password;
            this.MaritalStatus = MaritalStatus;
            this.Gender = Gender;
            this.Country = Country;
            this.Occupation = Occupation;
            this.ReceiveEmailsFlag = ReceiveEmailsFlag;
            this.ReceiveThankYouEmailsFLag = ReceiveThankYouEmailsFLag;
            this.TextMessageFlag = TextMessageFlag;
            this.ReceiveCouponFlag = ReceiveCouponFlag;
            this.MerchantID = MerchantID;
            this.ReferralID = ReferralID;
            this.GroupNumber = GroupNumber;
            this.TerminalID = TerminalID;
            this.ServerID = ServerID;
            this.PrimaryCardNumber = PrimaryCardNumber;
            this.PrimaryPhoneNumber = PrimaryPhoneNumber;
            this.CardType = CardType;
            this.StreetSavingFlag = StreetSavingFlag;
            this.AnniversaryDate = AnniversaryDate;
            this.YouGotCashFlag = YouGotCashFlag;
            this.CompanyName = CompanyName;
            this.UniqueID = UniqueID;
            this.CaretSeparatedExtraFields = CaretSeparatedExtraFields;
            this.CaretSeparatedExtraValues = CaretSeparatedExtraValues;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [MessageContract(WrapperName="LinkCardToAccount", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class LinkCardToAccountRequest {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardholderSurrogate;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string CardNumber;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public ResponseFormat ResponseFormat;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;

        public LinkCardToAccountRequest() {
        }
        
        public LinkCardToAccountRequest(UserCredentials UserCredentials, string CardholderSurrogate, string CardNumber, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CardholderSurrogate = CardholderSurrogate;
            this.CardNumber = CardNumber;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [MessageContract(WrapperName="CalriviaBalanceTransfer", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class CalriviaBalanceTransferRequest {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumberFrom;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string CardNumberTo;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public ResponseFormat ResponseFormat;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;
        
        public CalriviaBalanceTransferRequest() {
        }
        
        public CalriviaBalanceTransferRequest(UserCredentials UserCredentials, string CardNumberFrom, string CardNumberTo, ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CardNumberFrom = CardNumberFrom;
            this.CardNumberTo = CardNumberTo;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
