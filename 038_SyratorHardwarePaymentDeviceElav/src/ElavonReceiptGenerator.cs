/*
 * Builds a plain-text receipt 40 characters wide from a parsed payment reply. The text has a
 * centred title and card, authorization and reference lines. EMV lines follow, chosen from the
 * approved or the declined field list according to resultCode. After that come both amounts, a
 * host or gateway message, and signature text that depends on the reply's type and qualifier. Each
 * optional line goes through ShowIfnonEmpty, and the whole build runs inside one try block, so any
 * exception turns the receipt into an empty string.
 */
using Payment.Common;
using System;
using System.Text;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public class ElavonReceiptGenerator
    {
        private readonly CreditCardOptionsSettings _creditOptions;

        public ElavonReceiptGenerator(CreditCardOptionsSettings creditOptions)
        {
            _creditOptions = creditOptions;
        }

        /// <summary>
        /// Returns an empty string when the ceiling is applied and origAmount is below it. For
        /// example, with SignatureRequiredCeiling 25 and origAmount 10, no receipt is printed; with
        /// origAmount 25 or more, it is built.
        /// </summary>
        public string PrintReceipt(string receiptType, Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.BaseElavonRequestResponse response, decimal origAmount, decimal amount, PaymentDeviceResultCode resultCode)
        {
            if (_creditOptions.ApplyCeilingToSwipedCards && _creditOptions.SignatureRequiredCeiling > origAmount)
            {
                return string.Empty;
            }

            try
            {
                var sb = new StringBuilder();
                int RECEIPT_WIDTH = 40;

                sb.AppendLine(receiptType.PadCenter(RECEIPT_WIDTH));
                sb.AppendLine(" ");

                // Entry method and card type are printed only for Sale and Refund replies.
                if (response is Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.Sale || response is Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.Refund)
                {
                    // ShowIfnonEmpty returns "" for a blank field, but AppendLine still writes a
                    // line break, so a missing field leaves an empty line rather than shrinking
                    // the receipt.
                    sb.AppendLine(ShowIfnonEmpty("Entry Method: ", response.GetField(ElavonFields.EntryMethod) ?? "", ""));
                    sb.AppendLine(ShowIfnonEmpty("Card Type   : ", response.GetField(ElavonFields.CardType) ?? "", ""));
                }

                sb.AppendLine(ShowIfnonEmpty("Acct #      : ", response.GetField(ElavonFields.MaskedAccountNumber) ?? "", ""));
                sb.AppendLine(ShowIfnonEmpty("Auth Code   : ", response.GetField(ElavonFields.AuthCode) ?? "", ""));
                sb.AppendLine(ShowIfnonEmpty("Reference # : ", response.GetField(ElavonFields.TransactionReferenceNumber) ?? "", ""));
                // The date and time are the moment of printing, taken from DateTime.Now, not a
                // time read from the reply.
                sb.AppendLine(ShowIfnonEmpty("Date        : ", string.Format("{0:MMM dd yyyy}, {1:HH:mm:ss}", DateTime.Now, DateTime.Now), ""));

                //EMV Data
                if (resultCode == PaymentDeviceResultCode.Success)
                {
                    GetEMVPrintData(response, sb, response.GetField(ElavonFields.EMVApprovedReceiptFieldList), RECEIPT_WIDTH);
                }
                else
                {
                    GetEMVPrintData(response, sb, response.GetField(ElavonFields.EMVDeclinedReceiptFieldList), RECEIPT_WIDTH);
                }

                sb.AppendLine(" ");
                // The "0.00" format always gives two decimals; for example, 12.5 prints as $12.50.
                sb.AppendLine(string.Format("Amount:                            ${0:0.00}", origAmount));
                sb.AppendLine(string.Format("Authorized Amount:                 ${0:0.00}", amount));
                sb.AppendLine(" ");

                // The host message is preferred; only when it is blank is the gateway message
                // used, after GetAdjustedGatewayResponseMessage maps it.
                var gatewayResponse = string.IsNullOrWhiteSpace(response.GetField(ElavonFields.HostResponseMessage)) ?
                    GetAdjustedGatewayResponseMessage(response.GetField(ElavonFields.GatewayResponseMessage)) :
                    response.GetField(ElavonFields.HostResponseMessage);

                if (!string.IsNullOrWhiteSpace(gatewayResponse))
                {
                    sb.AppendLine(gatewayResponse.PadCenter(RECEIPT_WIDTH));
                }

                sb.AppendLine(" ");

                // The signature agreement is printed only for a successful Sale whose transaction
                // qualifier is "010".
                if (IsCreditDraft(response) && response is Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.Sale && !(response is Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.Refund) && resultCode == PaymentDeviceResultCode.Success)
                {
                    sb.AppendLine("I agree to pay above total".PadCenter(RECEIPT_WIDTH));
                    sb.AppendLine("amount according to card".PadCenter(RECEIPT_WIDTH));
                    sb.AppendLine("issuer agreement (Merchant".PadCenter(RECEIPT_WIDTH));
                    sb.AppendLine("agreement if credit voucher)".PadCenter(RECEIPT_WIDTH));
                    sb.AppendLine(" ");
                    sb.AppendLine("_____________________________".PadCenter(RECEIPT_WIDTH));
                }

                // Void and Refund receipts always get a signature line, whatever resultCode is.
                if (response is Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.Void || response is Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.Refund)
                {
                    sb.AppendLine("Please sign at the line below".PadCenter(RECEIPT_WIDTH));
                    sb.AppendLine(" ");
                    sb.AppendLine(" ");
                    sb.AppendLine("_____________________________".PadCenter(RECEIPT_WIDTH));
                }

                return sb.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private bool IsCreditDraft(Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.BaseElavonRequestResponse response)
        {
            return response.GetField(ElavonFields.TransactionQualifier) == "010";
        }

        private string GetAdjustedGatewayResponseMessage(string gatewayResponseMessage)
        {
            // Only this exact text is replaced with "COMPLETE"; every other message passes through
            // unchanged.
            if (gatewayResponseMessage == "*SLR STAND-IN.")
            {
                return "COMPLETE";
            }

            return gatewayResponseMessage;
        }

        /// <summary>
        /// emvData is a ';'-separated list of "fieldNumber|header" pairs. For example, "5|Label: ;"
        /// prints "Label: " followed by the reply's field 5. Leading zeros in the field number are
        /// dropped by GetField(string). An entry without '|' throws, and PrintReceipt then returns
        /// an empty string.
        /// </summary>
        private void GetEMVPrintData(Syrator.Hardware.PaymentDevice.Elavon.RequestResponse.BaseElavonRequestResponse response, StringBuilder sb, string emvData, int RECEIPT_WIDTH)
        {
            if (!string.IsNullOrWhiteSpace(emvData))
            {
                sb.AppendLine(" ");
                sb.AppendLine("EMV Receipt Section".PadCenter(RECEIPT_WIDTH));
                foreach (var value in emvData.Split(';'))
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        var fld = value.Split('|');
                        var hdr = fld[1];
                        var dat = response.GetField(fld[0]);
                        sb.AppendLine(hdr + dat);
                    }
                }
            }
        }

        /// <summary>
        /// Returns before + value + after, or "" when value is null, empty or whitespace.
        /// </summary>
        private string ShowIfnonEmpty(string before, string value, string after = "")
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return "";
            }

            return before + value + after;
        }
    }
}
