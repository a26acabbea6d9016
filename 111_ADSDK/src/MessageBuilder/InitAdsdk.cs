/*
 * Parses an init request in XML or JSON, finds the SDK config file in the folder it names, and
 * loads that file into the shared configuration before building the reply. The folder path goes
 * into both AesdkConfig.ADSDK_DLL_PATH and the UtilityManager config. Logging is configured from
 * the chosen file, and when ISOLDSTDSDK is set the UtilityManager config reads the same file.
 * ProcessRequest returns true only with 00000 APPROVAL: a missing config file gives 40005, and any
 * exception gives 40007. BuildInitAesdkResponse accepts a null request and echoes IDs only when
 * one is given.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using log4net;
using UtilityManager;

namespace ADSDK.MessageBuilder
{
    public class InitAdsdk
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public bool ProcessRequest(string strRequest, ref string strResponse)
        {
            // Created up front so the failure replies can echo whatever was parsed. If parsing
            // throws, its IDs are null and the builder turns them into empty strings.
            InitAdsdkRequest objInitAdsdkRequest = new InitAdsdkRequest();
            try
            {
                Log.Info($"{AesdkMethod.GetThreadID()}Processing INIT ADSDK Request");
                // XML is recognized by its closing tag, case-insensitively, and anything else goes
                // to the JSON path. A null request throws here and ends in the catch.
                if (strRequest.ToUpper().Contains("</INITADSDKREQUEST>"))
                {
                    object objRequest = XmlHelper.DeSerializeXml(strRequest, typeof(InitAdsdkRequest));
                    objInitAdsdkRequest = (InitAdsdkRequest)objRequest;
                }
                else
                {
                    strRequest = JsonHelper.RemoveOuterBraces("InitAdsdkRequest", strRequest);
                    object objRequest = JsonHelper.DeSerializeJson(strRequest, typeof(InitAdsdkRequest), true);
                    objInitAdsdkRequest = (InitAdsdkRequest)objRequest;
                }

                var strConfigPath = objInitAdsdkRequest.ConfigFilePath;
                // Two names are tried inside ConfigFilePath, and TelbedorEnterpriseSDK.exe.config
                // wins when both exist. After this, strConfigPath is the full file path, while
                // ConfigFilePath stays the folder.
                var configXmlFile = new FileInfo(strConfigPath + @"\TelbedorEnterpriseSDK.exe.config");
                var configFile = new FileInfo(strConfigPath + @"\TelbedorEnterpriseSDK.config");
                if (configXmlFile.Exists)
                {
                    strConfigPath = configXmlFile.FullName;
                }
                else if (configFile.Exists)
                {
                    strConfigPath = configFile.FullName;
                }
                else
                {
                    // Nothing has been written to shared config yet, so a 40005 reply leaves
                    // earlier settings as they were, and InitADSDK starts no engine.
                    strResponse = BuildInitAesdkResponse(objInitAdsdkRequest,
                        "40005", "CONFIG FILE NOT FOUND");
                    return false;
                }

                // Both configs receive the folder, not the file path found above.
                AesdkConfig.ADSDK_DLL_PATH = objInitAdsdkRequest.ConfigFilePath;
                ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH = objInitAdsdkRequest.ConfigFilePath;
                // The received request is logged only after Configure has been given the chosen
                // file.
                LoggerHelper.Configure(strConfigPath);

                Log.Info($"{AesdkMethod.GetThreadID()}INITADSDKREQUEST Received :{ApiHelper.PrintApiLog(strRequest)}");
                Log.Info($"{AesdkMethod.GetThreadID()}ADSDK_DLL_PATH: {AesdkConfig.ADSDK_DLL_PATH}");

                // The ISOLDSTDSDK test comes after this load. When it holds, the same file is also
                // read into the UtilityManager config.
                AesdkConfig.ReadValuesFromConfig(strConfigPath);

                if (AesdkConfig.ISOLDSTDSDK)
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.ReadValuesFromConfig(strConfigPath);
                }

                strResponse = BuildInitAesdkResponse(objInitAdsdkRequest, "00000", "APPROVAL");
                return true;
            }
            catch (Exception e)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in ProcessRequest: {e.Message}");
                // Exceptions thrown after the path assignments also land here, so a 40007 reply
                // can follow partial updates to the shared config.
                strResponse = BuildInitAesdkResponse(objInitAdsdkRequest, "40007", "INVALID REQUEST");
            }
            return false;
        }

        public string BuildInitAesdkResponse(InitAdsdkRequest objInitAdsdkRequest, string strResponseCode, string strResponseText)
        {
            string strInitAesdkResponse = string.Empty;
            try
            {
                InitAdsdkResponse objInitAdsdkResponse = new InitAdsdkResponse()
                {
                    ResponseCode = strResponseCode,
                    ResponseText = strResponseText
                };

                // We won't have POSID and CCTID, when there is XML parse issue.
                // So we verify it as value is added only when Xml and Json parsed successfully
                if (objInitAdsdkRequest != null)
                {
                    // Null IDs become empty strings before serialization, including for a request
                    // whose parse failed partway.
                    objInitAdsdkResponse.POSID = objInitAdsdkRequest.POSID ?? string.Empty;
                    objInitAdsdkResponse.APPID = objInitAdsdkRequest.APPID ?? string.Empty;
                    objInitAdsdkResponse.CCTID = objInitAdsdkRequest.CCTID ?? string.Empty;
                }

                strInitAesdkResponse = ApiHelper.SerializeApi("InitAdsdkResponse", objInitAdsdkResponse);
            }
            catch (Exception e)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in BuildInitAesdkResponse: {e.Message}");
            }
            return strInitAesdkResponse;
        }
    }
}

namespace ADSDK.MessageBuilder
{
    [XmlRoot(ElementName = "InitAdsdkRequest")]
    public class InitAdsdkRequest
    {
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }

        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }

        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }

        [XmlElement(ElementName = "ADSDKSpecVer")]
        public string ADSDKSpecVer { get; set; }

        /// <summary>
        /// Must name the folder that holds the config file. The two file names are appended to it
        /// with a backslash.
        /// </summary>
        [XmlElement(ElementName = "ConfigFilePath")]
        public string ConfigFilePath { get; set; }

        [XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }

        [XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }

        [XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }

        /// <summary>
        /// Unused. Kept retrocompatibility with XML Serializer
        /// </summary>
        [XmlElement(ElementName = "ServerIP")]
        public string ServerIP { get; set; }

        /// <summary>
        /// Unused. Kept retrocompatibility with XML Serializer
        /// </summary>
        [XmlElement(ElementName = "ServerPort")]
        public string ServerPort { get; set; }
    }

    [XmlRoot(ElementName = "InitAdsdkResponse")]
    public class InitAdsdkResponse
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
