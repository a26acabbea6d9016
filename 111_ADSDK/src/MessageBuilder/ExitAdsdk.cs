/*
 * Parses an exit request, given as either XML or JSON, into ExitAdsdkRequest. It then turns it
 * into a serialized ExitAdsdkResponse that echoes the caller's POSID, APPID and CCTID with a
 * result code. ProcessRequest returns true with 00000 APPROVAL when parsing succeeds, or false
 * with 40007 INVALID REQUEST, and in both cases assigns strResponse through
 * BuildExitAesdkResponse. The two classes at the end are the XML-mapped shapes of that request and
 * response.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using log4net;
using UtilityManager;

namespace ADSDK.MessageBuilder
{
    public class ExitAdsdk
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public bool ProcessRequest(string strRequest, ref string strResponse)
        {
            // Created up front so the catch can still pass a request object when parsing throws.
            // Its fields are then null and are echoed as null.
            ExitAdsdkRequest objExitAdsdkRequest = new ExitAdsdkRequest();
            try
            {
                Log.Info($"{AesdkMethod.GetThreadID()}Processing Exit ADSDK Request");

                // The format is chosen by looking for the XML closing tag, case-insensitively, and
                // anything else is treated as JSON. A null request throws here and ends in the
                // catch with 40007.
                if (strRequest.ToUpper().Contains("</EXITADSDKREQUEST>"))
                {
                    object objRequest = XmlHelper.DeSerializeXml(strRequest, typeof(ExitAdsdkRequest));
                    objExitAdsdkRequest = (ExitAdsdkRequest)objRequest;
                }
                else
                {
                    strRequest = JsonHelper.RemoveOuterBraces("ExitAdsdkRequest", strRequest);
                    // The final argument to DeSerializeJson is passed as true.
                    object objRequest = JsonHelper.DeSerializeJson(strRequest, typeof(ExitAdsdkRequest), true);
                    objExitAdsdkRequest = (ExitAdsdkRequest)objRequest;
                }

                strResponse = BuildExitAesdkResponse(objExitAdsdkRequest, "00000", "APPROVAL");
                return true;
            }
            catch (Exception e)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in ProcessRequest: {e.Message}");
                strResponse = BuildExitAesdkResponse(objExitAdsdkRequest, "40007", "INVALID REQUEST");
            }
            return false;
        }

        public string BuildExitAesdkResponse(ExitAdsdkRequest objExitAdsdkRequest, string strResponseCode, string strResponseText)
        {
            string strExitAesdkResponse = string.Empty;
            try
            {
                // A null request makes these property reads throw, so the catch logs the error and
                // the method returns an empty string.
                ExitAdsdkResponse objExitAdsdkResponse = new ExitAdsdkResponse()
                {
                    POSID = objExitAdsdkRequest.POSID,
                    APPID = objExitAdsdkRequest.APPID,
                    CCTID = objExitAdsdkRequest.CCTID,
                    ResponseCode = strResponseCode,
                    ResponseText = strResponseText,
                };

                strExitAesdkResponse = ApiHelper.SerializeApi("ExitAdsdkResponse", objExitAdsdkResponse);
            }
            catch (Exception e)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in BuildExitAesdkResponse: {e.Message}");
            }
            return strExitAesdkResponse;
        }
    }
}

namespace ADSDK.MessageBuilder
{
    /// <summary>
    /// ADSDKSpecVer is deserialized with the request but not copied into ExitAdsdkResponse.
    /// </summary>
    [XmlRoot(ElementName = "ExitAdsdkRequest")]
    public class ExitAdsdkRequest
    {
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }

        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }

        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }

        [XmlElement(ElementName = "ADSDKSpecVer")]
        public string ADSDKSpecVer { get; set; }
    }

    [XmlRoot(ElementName = "ExitAdsdkResponse")]
    public class ExitAdsdkResponse
    {
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }

        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }

        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }

        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }

        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
    }
}
