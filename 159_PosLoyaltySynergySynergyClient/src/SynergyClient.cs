namespace Pos.Loyalty.Synergy.SynergyClient {
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeactivateIPhoneMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DeactivateIPhoneMessageRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string DeviceID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string IPhoneMessageID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string SynergyServerLocation;
        
        public DeactivateIPhoneMessageRequest() {
        }
        
        public DeactivateIPhoneMessageRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string DeviceID, string IPhoneMessageID, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.DeviceID = DeviceID;
            this.IPhoneMessageID = IPhoneMessageID;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateCoupon_old", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateCoupon_oldRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CoupDesc;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int CoupType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public decimal CoupAmt;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public decimal CoupMin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.DateTime CoupExpire;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public bool CoupOneTime;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public bool CoupAllDays;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public bool CoupMon;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public string CoupMonFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=10)]
        public string CoupMonTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=11)]
        public bool CoupTue;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=12)]
        public string CoupTueFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=13)]
        public string CoupTueTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=14)]
        public bool CoupWed;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=15)]
        public string CoupWedFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=16)]
        public string CoupWedTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=17)]
        public bool CoupThu;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=18)]
        public string CoupThuFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=19)]
        public string CoupThuTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=20)]
        public bool CoupFri;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=21)]
        public string CoupFriFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=22)]
        public string CoupFriTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=23)]
        public bool CoupSat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=24)]
        public string CoupSatFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=25)]
        public string CoupSatTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=26)]
        public bool CoupSun;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=27)]
        public string CoupSunFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=28)]
        public string CoupSunTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=29)]
        public int CoupGroupSel;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=30)]
        public bool CoupNoRoll;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=31)]
        public int CoupDays;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=32)]
        public int CoupDay2;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=33)]
        public int CoupDayX;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=34)]
        public int CoupLast;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=35)]
        public bool CoupRegMerch;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=36)]
        public System.DateTime CoupStart;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=37)]
        public bool CoupNoReward;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=38)]
        public string CoupCampaign;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=39)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=40)]
        public string SynergyServerLocation;
        
        public CreateCoupon_oldRequest() {
        }
        
        public CreateCoupon_oldRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantID, string CoupDesc, int CoupType, decimal CoupAmt, decimal CoupMin, System.DateTime CoupExpire, bool CoupOneTime, bool CoupAllDays, bool CoupMon, string CoupMonFrom, string CoupMonTo, bool CoupTue, string CoupTueFrom, string CoupTueTo, bool CoupWed, string CoupWedFrom, string CoupWedTo, bool CoupThu, string CoupThuFrom, string CoupThuTo, bool CoupFri, string CoupFriFrom, string CoupFriTo, bool CoupSat, string CoupSatFrom, string CoupSatTo, bool CoupSun, string CoupSunFrom, string CoupSunTo, int CoupGroupSel, bool CoupNoRoll, int CoupDays, int CoupDay2, int CoupDayX, int CoupLast, bool CoupRegMerch, System.DateTime CoupStart, bool CoupNoReward, string CoupCampaign, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantID = MerchantID;
            this.CoupDesc = CoupDesc;
            this.CoupType = CoupType;
            this.CoupAmt = CoupAmt;
            this.CoupMin = CoupMin;
            this.CoupExpire = CoupExpire;
            this.CoupOneTime = CoupOneTime;
            this.CoupAllDays = CoupAllDays;
            this.CoupMon = CoupMon;
            this.CoupMonFrom = CoupMonFrom;
            this.CoupMonTo = CoupMonTo;
            this.CoupTue = CoupTue;
            this.CoupTueFrom = CoupTueFrom;
            this.CoupTueTo = CoupTueTo;
            this.CoupWed = CoupWed;
            this.CoupWedFrom = CoupWedFrom;
            this.CoupWedTo = CoupWedTo;
            this.CoupThu = CoupThu;
            this.CoupThuFrom = CoupThuFrom;
            this.CoupThuTo = CoupThuTo;
            this.CoupFri = CoupFri;
            this.CoupFriFrom = CoupFriFrom;
            this.CoupFriTo = CoupFriTo;
            this.CoupSat = CoupSat;
            this.CoupSatFrom = CoupSatFrom;
            this.CoupSatTo = CoupSatTo;
            this.CoupSun = CoupSun;
            this.CoupSunFrom = CoupSunFrom;
            this.CoupSunTo = CoupSunTo;
            this.CoupGroupSel = CoupGroupSel;
            this.CoupNoRoll = CoupNoRoll;
            this.CoupDays = CoupDays;
            this.CoupDay2 = CoupDay2;
            this.CoupDayX = CoupDayX;
            this.CoupLast = CoupLast;
            this.CoupRegMerch = CoupRegMerch;
            this.CoupStart = CoupStart;
            this.CoupNoReward = CoupNoReward;
            this.CoupCampaign = CoupCampaign;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateCoupon", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class CreateCouponRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string MerchantID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string CoupDesc;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int CoupType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public decimal CoupAmt;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string CoupMin;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.DateTime CoupExpire;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public bool CoupOneTime;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public bool CoupAllDays;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public bool CoupMon;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public string CoupMonFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=10)]
        public string CoupMonTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=11)]
        public bool CoupTue;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=12)]
        public string CoupTueFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=13)]
        public string CoupTueTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=14)]
        public bool CoupWed;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=15)]
        public string CoupWedFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=16)]
        public string CoupWedTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=17)]
        public bool CoupThu;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=18)]
        public string CoupThuFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=19)]
        public string CoupThuTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=20)]
        public bool CoupFri;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=21)]
        public string CoupFriFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=22)]
        public string CoupFriTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=23)]
        public bool CoupSat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=24)]
        public string CoupSatFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=25)]
        public string CoupSatTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=26)]
        public bool CoupSun;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=27)]
        public string CoupSunFrom;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=28)]
        public string CoupSunTo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=29)]
        public int CoupGroupSel;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=30)]
        public bool CoupNoRoll;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=31)]
        public int CoupDays;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=32)]
        public int CoupDay2;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=33)]
        public int CoupDayX;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=34)]
        public int CoupLast;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=35)]
        public bool CoupRegMerch;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=36)]
        public System.DateTime CoupStart;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=37)]
        public bool CoupNoReward;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=38)]
        public string CoupCampaign;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=39)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=40)]
        public string SynergyServerLocation;
        
        public CreateCouponRequest() {
        }
        
        public CreateCouponRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string MerchantID, string CoupDesc, int CoupType, decimal CoupAmt, string CoupMin, System.DateTime CoupExpire, bool CoupOneTime, bool CoupAllDays, bool CoupMon, string CoupMonFrom, string CoupMonTo, bool CoupTue, string CoupTueFrom, string CoupTueTo, bool CoupWed, string CoupWedFrom, string CoupWedTo, bool CoupThu, string CoupThuFrom, string CoupThuTo, bool CoupFri, string CoupFriFrom, string CoupFriTo, bool CoupSat, string CoupSatFrom, string CoupSatTo, bool CoupSun, string CoupSunFrom, string CoupSunTo, int CoupGroupSel, bool CoupNoRoll, int CoupDays, int CoupDay2, int CoupDayX, int CoupLast, bool CoupRegMerch, System.DateTime CoupStart, bool CoupNoReward, string CoupCampaign, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.MerchantID = MerchantID;
            this.CoupDesc = CoupDesc;
            this.CoupType = CoupType;
            this.CoupAmt = CoupAmt;
            this.CoupMin = CoupMin;
            this.CoupExpire = CoupExpire;
            this.CoupOneTime = CoupOneTime;
            this.CoupAllDays = CoupAllDays;
            this.CoupMon = CoupMon;
            this.CoupMonFrom = CoupMonFrom;
            this.CoupMonTo = CoupMonTo;
            this.CoupTue = CoupTue;
            this.CoupTueFrom = CoupTueFrom;
            this.CoupTueTo = CoupTueTo;
            this.CoupWed = CoupWed;
            this.CoupWedFrom = CoupWedFrom;
            this.CoupWedTo = CoupWedTo;
            this.CoupThu = CoupThu;
            this.CoupThuFrom = CoupThuFrom;
            this.CoupThuTo = CoupThuTo;
            this.CoupFri = CoupFri;
            this.CoupFriFrom = CoupFriFrom;
            this.CoupFriTo = CoupFriTo;
            this.CoupSat = CoupSat;
            this.CoupSatFrom = CoupSatFrom;
            this.CoupSatTo = CoupSatTo;
            this.CoupSun = CoupSun;
            this.CoupSunFrom = CoupSunFrom;
            this.CoupSunTo = CoupSunTo;
            this.CoupGroupSel = CoupGroupSel;
            this.CoupNoRoll = CoupNoRoll;
            this.CoupDays = CoupDays;
            this.CoupDay2 = CoupDay2;
            this.CoupDayX = CoupDayX;
            this.CoupLast = CoupLast;
            this.CoupRegMerch = CoupRegMerch;
            this.CoupStart = CoupStart;
            this.CoupNoReward = CoupNoReward;
            this.CoupCampaign = CoupCampaign;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ClientUpdateNameEmail", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ClientUpdateNameEmailRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string ClientNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string FirstName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string LastName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string Email;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public string SynergyServerLocation;
        
        public ClientUpdateNameEmailRequest() {
        }
        
        public ClientUpdateNameEmailRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string ClientNumber, string FirstName, string LastName, string Email, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.ClientNumber = ClientNumber;
            this.FirstName = FirstName;
            this.LastName = LastName;
            this.Email = Email;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ClientPasswordReset", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ClientPasswordResetRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string ClientNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string NewPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string SynergyServerLocation;
        
        public ClientPasswordResetRequest() {
        }
        
        public ClientPasswordResetRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string ClientNumber, string NewPassword, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.ClientNumber = ClientNumber;
            this.NewPassword = NewPassword;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ClientMoveToClient", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ClientMoveToClientRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumber;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string SynergyServerLocation;
        
        public ClientMoveToClientRequest() {
        }
        
        public ClientMoveToClientRequest(Pos.Loyalty.Synergy.SynergyClient.UserCredentials UserCredentials, string CardNumber, Pos.Loyalty.Synergy.SynergyClient.ResponseFormat ResponseFormat, string SynergyServerLocation) {
            this.UserCredentials = UserCredentials;
            this.CardNumber = CardNumber;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
