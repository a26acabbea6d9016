/*
 * Declares the message shapes for four request and response pairs (decrypt, get token, get MPan,
 * connection test) as nested classes of MerchantLink, each a set of get/set properties with no
 * logic. Each ML-prefixed wrapper holds exactly one payload object, null until set, so a message
 * is built by creating the payload and assigning it to the wrapper. Request payloads share
 * Version, Comp, ServerId, Reference, ReqId and ReqTS. Response payloads share Comp, ServerId,
 * ReqId, MLTranID, MLTS, MLRespCode and MLRespText. Timestamps start at DateTime.MinValue and
 * strings start empty.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Serialization;
namespace SELVARA.Console
{
    /// <summary>
    /// Acts only as a container for the nested message types; it has no members of its own.
    /// </summary>
    public class MerchantLink
    {
        /// <summary>
        /// A wrapper whose single property is named after its type, so the payload appears one
        /// level down as DTDecrypt; left null, the wrapper carries no payload.
        /// </summary>
        public class MLDTDecrypt
        {
            public DTDecrypt DTDecrypt
            {
                get { return mDTDecrypt; }
                set { mDTDecrypt = value; }
            }
            DTDecrypt mDTDecrypt = null;
        }
        /// <summary>
        /// The response wrapper for the decrypt call; its payload property is named after the type,
        /// as in the request wrapper above.
        /// </summary>
        public class MLDTDecryptResp
        {

            public DTDecryptResp DTDecryptResp
            {
                get { return mDTDecryptResp; }
                set { mDTDecryptResp = value; }
            }
            DTDecryptResp mDTDecryptResp = null;
        }
        public class MLDTGetToken
        {
            public DTGetToken DTGetToken
            {
                get { return mDTGetToken; }
                set { mDTGetToken = value; }
            }
            DTGetToken mDTGetToken = null;
        }
        public class MLDTGetTokenResp
        {

            public DTGetTokenResp DTGetTokenResp
            {
                get { return mDTGetTokenResp; }
                set { mDTGetTokenResp = value; }
            }
            DTGetTokenResp mDTGetTokenResp = null;
        }
        public class MLDTGetMPan
        {
            public DTGetMPan DTGetMPan
            {
                get { return mDTGetMPan; }
                set { mDTGetMPan = value; }
            }
            DTGetMPan mDTGetMPan = null;
        }
        public class MLDTGetMPanResp
        {

            public DTGetMPanResp DTGetMPanResp
            {
                get { return mDTGetMPanResp; }
                set { mDTGetMPanResp= value; }
            }
            DTGetMPanResp mDTGetMPanResp = null;
        }
        /// <summary>
        /// The connection-test wrapper follows the same pattern; nothing here rejects a wrapper
        /// whose payload is still null.
        /// </summary>
        public class MLDTConnTest
        {
            public DTConnTest DTConnTest
            {
                get { return mDTConnTest; }
                set { mDTConnTest = value; }
            }
            DTConnTest mDTConnTest = null;
        }
        public class MLDTConnTestResp
        {
            public DTConnTestResp DTConnTestResp
            {
                get { return mDTConnTestResp; }
                set { mDTConnTestResp = value; }
            }
            DTConnTestResp mDTConnTestResp = null;
        }

        //Decrypt input
        public class DTDecrypt
        {
            /// <summary>
            /// Header fields shared by all four request types; nothing here fills ReqId or ReqTS,
            /// so each request carries whatever the caller assigns.
            /// </summary>
            public string Version { get { return mVersion; } set { mVersion = value; } }
            string mVersion = "";
            public string Comp { get { return mComp; } set { mComp = value; } }
            string mComp = "";
            public string ServerId { get { return mServerId; } set { mServerId = value; } }
            string mServerId = "";
            public string Reference { get { return mReference; } set { mReference = value; } }
            string mReference ="";
            public string ReqId { get { return mReqId; } set { mReqId = value; } }
            string mReqId = "";
            public DateTime ReqTS { get { return mReqTS; } set { mReqTS = value; } }
            /// <summary>
            /// DateTime.MinValue marks an unassigned timestamp; since DateTime cannot be null,
            /// comparing against MinValue is how to tell whether ReqTS was set.
            /// </summary>
            DateTime mReqTS = DateTime.MinValue;
            public ECB ECB { get { return mECB; } set { mECB = value; } }
            /// <summary>
            /// Null until assigned, unlike the string fields, so code reading ECB.EMSR on a fresh
            /// request must check ECB first.
            /// </summary>
            ECB mECB = null;
        }
        /// <summary>
        /// Used by the decrypt and get-token requests, which each hold one instance; its two
        /// strings start empty.
        /// </summary>
        public class ECB
        {
            public string EMSR { get { return mEMSR; } set { mEMSR = value; } }
            string mEMSR = "";
            public string ECD { get { return mECD; } set { mECD = value; } }
            string mECD = "";
        }
        /// <summary>
        /// One Tag and Value string pair; a decrypt response carries these in an array alongside
        /// the raw ICCData string, and nothing here builds one from the other.
        /// </summary>
        public class ParsedICCData
        {
            public string Tag { get { return mTag; } set { mTag = value; } }
            string mTag = "";
            public string Value { get { return mValue; } set { mValue = value; } }
            string mValue = "";
        }
        //Decrypt output
        public class DTDecryptResp
        {
            public string Comp { get { return mComp; } set { mComp = value; } }
            string mComp = "";
            public string ServerId { get { return mServerId; } set { mServerId = value; } }
            string mServerId = "";
            public string ReqId { get { return mReqId; } set { mReqId = value; } }
            string mReqId = "";
            /// <summary>
            /// Response header fields common to all four response types; MLTS starts at
            /// DateTime.MinValue, so an unset value reads as that minimum.
            /// </summary>
            public string MLTranID { get { return mMLTranID; } set { mMLTranID = value; } }
            string mMLTranID = "";
            public DateTime MLTS { get { return mMLTS; } set { mMLTS = value; } }
            DateTime mMLTS = DateTime.MinValue;
            public string MLRespCode { get { return mMLRespCode; } set { mMLRespCode = value; } }
            string mMLRespCode = "";
            public string MLRespText { get { return mMLRespText; } set { mMLRespText = value; } }
            string mMLRespText = "";
            /// <summary>
            /// Card values in the decrypt reply are all strings starting empty, so an absent value
            /// and an empty one read the same.
            /// </summary>
            public string CVD { get { return mCVD; } set { mCVD = value; } }
            string mCVD = "";
            public string T1 { get { return mT1; } set { mT1 = value; } }
            string mT1 = "";
            public string T2 { get { return mT2; } set { mT2 = value; } }
            string mT2 = "";
            public string PAN { get { return mPAN; } set { mPAN = value; } }
            string mPAN = "";
            public string Exp { get { return mExp; } set { mExp = value; } }
            string mExp = "";
            /// <summary>
            /// The reply carries both TK and NewTK as separate strings; nothing here chooses
            /// between them.
            /// </summary>
            public string TK { get { return mTK; } set { mTK = value; } }
            string mTK = "";
            public string NewTK { get { return mNewTK; } set { mNewTK = value; } }
            string mNewTK = "";
            /// <summary>
            /// The raw ICCData text and the ParsedICCData entries are stored independently, so
            /// changing one does not update the other.
            /// </summary>
            public string ICCData { get { return mICCData; } set { mICCData = value; } }
            string mICCData = "";
            /// <summary>
            /// Null until assigned rather than an empty array, so code iterating ParsedICCData
            /// needs a null check first.
            /// </summary>
            public ParsedICCData[] ParsedICCData { get { return mParsedICCData; } set { mParsedICCData = value; } }
            ParsedICCData[] mParsedICCData = null;

        }
        //Get Token input
        public class DTGetToken
        {
            /// <summary>
            /// Repeats the decrypt request's header fields and ECB as its own members; the two
            /// classes share no base type, so a header change must be made in each.
            /// </summary>
            public string Version { get { return mVersion; } set { mVersion = value; } }
            string mVersion = "";
            public string Comp { get { return mComp; } set { mComp = value; } }
            string mComp = "";
            public string ServerId { get { return mServerId; } set { mServerId = value; } }
            string mServerId = "";
            public string Reference { get { return mReference; } set { mReference = value; } }
            string mReference = "";
            public string ReqId { get { return mReqId; } set { mReqId = value; } }
            string mReqId = "";
            public DateTime ReqTS { get { return mReqTS; } set { mReqTS = value; } }
            DateTime mReqTS = DateTime.MinValue;
            public ECB ECB { get { return mECB; } set { mECB = value; } }
            ECB mECB = null;
            /// <summary>
            /// The get-token request adds a PAN string to the shared header and ECB block.
            /// </summary>
            public string PAN { get { return mPAN; } set { mPAN = value; } }
            string mPAN = "";
        }
        //Get Token Resp
        public class DTGetTokenResp
        {
            public string Comp { get { return mComp; } set { mComp = value; } }
            string mComp = "";
            public string ServerId { get { return mServerId; } set { mServerId = value; } }
            string mServerId = "";
            public string ReqId { get { return mReqId; } set { mReqId = value; } }
            string mReqId = "";
            public string MLTranID { get { return mMLTranID; } set { mMLTranID = value; } }
            string mMLTranID = "";
            public DateTime MLTS { get { return mMLTS; } set { mMLTS = value; } }
            DateTime mMLTS = DateTime.MinValue;
            public string MLRespCode { get { return mMLRespCode; } set { mMLRespCode = value; } }
            string mMLRespCode = "";
            public string MLRespText { get { return mMLRespText; } set { mMLRespText = value; } }
            string mMLRespText = "";
            public string TK { get { return mTK; } set { mTK = value; } }
            string mTK = "";
            /// <summary>
            /// The get-token reply returns TK and NewTK without the card values that the decrypt
            /// reply carries.
            /// </summary>
            public string NewTK { get { return mNewTK; } set { mNewTK = value; } }
            string mNewTK = "";
        }
        //Get MPan input
        public class DTGetMPan
        {
            /// <summary>
            /// The get-MPan request carries the header without an ECB and sends MTK entries
            /// instead.
            /// </summary>
            public string Version { get { return mVersion; } set { mVersion = value; } }
            string mVersion = "";
            public string Comp { get { return mComp; } set { mComp = value; } }
            string mComp = "";
            public string ServerId { get { return mServerId; } set { mServerId = value; } }
            string mServerId = "";
            public string Reference { get { return mReference; } set { mReference = value; } }
            string mReference = "";
            public string ReqId { get { return mReqId; } set { mReqId = value; } }
            string mReqId = "";
            public DateTime ReqTS { get { return mReqTS; } set { mReqTS = value; } }
            DateTime mReqTS = DateTime.MinValue;
            /// <summary>
            /// An array of Id and TK entries, null until assigned; a request can carry several
            /// entries, each with its own Id.
            /// </summary>
            public MTK[] MTK { get { return mMTK; } set { mMTK = value; } }
            MTK[] mMTK = null;
        }
        public class MTK
        {
            public string Id { get { return mId; } set { mId = value; } }
            string mId = "";
            public string TK { get { return mTK; } set { mTK = value; } }
            string mTK = "";
        }
        //Get MPan Resp
        public class DTGetMPanResp
        {
            public string Comp { get { return mComp; } set { mComp = value; } }
            string mComp = "";
            public string ServerId { get { return mServerId; } set { mServerId = value; } }
            string mServerId = "";
            public string ReqId { get { return mReqId; } set { mReqId = value; } }
            string mReqId = "";
            public string MLTranID { get { return mMLTranID; } set { mMLTranID = value; } }
            string mMLTranID = "";
            public DateTime MLTS { get { return mMLTS; } set { mMLTS = value; } }
            DateTime mMLTS = DateTime.MinValue;
            public string MLRespCode { get { return mMLRespCode; } set { mMLRespCode = value; } }
            string mMLRespCode = "";
            public string MLRespText { get { return mMLRespText; } set { mMLRespText = value; } }
            string mMLRespText = "";
            /// <summary>
            /// Reply entries also carry an Id; nothing in these types links an MPan entry to the
            /// MTK entry with the same Id.
            /// </summary>
            public MPan[] MPan { get { return mMPan; } set { mMPan = value; } }
            MPan[] mMPan = null;
        }
        public class MPan
        {
            public string Id { get { return mId; } set { mId = value; } }
            string mId = "";
            public string PAN { get { return mPAN; } set { mPAN = value; } }
            string mPAN = "";
            /// <summary>
            /// Result is a per-entry string separate from the reply-level MLRespCode, so each entry
            /// holds its own outcome value apart from the reply as a whole.
            /// </summary>
            public string Result { get { return mResult; } set { mResult = value; } }
            string mResult = "";
        }
        //Conn Test input
        public class DTConnTest
        {
            /// <summary>
            /// The connection-test request has only the shared header fields and no payload data.
            /// </summary>
            public string Version { get { return mVersion; } set { mVersion = value; } }
            string mVersion = "";
            public string Comp { get { return mComp; } set { mComp = value; } }
            string mComp = "";
            public string ServerId { get { return mServerId; } set { mServerId = value; } }
            string mServerId = "";
            public string Reference { get { return mReference; } set { mReference = value; } }
            string mReference = "";
            public string ReqId { get { return mReqId; } set { mReqId = value; } }
            string mReqId = "";
            public DateTime ReqTS { get { return mReqTS; } set { mReqTS = value; } }
            DateTime mReqTS = DateTime.MinValue;
        }
        //Conn Test output
        public class DTConnTestResp
        {
            /// <summary>
            /// The connection-test reply likewise carries only the shared response header.
            /// </summary>
            public string Comp { get { return mComp; } set { mComp = value; } }
            string mComp = "";
            public string ServerId { get { return mServerId; } set { mServerId = value; } }
            string mServerId = "";
            public string ReqId { get { return mReqId; } set { mReqId = value; } }
            string mReqId = "";
            public string MLTranID { get { return mMLTranID; } set { mMLTranID = value; } }
            string mMLTranID = "";
            public DateTime MLTS { get { return mMLTS; } set { mMLTS = value; } }
            DateTime mMLTS = DateTime.MinValue;
            public string MLRespCode { get { return mMLRespCode; } set { mMLRespCode = value; } }
            string mMLRespCode = "";
            public string MLRespText { get { return mMLRespText; } set { mMLRespText = value; } }
            string mMLRespText = "";
        }
    }
}
