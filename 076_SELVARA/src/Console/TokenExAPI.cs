/*
 * Declares data holders for three request and response pairs: a data string sent in exchange for a
 * token, a token sent in exchange for a value, and an encrypted string sent in exchange for a
 * token. Every request shares an API key and an id through RequestBase. Every response shares a
 * success flag, error text and a reference number through ResponseBase. The two tokenizing
 * requests also carry an int token scheme that defaults to the TOKEN member.
 */
using System;

namespace SELVARA.Console
{
    public class TokenExAPI
    {
        /// <summary>
        /// Same value as the constant in MelsaLia, but not referenced within this class.
        /// </summary>
        public const int SELVARAHeadLength = 200;

        public TokenExAPI()
        {
            
        }

        /// <summary>
        /// Both credential strings default to empty, so a request has no credentials until a caller
        /// assigns them.
        /// </summary>
        public class RequestBase
        {
            private string mAPIKey = "";
            public string APIKey
            {
                get { return mAPIKey; }
                set { mAPIKey = value; }
            }

            private string mTokenExID = "";
            public string TokenExID
            {
                get { return mTokenExID; }
                set { mTokenExID = value; }
            }
        }

        /// <summary>
        /// Success starts false, so an unfilled response reads as failed with an empty error.
        /// </summary>
        public class ResponseBase
        {
            private bool mSuccess = false;
            public bool Success
            {
                get { return mSuccess; }
                set { mSuccess = value; }
            }

            private string mError = "";
            public string Error
            {
                get { return mError; }
                set { mError = value; }
            }

            private string mReferenceNumber = "";
            public string ReferenceNumber
            {
                get { return mReferenceNumber; }
                set { mReferenceNumber = value; }
            }
        }
        
        public class TokenizeRequest : RequestBase
        {
            private string mData = "";
            public string Data
            {
                get { return mData; }
                set { mData = value; }
            }

            /// <summary>
            /// Stored as int, not TokenSchemes: the cast gives 22 by default, and the setter
            /// accepts any int, including numbers no member uses.
            /// </summary>
            private int mTokenScheme = (int)TokenSchemes.TOKEN;
            public int TokenScheme
            {
                get { return mTokenScheme; }
                set { mTokenScheme = value; }
            }
        }
        public class TokenizeResponse : ResponseBase
        {
            private string mToken = "";
            public string Token
            {
                get { return mToken; }
                set { mToken = value; }
            }
        }

        public class DetokenizeRequest : RequestBase
        {
            private string mToken = "";
            public string Token
            {
                get { return mToken; }
                set { mToken = value; }
            }
        }
        public class DetokenizeResponse : ResponseBase
        {
            private string mValue = "";
            public string Value
            {
                get { return mValue; }
                set { mValue = value; }
            }
        }

        public class TokenizeFromEncryptedValueRequest : RequestBase
        {
            private string mEcryptedData = "";
            public string EcryptedData
            {
                get { return mEcryptedData; }
                set { mEcryptedData = value; }
            }

            /// <summary>
            /// Has the same int default of 22 as TokenizeRequest; the two requests differ only in
            /// carrying EcryptedData instead of Data.
            /// </summary>
            private int mTokenScheme = (int)TokenSchemes.TOKEN;
            public int TokenScheme
            {
                get { return mTokenScheme; }
                set { mTokenScheme = value; }
            }
        }
        public class TokenizeFromEncryptedValueResponse : ResponseBase
        {
            private string mToken = "";
            public string Token
            {
                get { return mToken; }
                set { mToken = value; }
            }
        }

        /// <summary>
        /// Values are explicit, so declaration order does not set them: ASCIITOKENfour = 14 and
        /// ASCIITOKEN = 15 are listed after 16 and 17, no member takes 23 through 9995, and HBC is
        /// 9996. Casting a member to int, as the requests do, yields these numbers, so changing one
        /// changes what TokenScheme holds.
        /// </summary>
        public enum TokenSchemes
        {
            Unknown = 0,
            sixTOKENfour = 1,
            fourTOKENfour = 2,
            TOKENfour = 3,
            GUID = 4,
            SSN = 5,
            nGUID = 6,
            nTOKENfour = 7,
            nTOKEN = 8,
            sixANTOKENfour = 9,
            fourANTOKENfour = 10,
            ANTOKENfour = 11,
            ANTOKEN = 12,
            ANTOKENAUTO = 13,
            sixASCIITOKENfour = 16,
            fourASCIITOKENfour = 17,
            ASCIITOKENfour = 14,
            ASCIITOKEN = 15,
            ASCIITOKENAUTO = 18,
            sixNTOKENfour = 19,
            fourNTOKENfour = 20,
            NTOKENAUTO = 21,
            TOKEN = 22,
            HBC = 9996
        }

        /// <summary>
        /// Implicit values starting at 0 with Unknown. They are separate from MelsaLia.TranTypes
        /// even though both are named the same.
        /// </summary>
        public enum TranTypes
        {
            Unknown,
            Tokenize,
            Detokenize,
            TokenizeFromEncryptedValue,
        }
    }
}
