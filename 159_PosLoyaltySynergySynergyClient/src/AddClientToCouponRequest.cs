using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "AddClientToCoupon", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class AddClientToCouponRequest
    {
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CampaignID;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string GroupNumber;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public string MerchantID;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public AccountType AccountType;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=4)]
        public string CommaSeparatedNumbers;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=5)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=6)]
        public string SynergyServerLocation;

        public AddClientToCouponRequest()
        {
        }

        public AddClientToCouponRequest(UserCredentials UserCredentials, string CampaignID, string GroupNumber, string MerchantID, AccountType AccountType, string CommaSeparatedNumbers, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.CampaignID = CampaignID;
            this.GroupNumber = GroupNumber;
            this.MerchantID = MerchantID;
            this.AccountType = AccountType;
            this.CommaSeparatedNumbers = CommaSeparatedNumbers;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
