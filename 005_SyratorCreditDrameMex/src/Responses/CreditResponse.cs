/*
 * Parses a credit transaction reply laid out in two levels: the root holds groups, and each group
 * holds field elements. FromXml records every field's text in Properties under its local name, so
 * a later field with the same name overwrites an earlier one. It also copies the known fields into
 * typed properties; ErrorData and ResponseCode belong to the base class.
 */
namespace Syrator.Credit.DrameMex.Responses
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Payment.DrameMex.Responses;

    #endregion

    /// <summary>
    /// Parsed processor reply for a credit transaction. Every group element is kept in Properties
    /// by its local name; the fields the processor copies are read out of them.
    /// </summary>
    public class CreditResponse : DrameMexResponse
    {
        public CreditResponse(XElement rootElement)
        {
            // The constructor calls FromXml, so the object is filled on construction. Properties
            // already exists by then, because field initializers run before the constructor body.
            FromXml(rootElement);
        }

        public decimal Amount { get; set; }

        public string AuthID { get; set; }

        public string AVSResultCode { get; set; }

        public string BanknetData { get; set; }

        public string CCVResultCode { get; set; }

        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        public string Stan { get; set; }

        public string Token { get; set; }

        public override void FromXml(XElement rootElement)
        {
            foreach (var group in rootElement.Elements())
                foreach (var element in group.Elements())
                {
                    var value = element.Value;
                    Properties[element.Name.LocalName] = value;
                    switch (element.Name.LocalName)
                    {
                        // A TxnAmt that is not an integer makes Int32.Parse throw, ending the
                        // parse.
                        case "TxnAmt":
                            // In cents: "1234" becomes 12.34.
                            Amount = Int32.Parse(value) / 100M;
                            break;
                        case "STAN":
                            Stan = value;
                            break;
                        case "AuthID":
                            AuthID = value;
                            break;
                        case "ErrorData":
                            ErrorData = value;
                            break;
                        case "RespCode":
                            ResponseCode = value;
                            break;
                        case "AVSResultCode":
                            AVSResultCode = value;
                            break;
                        case "CCVResultCode":
                            CCVResultCode = value;
                            break;
                        case "BanknetData":
                            BanknetData = value;
                            // Also stored under a second key with different capitalization, so
                            // both spellings are found in Properties.
                            Properties["BankNetData"] = value;
                            break;
                        case "Tkn":
                            Token = value;
                            break;
                    }
                }
        }
    }
}
