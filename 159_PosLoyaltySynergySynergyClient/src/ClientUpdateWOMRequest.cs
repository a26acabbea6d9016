using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Pos.Loyalty.Synergy.SynergyClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName = "ClientUpdateWOM", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class ClientUpdateWOMRequest
    {
        [MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public UserCredentials UserCredentials;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string CardNumber;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public decimal WOMAmt;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=2)]
        public System.DateTime WOMBegin;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=3)]
        public System.DateTime WOMEnd;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=4)]
        public string ActivityName;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=5)]
        public string MerchantID;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=6)]
        public ResponseFormat ResponseFormat;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=7)]
        public string SynergyServerLocation;

        public ClientUpdateWOMRequest()
        {
        }

        public ClientUpdateWOMRequest(UserCredentials UserCredentials, string CardNumber, decimal WOMAmt, System.DateTime WOMBegin, System.DateTime WOMEnd, string ActivityName, string MerchantID, ResponseFormat ResponseFormat, string SynergyServerLocation)
        {
            this.UserCredentials = UserCredentials;
            this.CardNumber = CardNumber;
            this.WOMAmt = WOMAmt;
            this.WOMBegin = WOMBegin;
            this.WOMEnd = WOMEnd;
            this.ActivityName = ActivityName;
            this.MerchantID = MerchantID;
            this.ResponseFormat = ResponseFormat;
            this.SynergyServerLocation = SynergyServerLocation;
        }
    }
}
