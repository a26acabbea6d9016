/*
 * Nested, behaviour-free data classes that each keep their values in private backing fields behind
 * plain get/set properties: a response carrying a success flag, a message and a Data payload; a
 * request carrying a payment type, two include flags and a site id; and a card mapping that comes
 * pre-filled. No instance shares state with another, no setter checks its value, and no call order
 * is needed.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace SELVARA.Console
{
    public class TAMobileServer
    {
        public TAMobileServer()
        {
        }

        /// <summary>
        /// A new response reads as unsuccessful, with an empty message and no payload, until a
        /// caller assigns those values.
        /// </summary>
        public class ResponseTypeObj_code_for_testing
        {
            private bool _success = false;
            public bool success
            {
                get { return _success; }
                set { _success = value; }
            }

            private string _message = "";
            public string message
            {
                get { return _message; }
                set { _message = value; }
            }


            /// <summary>
            /// Starts null, so any reader of data.code or data.siteId must check for null first.
            /// </summary>
            private Data _data = null;
            public Data data
            {
                get { return _data; }
                set { _data = value; }
            }


        }

        /// <summary>
        /// Both include flags start true and both strings start empty, so a request built without
        /// assignments carries exactly those values.
        /// </summary>
        public class RequestTypeObj_code_for_testing
        {
            private string _paymentType = "";
            public string paymentType
            {
                get { return _paymentType; }
                set { _paymentType = value; }
            }

            private bool _includeAllPrompts = true;
            public bool includeAllPrompts
            {
                get { return _includeAllPrompts; }
                set { _includeAllPrompts = value; }
            }

            private bool _includeValidToken = true;
            public bool includeValidToken
            {
                get { return _includeValidToken; }
                set { _includeValidToken = value; }
            }

            private string _siteId = "";
            public string siteId
            {
                get { return _siteId; }
                set { _siteId = value; }
            }

        }
        /// <summary>
        /// code and siteId start empty, but expiresOn and siteName start null and expiresInMinutes
        /// starts at 0. The two expiry fields are set separately, and nothing keeps them in step.
        /// </summary>
        public class Data
        {
            private string _code = "";
            public string code
            {
                get { return _code; }
                set { _code = value; }
            }

            /// <summary>
            /// Kept as text. Nothing here parses it or checks it against expiresInMinutes.
            /// </summary>
            private string _expiresOn;
            public string expiresOn
            {
                get { return _expiresOn; }
                set { _expiresOn = value; }
            }

            private int _expiresInMinutes;
            public int expiresInMinutes
            {
                get { return _expiresInMinutes; }
                set { _expiresInMinutes = value; }
            }

            /// <summary>
            /// Holds its own copy. Nothing here copies the request's siteId into it.
            /// </summary>
            private string _siteId = "";
            public string siteId
            {
                get { return _siteId; }
                set { _siteId = value; }
            }

            private string _siteName;
            public string siteName
            {
                get { return _siteName; }
                set { _siteName = value; }
            }

        }

        /// <summary>
        /// Every field has an initial value, so a new instance already carries a complete set
        /// without any assignment.
        /// </summary>
        public class Obj_StartCode_CardType_Mapping
        {
            private string _startcode = "8.7";
            public string StartCode
            {
                get { return _startcode; }
                set { _startcode = value; }
            }


            private string _cardtype = "ABS";
            public string CardType
            {
                get { return _cardtype; }
                set { _cardtype = value; }
            }

            /// <summary>
            /// Token and CardNumber are strings, so leading zeros survive and there is no numeric
            /// range limit. Both initial values are 16 characters long.
            /// </summary>
            private string _token = "4658778511658471";
            public string Token
            {
                get { return _token; }
                set { _token = value; }
            }


            private string _cardnumber = "6005447000000021";
            public string CardNumber
            {
                get { return _cardnumber; }
                set { _cardnumber = value; }
            }

            /// <summary>
            /// Raw XML held as a single string. In a verbatim literal each doubled quote stands for
            /// one quote character. Nothing here parses or validates the text, so the setter also
            /// accepts malformed XML or null.
            /// </summary>
            private string _fleetInfo = @"<FleetInfo><PromptData><Prompt id=""56"" value=""1"" /><Prompt id=""6"" value=""654321"" /><Prompt id=""7"" value=""OH"" /><Prompt id=""49"" value=""100 Sample Road"" /><Prompt id=""13"" value=""010180"" /><Prompt id=""51"" value=""Sampletown"" /><Prompt id=""5"" value=""123"" /><Prompt id=""35"" value=""12345"" /><Prompt id=""12"" value=""J"" /><Prompt id=""10"" value=""Joe"" /><Prompt id=""1"" value=""12345"" /><Prompt id=""11"" value=""Bloggs"" /><Prompt id=""8"" value=""UP123456"" /><Prompt id=""9"" value=""OH"" /><Prompt id=""17"" value=""12345"" /><Prompt id=""28"" value=""10001"" /><Prompt id=""3"" value=""32000"" /><Prompt id=""107"" value=""5550100100"" /><Prompt id=""53"" value=""1234"" /><Prompt id=""14"" value=""1234"" /><Prompt id=""18"" value=""54321"" /><Prompt id=""16"" value=""4107"" /><Prompt id=""54"" value=""11"" /><Prompt id=""57"" value=""1"" /><Prompt id=""19"" value=""000-00-0000"" /><Prompt id=""52"" value=""OH"" /><Prompt id=""22"" value=""1"" /><Prompt id=""15"" value=""21000"" /><Prompt id=""27"" value=""2"" /><Prompt id=""21"" value=""1ABCD23EFGH456796"" /><Prompt id=""20"" value=""7"" /><Prompt id=""55"" value=""1"" /><Prompt id=""48"" value=""SampleFuelStop"" /><Prompt id=""115"" value=""6005000000001234"" /><Prompt id=""39"" value=""123456789"" /><Prompt id=""42"" value=""99999"" /></PromptData><Sale><Ftype id=""0020"" price=""2.439"" pump=""21"" prodDisallowed=""false"" /></Sale></FleetInfo>";

            public string sFleetInfo
            {
                get { return _fleetInfo; }
                set { _fleetInfo = value;} 
            }

        }

    }
}
