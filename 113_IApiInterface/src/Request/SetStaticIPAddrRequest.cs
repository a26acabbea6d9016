/*
 * Wraps a static IP configuration request from the POS into the JSON request used downstream, and
 * records the sender's identity and a configured timeout. Any failure, such as a request of the
 * wrong type, becomes an INVALID REQUEST response with code 40007.
 */
using System;
using IApiInterface.Response;
using UtilityManager;

namespace IApiInterface.Request
{
    public class SetStaticIPAddrRequest : RequestBase
    {
        //01.1.1
        public string IPAddress { get; set; }
        //01.2.1
        public string DNS1Address { get; set; }
        //01.2.2
        public string DNS2Address { get; set; }
        //01.2.3
        public string GatewayAddress { get; set; }
        // 01.2.4
        public string SubnetMaskAddress { get; set; }       

        /// <summary>
        /// Unlike SetLimitRequest, the incoming object itself becomes the JSON body, so every
        /// address property is sent exactly as received.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                SetStaticIPAddrJsonRequest objSetStaticIPAddrJsonRequestRequest = new SetStaticIPAddrJsonRequest
                {
                    SetStaticIPAddrRequest = (SetStaticIPAddrRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() }
                };

                objIdentityData.POSID = objSetStaticIPAddrJsonRequestRequest.SetStaticIPAddrRequest.POSID;
                objIdentityData.APPID = objSetStaticIPAddrJsonRequestRequest.SetStaticIPAddrRequest.APPID;
                objIdentityData.CCTID = objSetStaticIPAddrJsonRequestRequest.SetStaticIPAddrRequest.CCTID;
                // The timeout comes from configuration keyed by request name, never from the
                // request.
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("SetStaticIPAddrRequest");
                objIdentityData.ThreadID = intThreadID;

                return objSetStaticIPAddrJsonRequestRequest;
            }
            catch (Exception ex)
            {
                // On failure the caller gets null and answers the POS itself with 40007.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for SetStaticIPAddrRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    public class SetStaticIPAddrJsonRequest : BeltetraJsonRequestBase
    {
        public SetStaticIPAddrRequest SetStaticIPAddrRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
