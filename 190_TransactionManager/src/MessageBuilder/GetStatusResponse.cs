/*
 * Builds the reply to a status request. The constructor reads the POSID from the request, as JSON
 * or XML per AESDK_CONFIG.ISJSON, and lets "02" replace the response code and text. It then fills
 * fixed status fields and a diagnostics list of five entries, each reporting "00000" and
 * "Success". The helper classes shape the nested XML: a list property marked XmlElement becomes
 * repeated LineItem elements directly inside its parent, with no extra wrapper element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ServiceManager.UtilityManager;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// SystemItemConfig shares this root name, but the name matters only when the class is
    /// serialized alone, since inside DiagnosticsStatus the property attribute names each element.
    /// </summary>
    [XmlRoot(ElementName = "LineItem")]
    public class DiagnosticItemConfig
    {
        [XmlElement(ElementName = "DiagnosticName")]
        public string DiagnosticName { get; set; }
        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }
        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
    }

    [XmlRoot(ElementName = "DiagnosticsStatus")]
    public class DiagnosticsStatus
    {
        /// <summary>
        /// The list is serialized flat, so two entries come out as two LineItem elements side by
        /// side directly inside DiagnosticsStatus.
        /// </summary>
        [XmlElement(ElementName = "LineItem")]
        public List<DiagnosticItemConfig> LineItem { get; set; }
    }   

    [XmlRoot(ElementName = "LineItem")]
    public class SystemItemConfig
    {
        [XmlElement(ElementName = "ParameterName")]
        public string ParameterName { get; set; }
        [XmlElement(ElementName = "ParameterValue")]
        public string ParameterValue { get; set; }
    }

    /// <summary>
    /// SystemParamters and SystemParameters have the same shape but different element names, and
    /// GetStatusResponse has a property for each, so either spelling can be read or written.
    /// </summary>
    [XmlRoot(ElementName = "SystemParamters")]
    public class SystemParamters
    {
        [XmlElement(ElementName = "LineItem")]
        public List<SystemItemConfig> LineItem { get; set; }
    }

    [XmlRoot(ElementName = "SystemParameters")]
    public class SystemParameters
    {
        [XmlElement(ElementName = "LineItem")]
        public List<SystemItemConfig> LineItem { get; set; }
    }

    [XmlRoot(ElementName = "GetStatusResponse")]
    public class GetStatusResponse : APIResponseBaseClass
    {
        [XmlElement(ElementName = "StatusType")]
        public string StatusType { get; set; }
        [XmlElement(ElementName = "BELTETRAScreenName")]
        public string BELTETRAScreenName { get; set; }
        [XmlElement(ElementName = "BELTETRAVersion")]
        public string BELTETRAVersion { get; set; }
        [XmlElement(ElementName = "AESDKVersion")]
        public string AESDKVersion { get; set; }
        /// <summary>
        /// The constructor leaves both parameter blocks null, and XmlSerializer omits null members,
        /// so neither block appears in a reply built here.
        /// </summary>
        [XmlElement(ElementName = "SystemParamters")]
        public SystemParamters SystemParamters { get; set; }
        [XmlElement(ElementName = "SystemParameters")]
        public SystemParameters SystemParameters { get; set; }
        [XmlElement(ElementName = "DiagnosticsStatus")]
        public DiagnosticsStatus DiagnosticsStatus { get; set; }
        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        #region "Constructor"

        public GetStatusResponse() { }

        public GetStatusResponse(bool IsTrainingMode,string strRequest)
            : base(true)
        {

            if (AESDK_CONFIG.ISJSON)
            {
                POSID = GlobalVar.getJSONTagValue(strRequest, "POSID");
            }
            else
            {
                POSID = GlobalVar.Between(strRequest.ToUpper(), "<POSID>", "</POSID>");
            }                       

            // Only the code and text change here; the status fields and diagnostics below are
            // filled the same way for every POSID.
            if (POSID.Trim() == "02")
            {
                this.ResponseCode = "40099";
                this.ResponseText = "BELTETRA NOT READY";
            }
            this.StatusType = "3";
            this.BELTETRAScreenName = "SPLASH SCREEN";
            // Empty strings, unlike nulls, still serialize as empty elements, so both version
            // elements are present in the output.
            this.BELTETRAVersion = "";
            this.AESDKVersion = "";
            // The list must exist before the Add calls below, or they would throw.
            this.DiagnosticsStatus = new DiagnosticsStatus();
            this.DiagnosticsStatus.LineItem = new List<DiagnosticItemConfig>();

            DiagnosticItemConfig objDiagnosticItemConfig = new DiagnosticItemConfig();
            objDiagnosticItemConfig.DiagnosticName = "Gateway Status";
            objDiagnosticItemConfig.ResponseCode = "00000";
            objDiagnosticItemConfig.ResponseText = "Success";
            this.DiagnosticsStatus.LineItem.Add(objDiagnosticItemConfig);

            // Each entry needs a new instance. Re-adding one reused object would put the same
            // reference in the list five times, all showing the last values written.
            objDiagnosticItemConfig = new DiagnosticItemConfig();
            objDiagnosticItemConfig.DiagnosticName = "POSConnectivityStatus";
            objDiagnosticItemConfig.ResponseCode = "00000";
            objDiagnosticItemConfig.ResponseText = "Success";
            this.DiagnosticsStatus.LineItem.Add(objDiagnosticItemConfig);

            objDiagnosticItemConfig = new DiagnosticItemConfig();
            objDiagnosticItemConfig.DiagnosticName = "TransactionStatus";
            objDiagnosticItemConfig.ResponseCode = "00000";
            objDiagnosticItemConfig.ResponseText = "Success";
            this.DiagnosticsStatus.LineItem.Add(objDiagnosticItemConfig);

            objDiagnosticItemConfig = new DiagnosticItemConfig();
            objDiagnosticItemConfig.DiagnosticName = "PrimaryHostStatus";
            objDiagnosticItemConfig.ResponseCode = "00000";
            objDiagnosticItemConfig.ResponseText = "Success";
            this.DiagnosticsStatus.LineItem.Add(objDiagnosticItemConfig);

            objDiagnosticItemConfig = new DiagnosticItemConfig();
            objDiagnosticItemConfig.DiagnosticName = "SecondaryHostStatus";
            objDiagnosticItemConfig.ResponseCode = "00000";
            objDiagnosticItemConfig.ResponseText = "Success";
            this.DiagnosticsStatus.LineItem.Add(objDiagnosticItemConfig);
        }

        #endregion
    }
}
