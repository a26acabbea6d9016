/*
 * Declares the request and response shapes for a partner check, a device check and a decryption
 * call as nested data classes with no behaviour. Requests share partner credentials and a
 * reference through RequestBase. Responses share a success flag, error code, error text, reference
 * and message id through ResponseBase. DecryptRequest builds on ValidateDeviceRequest, so one
 * decrypt call carries the credential fields, the device fields, decryption parameters and a list
 * of named encrypted values. DecryptResponse returns named results, and each result carries its
 * own failure fields.
 */
using System;
using System.Collections.Generic;

namespace SELVARA.Console
{
    /// <summary>
    /// Serves only as an enclosing type; its constructor does nothing, and the nested types are
    /// named through it, such as Bluefin.DecryptRequest.
    /// </summary>
    public class Bluefin
    {
        public Bluefin()
        {
            
        }

        /// <summary>
        /// Every string field starts as an empty string rather than null, so a request built
        /// without any assignments reads as three empty values.
        /// </summary>
        public class RequestBase
        {
            private string mPartnerId = "";
            public string partnerId
            {
                get { return mPartnerId; }
                set { mPartnerId = value; }
            }

            private string mPartnerKey = "";
            public string partnerKey
            {
                get { return mPartnerKey; }
                set { mPartnerKey = value; }
            }

            private string mReference = "";
            public string reference
            {
                get { return mReference; }
                set { mReference = value; }
            }
        }

        /// <summary>
        /// The defaults describe a failed call with no detail: success is false and every text
        /// field is empty until a caller assigns it.
        /// </summary>
        public class ResponseBase
        { 
            private bool mSuccess = false;
            public bool success
            {
                get { return mSuccess; }
                set { mSuccess = value; }
            }

            private string mErrCode = "";
            public string errCode
            {
                get { return mErrCode; }
                set { mErrCode = value; }
            }

            private string mErrMessage = "";
            public string errMessage
            {
                get { return mErrMessage; }
                set { mErrMessage = value; }
            }

            private string mReference = "";
            public string reference
            {
                get { return mReference; }
                set { mReference = value; }
            }

            private string mMessageId = "";
            public string messageId
            {
                get { return mMessageId; }
                set { mMessageId = value; }
            }
        }

        /// <summary>
        /// Adds no members; the separate type only tells the partner check apart from other
        /// requests that share RequestBase.
        /// </summary>
        public class ValidatePartnerRequest : RequestBase
        {
            
        }

        public class ValidatePartnerResponse : ResponseBase
        {
            
        }

        public class ValidateDeviceRequest : RequestBase
        {
            private string mSerial = "";
            public string serial
            {
                get { return mSerial; }
                set { mSerial = value; }
            }

            private string mFirmware = "";
            public string firmware
            {
                get { return mFirmware; }
                set { mFirmware = value; }
            }

            private string mClientId = "";
            public string clientId
            {
                get { return mClientId; }
                set { mClientId = value; }
            }

        }

        public class ValidateDeviceResponse : ResponseBase
        {
            
        }

        /// <summary>
        /// Derives from ValidateDeviceRequest, so one object carries partner id, key, reference,
        /// serial, firmware and client id as well as its own fields.
        /// </summary>
        public class DecryptRequest : ValidateDeviceRequest
        {
            /// <summary>
            /// A string rather than a bool, starting as "1"; a caller that wants another value must
            /// assign it explicitly.
            /// </summary>
            private string mHasCcData = "1";
            public string hasCcData
            {
                get { return mHasCcData; }
                set { mHasCcData = value; }
            }

            /// <summary>
            /// Starts null, as does the encrypted list below, so both must be assigned before
            /// anything dereferences or iterates them.
            /// </summary>
            private DecryptionParameters mDecryptionParameters = null;
            public DecryptionParameters decryptionParameters
            {
                get { return mDecryptionParameters; }
                set { mDecryptionParameters = value; }
            }

            private List<Encrypted> mEncrypted = null;
            public List<Encrypted> encrypted
            {
                get { return mEncrypted; }
                set { mEncrypted = value; }
            }
        }

        public class DecryptionParameters
        {
            private string mSequenceNumber = "";
            public string sequenceNumber
            {
                get { return mSequenceNumber; }
                set { mSequenceNumber = value; }
            }

            private string mCbcVector = "";
            public string cbcVector
            {
                get { return mCbcVector; }
                set { mCbcVector = value; }
            }

            /// <summary>
            /// Only encoding has a non-empty default, "base64"; sequenceNumber and cbcVector stay
            /// empty unless set.
            /// </summary>
            private string mEncoding = "base64";
            public string encoding
            {
                get { return mEncoding; }
                set { mEncoding = value; }
            }
        }

        public class Encrypted
        {
            private string mName = "";
            public string name
            {
                get { return mName; }
                set { mName = value; }
            }

            private string mValue = "";
            public string value
            {
                // Inside this setter, value is the implicit setter parameter, not the property, so
                // the line stores the incoming string; the same holds in Decrypted.
                get { return mValue; }
                set { mValue = value; }
            }
        }

        /// <summary>
        /// The decrypted list starts null, so a response created without assigning it has no list
        /// to iterate.
        /// </summary>
        public class DecryptResponse : ResponseBase
        {
            private List<Decrypted> mDecrypted = null;
            public List<Decrypted> decrypted
            {
                get { return mDecrypted; }
                set { mDecrypted = value; }
            }
        }

        public class Decrypted
        {
            private string mName = "";
            public string name
            {
                get { return mName; }
                set { mName = value; }
            }

            private string mValue = "";
            public string value
            {
                get { return mValue; }
                set { mValue = value; }
            }

            /// <summary>
            /// failed, code and message belong to each entry, so one response can carry per-entry
            /// failures alongside the top-level success and errCode from ResponseBase.
            /// </summary>
            private bool mFailed = false;
            public bool failed
            {
                get { return mFailed; }
                set { mFailed = value; }
            }

            private string mCode = "";
            public string code
            {
                get { return mCode; }
                set { mCode = value; }
            }

            private string mMessage = "";
            public string message
            {
                get { return mMessage; }
                set { mMessage = value; }
            }
        }
    }
}
