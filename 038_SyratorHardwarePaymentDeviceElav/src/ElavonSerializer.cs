using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using Pos.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public class ElavonSerializer : IElavonSerializer
    {
        /// <summary>
        /// Parses serialized into a new T and keeps three forms: trimmed values, whole raw lines
        /// and the full text.
        /// </summary>
        private T DeserializeSingle<T>(string serialized) where T : BaseElavonRequestResponse, new()
        {
            var obj = new T();
            Dictionary<int, string> values, rawvalues;
            values = GetFieldsFromString(serialized, out rawvalues);

            obj.LoadFields(values, rawvalues, serialized);

            return obj;
        }

        /// <summary>
        /// Returns an empty list for blank input. A message with no field 1 or an unknown type is
        /// dropped. Types "09" and "17" can add a null entry, so callers must skip nulls.
        /// </summary>
        public List<Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.BaseElavonRequestResponse> Deserialize(string serialized)
        {
            var responses = new List<BaseElavonRequestResponse>();
            if (string.IsNullOrWhiteSpace(serialized))
            {
                return new List<BaseElavonRequestResponse>();
            }

            foreach (var serializedResponseObj in serialized.Split('\u0004'))
            {
                var dictionary = GetDictionaryFromString(serializedResponseObj);

                if (dictionary != null && dictionary.Count >= 1 && dictionary.ContainsKey(1))
                {
                    switch (dictionary[1])
                    {
                        case "01":
                            responses.Add(DeserializeSingle<AuthOnly>(serializedResponseObj));
                            break;

                        case "02":
                            responses.Add(GetTypeForTransactionType02(serializedResponseObj, dictionary));
                            break;

                        case "09":
                            responses.Add(GetTypeForTransactionType09(serializedResponseObj, dictionary));
                            break;

                        case "11":
                            responses.Add(GetTypeForTransactionType11(serializedResponseObj, dictionary));
                            break;

                        case "17":
                            responses.Add(GetTypeForTransactionType17(serializedResponseObj, dictionary));
                            break;

                        case "22":
                            responses.Add(DeserializeSingle<Inquiry>(serializedResponseObj));
                            break;

                        case "24":
                            responses.Add(DeserializeSingle<GiftCardBalanceInquiry>(serializedResponseObj));
                            break;

                        case "36":
                            responses.Add(DeserializeSingle<NonFinancial>(serializedResponseObj));
                            break;
                    }
                }
            }

            return responses;
        }

        /// <summary>
        /// Each line is parsed as "number,value". Leading zeros are stripped from the number, so
        /// "0001,02" becomes key 1 with value "02". Any line that fails is silently skipped: no
        /// comma, a number that is all zeros or not numeric, or a key already seen, in which case
        /// the first value wins. Only the text between the first and second comma becomes the
        /// value, while rawValues keeps the whole trimmed line.
        /// </summary>
        private Dictionary<int, string> GetDictionaryFromLines(string[] lines, out Dictionary<int, string> rawValues)
        {
            var dictionary = new Dictionary<int, string>();
            rawValues = new Dictionary<int, string>();
            if (lines == null)
            {
                return dictionary;
            }

            foreach (var line in lines)
            {
                try
                {
                    var keyValuePair = line.Split(',');
                    int key;

                    key = int.Parse(keyValuePair[0].Trim().TrimStart('0'));

                    dictionary.Add(key, keyValuePair[1].Trim());
                    rawValues.Add(key, line.Trim());
                }
                catch { }
            }

            return dictionary;
        }

        private Dictionary<int, string> GetDictionaryFromString(string serialized)
        {
            var dictionary = new Dictionary<int, string>();
            if (string.IsNullOrWhiteSpace(serialized))
            {
                return dictionary;
            }

            // Splitting on the characters '\r' and '\n' with RemoveEmptyEntries accepts CRLF, LF
            // or CR line endings.
            var lines = serialized.Trim().Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            Dictionary<int, string> rawValues;
            dictionary = GetDictionaryFromLines(lines, out rawValues);

            return dictionary;
        }

        /// <summary>
        /// Returns GiftCardSale when field 115 is "050" and field 117 is "5", and GiftCardCashOut
        /// when 115 is "050" and 117 is "6". Every other combination, including a missing 117,
        /// gives Sale.
        /// </summary>
        private BaseElavonRequestResponse GetTypeForTransactionType02(string serializedResponseObj, Dictionary<int, string> dictionary)
        {
            string transType;
            if (dictionary.TryGetValue(115, out transType) && transType == "050")
            {
                string giftTransType;
                if (dictionary.TryGetValue(117, out giftTransType) && giftTransType == "5")
                {
                    return DeserializeSingle<GiftCardSale>(serializedResponseObj);
                }
                else if (giftTransType == "6")
                {
                    return DeserializeSingle<GiftCardCashOut>(serializedResponseObj);
                }

                return DeserializeSingle<Sale>(serializedResponseObj);
            }

            return DeserializeSingle<Sale>(serializedResponseObj);
        }

        /// <summary>
        /// With field 115 "050" and a field 117 present, only gift types "2" (GiftCardIssue) and
        /// "3" (GiftCardReload) map to a class; any other value returns null. When 115 is not "050"
        /// or 117 is missing, the message is a Refund.
        /// </summary>
        private BaseElavonRequestResponse GetTypeForTransactionType09(string serializedResponseObj, Dictionary<int, string> dictionary)
        {
            string transQualifier, giftTransType;

            if (dictionary.TryGetValue(115, out transQualifier) && transQualifier == "050"
                && dictionary.TryGetValue(117, out giftTransType))
            {
                switch (giftTransType)
                {
                    case "2":
                        return DeserializeSingle<GiftCardIssue>(serializedResponseObj);

                    case "3":
                        return DeserializeSingle<GiftCardReload>(serializedResponseObj);
                }

                return null;
            }

            return DeserializeSingle<Refund>(serializedResponseObj);
        }

        /// <summary>
        /// Only 115 "050" together with 117 "5" gives GiftCardVoidSale; everything else is a plain
        /// Void.
        /// </summary>
        private BaseElavonRequestResponse GetTypeForTransactionType11(string serializedResponseObj, Dictionary<int, string> fields)
        {
            string transQualifier, giftTransType;

            if (fields.TryGetValue(115, out transQualifier) && transQualifier == "050"
                && fields.TryGetValue(117, out giftTransType)
                && giftTransType == "5")
            {
                return DeserializeSingle<GiftCardVoidSale>(serializedResponseObj);
            }

            return DeserializeSingle<RequestResponse.Void>(serializedResponseObj);
        }

        /// <summary>
        /// Works like type "09": with 115 "050" and a 117 present, "2" gives GiftCardVoidIssue, "3"
        /// gives GiftCardVoidReload, and anything else gives null; otherwise the message is a
        /// VoidRefund.
        /// </summary>
        private BaseElavonRequestResponse GetTypeForTransactionType17(string serializedResponseObj, Dictionary<int, string> fields)
        {
            string transQualifier, giftTransType;

            if (fields.TryGetValue(115, out transQualifier) && transQualifier == "050"
                && fields.TryGetValue(117, out giftTransType))
            {
                switch (giftTransType)
                {
                    case "2":
                        return DeserializeSingle<GiftCardVoidIssue>(serializedResponseObj);

                    case "3":
                        return DeserializeSingle<GiftCardVoidReload>(serializedResponseObj);
                }

                return null;
            }

            return DeserializeSingle<VoidRefund>(serializedResponseObj);
        }

        /// <summary>
        /// Returns null, not an empty dictionary, for blank input, while rawValues is always a new
        /// dictionary.
        /// </summary>
        public Dictionary<int, string> GetFieldsFromString(string serializedObject, out Dictionary<int, string> rawValues)
        {
            rawValues = new Dictionary<int, string>();
            if (string.IsNullOrWhiteSpace(serializedObject))
            {
                return null;
            }

            var lines = serializedObject.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            return GetDictionaryFromLines(lines, out rawValues);
        }

        public string Serialize(Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.BaseElavonRequestResponse baseElavonRequestResponse)
        {
            Guard.ArgumentNotNull(baseElavonRequestResponse, nameof(BaseElavonRequestResponse));
            var sb = new StringBuilder();
            foreach (var fieldNumber in baseElavonRequestResponse.Values.Keys?.OrderBy(t => t))
            {
                sb.Append(fieldNumber.ToString());
                sb.Append(',');
                sb.Append(baseElavonRequestResponse.Values[fieldNumber]);
                sb.Append("\r\n");
            }

            sb.Append('\u0004');
            return sb.ToString();
        }
    }
}
