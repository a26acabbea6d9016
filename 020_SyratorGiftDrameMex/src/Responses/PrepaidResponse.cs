/*
 * Parses a DrameMex prepaid response into typed properties. FromXml walks the root's direct
 * children by local name and handles four groups; it passes every child element of those groups to
 * the virtual OnGroupElementRead hook before its own switch, which lets subclasses capture extra
 * fields such as HoldInfo. Amount elements arrive as whole cents and are divided by 100.
 * ApprovedAmount is computed from the two balances rather than read from the message.
 */
namespace Syrator.Gift.DrameMex.Responses
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Payment.DrameMex.Responses;

    #endregion

    public class PrepaidResponse : DrameMexResponse
    {
        #region Fields

        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        #endregion

        #region Constructors

        public PrepaidResponse()
        {
        }

        #endregion

        #region Properties

        public string AccountNumber { get; set; }

        public decimal TransactionAmount { get; set; }

        public decimal ApprovedAmount
        {
            get
            {
                // Example: a BegBal of 5000 and an EndingBal of 3525 give 50.00 - 35.25 = 14.75;
                // an absent balance counts as zero, so an EndingBal of 3525 alone gives -35.25.
                return BeginningBalance - EndingBalance;
            }
        }

        public string AuthorizationId { get; set; }

        public decimal BeginningBalance { get; set; }

        public decimal EndingBalance { get; set; }

        public string ExpirationDate { get; set; }

        public decimal HoldBalance { get; set; }

        public string Stan { get; set; }

        public Dictionary<string, string> Properties 
        {
            get { return _properties; }
            set { _properties = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only direct children of the root are examined; unknown groups are ignored and properties
        /// not found keep their earlier values.
        /// </summary>
        public override void FromXml(XElement rootElement)
        {
            foreach (var firstLevelChildElement in rootElement.Elements())
                switch (firstLevelChildElement.Name.LocalName)
                {
                    case "AddtlAmtGrp":

                        // Each additional amounts group starts fresh, so each group carries one
                        // type and amount pair; a response with several groups fills one balance
                        // per type.
                        var amountValue = 0M;
                        var amountType = AddAmtTypeType.NotPresent;

                        foreach (var element in firstLevelChildElement.Elements())
                        {

                            var elementName = element.Name.LocalName;
                            var elementValue = element.Value;

                            // The hook receives the raw text before any parsing, so it still sees
                            // an element whose amount later fails to parse.
                            OnGroupElementRead(firstLevelChildElement.Name.LocalName, elementName, elementValue);

                            switch (element.Name.LocalName)
                            {
                                case "AddAmtType":
                                    // An unrecognised type string leaves NotPresent, and the
                                    // group's amount is then discarded.
                                    switch (elementValue)
                                    {
                                        case "BegBal":
                                            amountType = AddAmtTypeType.BegBal;
                                            break;
                                        case "EndingBal":
                                            amountType = AddAmtTypeType.EndingBal;
                                            break;
                                        case "HoldBal":
                                            amountType = AddAmtTypeType.HoldBal;
                                            break;
                                    }
                                    break;
                                case "AddAmt":
                                    // Example: "1525" becomes 15.25 and "-500" becomes -5.00; text
                                    // with a decimal point or outside the Int32 range throws from
                                    // Int32.Parse.
                                    amountValue = Int32.Parse(elementValue) / 100M;
                                    break;
                            }
                        }

                        // Applied after all children are read, so the order of AddAmtType and
                        // AddAmt inside a group does not matter; a later group of the same type
                        // overwrites the earlier balance.
                        switch (amountType)
                        {
                            case AddAmtTypeType.BegBal:
                                BeginningBalance = amountValue;
                                break;
                            case AddAmtTypeType.EndingBal:
                                EndingBalance = amountValue;
                                break;
                            case AddAmtTypeType.HoldBal:
                                HoldBalance = amountValue;
                                break;
                        }

                        break;

                    // Account number and expiry are copied as text without any parsing.
                    case "CardGrp":

                        foreach (var element in firstLevelChildElement.Elements())
                        {

                            var elementName = element.Name.LocalName;
                            var elementValue = element.Value;

                            OnGroupElementRead(firstLevelChildElement.Name.LocalName, elementName, elementValue);

                            switch (element.Name.LocalName)
                            {
                                case "AcctNum":
                                    AccountNumber = elementValue;
                                    break;
                                case "CardExpiryDate":
                                    ExpirationDate = elementValue;
                                    break;
                            }
                        }

                        break;

                    case "CommonGrp":

                        foreach (var element in firstLevelChildElement.Elements())
                        {

                            var elementName = element.Name.LocalName;
                            var elementValue = element.Value;

                            OnGroupElementRead(firstLevelChildElement.Name.LocalName, elementName, elementValue);

                            switch (element.Name.LocalName)
                            {
                                case "TxnAmt":
                                    // Uses the same cents conversion as the additional amounts, so
                                    // "1999" becomes 19.99.
                                    TransactionAmount = Int32.Parse(elementValue) / 100M;
                                    break;
                                case "STAN":
                                    Stan = elementValue;
                                    break;
                            }
                        }

                        break;

                    // Sets the authorization id plus the response code and error data used to
                    // judge the outcome.
                    case "RespGrp":

                        foreach (var element in firstLevelChildElement.Elements())
                        {

                            var elementName = element.Name.LocalName;
                            var elementValue = element.Value;

                            OnGroupElementRead(firstLevelChildElement.Name.LocalName, elementName, elementValue);

                            switch (elementName)
                            {
                                case "AuthID":
                                    AuthorizationId = element.Value;
                                    break;
                                case "ErrorData":
                                    ErrorData = element.Value;
                                    break;
                                case "RespCode":
                                    ResponseCode = element.Value;
                                    break;
                            }
                        }

                        break;
                }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Empty by default; called with the group, element local name and text for each child of
        /// the four handled groups.
        /// </summary>
        protected virtual void OnGroupElementRead(string groupName, string elementName, string elementValue)
        {
        }

        #endregion
    }
}
