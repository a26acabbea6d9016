/*
 * Forwards a user-input prompt after adjusting it in BuildRequest. The language indicator is
 * replaced by what AesdkMethod.SetLanguageIndicator returns for it. A minimum input limit above
 * the maximum is refused. A numeric screen timeout is forwarded two lower, while the full value
 * becomes the identity-data timeout. Without a numeric screen timeout, the timeout configured for
 * the request name is used. Any exception is answered to the POS as 40007 with a null return.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    public class GetUserInputRequest : RequestBase
    {
        public string Type { get; set; }
        public string HeaderText { get; set; }
        public string MessageLine1 { get; set; }
        public string MessageLine2 { get; set; }
        public string ButtonText1 { get; set; }
        public string ButtonText2 { get; set; }
        public string ButtonText3 { get; set; }
        public string MinInputLimit { get; set; }
        public string MaxInputLimit { get; set; }
        public string Format { get; set; }
        public string ScreenTimeOut { get; set; }
        public string AllowCancel { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public String SessionId { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public String DefaultText { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public String LanguageIndicator { get; set; }
        [AdsdkSpec(Version = "6.138")]
        public String BackgroundImage { get; set; }
        [AdsdkSpec(Version = "6.138")]
        public String MessageLine3 { get; set; }
        [AdsdkSpec(Version = "6.138")]
        public String MessageLine4 { get; set; }
        [AdsdkSpec(Version = "6.138")]
        public String UserInputLabel { get; set; }
        [AdsdkSpec(Version = "6.149")]
        public ListData1 ListData { get; set; }


        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
            ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                GetUserInputJsonRequest objGetUserInputJsonRequest = new GetUserInputJsonRequest();
                objGetUserInputJsonRequest.GetUserInputRequest = (GetUserInputRequest)objRequest;
                objGetUserInputJsonRequest.AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() };

               // The value is rewritten on the incoming request object itself, which is the
               // instance nested in the wrapper, so the forwarded value is the replaced one.
               objGetUserInputJsonRequest.GetUserInputRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objGetUserInputJsonRequest.GetUserInputRequest.LanguageIndicator);

                // A missing or non-numeric limit parses as 0. Example: Min "5" with Max ""
                // compares 5 > 0 and is refused with 40007, while Min "" with Max "10" compares 0
                // > 10 and passes.
                Int32.TryParse(objGetUserInputJsonRequest.GetUserInputRequest?.MinInputLimit, out var intMinVal);
                Int32.TryParse(objGetUserInputJsonRequest.GetUserInputRequest?.MaxInputLimit, out var intMaxVal);
                if (intMinVal > intMaxVal)
                {
                    isSendResponseToPos = true;
                    strResponseCode = "40007";
                    strResponseText = "INVALID REQUEST";
                    return null;
                }

                // Example: ScreenTimeOut "30" is forwarded as "28" and identity Timeout becomes
                // 30. A non-numeric value is forwarded unchanged.
                if (Int32.TryParse(objGetUserInputJsonRequest.GetUserInputRequest.ScreenTimeOut, out int intScreenTime))
                {
                    objGetUserInputJsonRequest.GetUserInputRequest.ScreenTimeOut =
                        Convert.ToString(intScreenTime - 2);
                    objIdentityData.Timeout = intScreenTime;
                }
                else
                {
                    objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetUserInputRequest");
                }
                objIdentityData.POSID = objGetUserInputJsonRequest.GetUserInputRequest.POSID;
                objIdentityData.APPID = objGetUserInputJsonRequest.GetUserInputRequest.APPID;
                objIdentityData.CCTID = objGetUserInputJsonRequest.GetUserInputRequest.CCTID;
                objIdentityData.ThreadID = intThreadID;
                return objGetUserInputJsonRequest;
                
            }
            catch (Exception ex)
            {
                // A failed cast or a null request reaching a member access lands here and is
                // answered with 40007.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetUserInputRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    public class GetUserInputJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("GetUserInputRequest")]
        public GetUserInputRequest GetUserInputRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
