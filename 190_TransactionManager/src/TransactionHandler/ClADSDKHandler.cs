/*
 * Declares the per-instance state of this partial handler class: helper objects created with each
 * instance, a host connectivity timer, card track fields, batch upload time fields and several
 * flags.
 */
#region Including Namespaces...

using System;
using System.Threading;
using System.Windows.Forms;
using System.Timers;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Data.SQLite;
using TransactionManager.MessageBuilder;
using System.Xml.Serialization;
using System.Net.Security;
using Newtonsoft.Json;
using Ionic.Zip;
using WinSCP;
using System.Web.UI.WebControls;
using System.Security.Principal;

#endregion

namespace TransactionManager.TransactionHandler
{
    public partial class ClADSDKHandler
    {
        #region Declare Variables

        /// <summary>
        /// Starts null, so it must be assigned before any deserialization goes through it.
        /// </summary>
        XmlSerializer deserializer = null;
        ClGaldeNoHostService objHostComunicator = new ClGaldeNoHostService();
        /// <summary>
        /// Fully qualified because System.Threading and System.Windows.Forms, both imported, also
        /// define a Timer type, which would make the plain name ambiguous.
        /// </summary>
        System.Timers.Timer tmrHostConnectivityChecker = new System.Timers.Timer();
        ClXMLRespMsgBuilder objRespMsgBuilder = new ClXMLRespMsgBuilder();
        ClValidationEngine objValidationEngine = new ClValidationEngine();
        string THREAD_ID = "00000 - ";
        public string strTransactionType;
        bool flgUseHex = false;
        public string strReversal_Reason;
        public string strReversal_Identifier;
        public string strPurchanseRestrictionCode { get; set; }
        public string strTrackCardNumber { get; set; }
        public string strTrack2 { get; set; }
        /// <summary>
        /// Stays null until set, so readers must check for null before indexing.
        /// </summary>
        public string[] strTrack2Data { get; set; }
        public string strTrack1 { get; set; }
        public string[] strTrack1Data { get; set; }
        public string strPrintLog { get; set; }
        public string strCardNumber { get; set; }
        public string strCardDataInfo { get; set; }
        /// <summary>
        /// These hold whole-number hour and minute values despite the string-style prefix.
        /// </summary>
        private int strBatchUploadHrs;
        private int strBatchUploadMins;
        public int TrackDataPresent { get; set; }
        public string Encryption_Flag;
        /// <summary>
        /// Read once, when each instance is constructed.
        /// </summary>
        string strPathName = AppDomain.CurrentDomain.BaseDirectory.ToString();
        public int Transaction_Type = 0;
        public bool isBackward = false;
        #endregion
    }
}
