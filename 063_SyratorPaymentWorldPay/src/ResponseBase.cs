/*
 * Parses a form-encoded reply into name/value pairs and exposes error and status fields by looking
 * them up by name.
 */
namespace Syrator.Payment.WorldPay
{
    using System;

    public class ResponseBase
    {
        public ResponseBase()
        {
            Pairs = new NameValuePairs();
        }

        /// <summary>
        /// Each '&amp;'-separated segment becomes a pair. The empty catch swallows any exception,
        /// such as the one from a null response, and leaves Pairs empty or partly filled while
        /// RawResponse keeps the text. A segment without '=' is added with a null Name, so no
        /// lookup matches it.
        /// </summary>
        public ResponseBase(string response)
        {
            // storing this for possible failed casting attempts
            RawResponse = response;
            try
            {
                Pairs = new NameValuePairs();
                var splits = response.Split(new char[]{'&'});
                foreach (var split in splits)
                {
                    var pair = new NameValuePair(split);
                    Pairs.Add(pair);
                }
            }
            catch
            {
            }
        }

        public NameValuePairs Pairs { get; set; }

        public string RawResponse { get; }

        public string ErrorCode
        {
            get
            {
                return GetValue("ErrorCode");
            }
        }

        public string ErrorMessage
        {
            get
            {
                return GetValue("ErrorMsg");
            }
        }

        public TransactionStatus TransactionStatus
        {
            get
            {
                // When the field is missing, GetValue returns "" and int.Parse throws
                // FormatException. A value of "1" maps to NotApproved.
                return (TransactionStatus)int.Parse(GetValue("TransactionStatus"));
            }
        }

        /// <summary>
        /// A linear, case-sensitive search that returns the first match. A missing name gives
        /// string.Empty, not null.
        /// </summary>
        public string GetValue(string name)
        {
            foreach (NameValuePair pair in Pairs)
            {
                if (pair.Name == name)
                {
                    return pair.Value;
                }
            }

            return string.Empty;
        }
    }
}
