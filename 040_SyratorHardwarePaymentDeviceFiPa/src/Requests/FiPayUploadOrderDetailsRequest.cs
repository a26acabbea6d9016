/*
 * Builds an order-detail line: two empty fields are appended to the 21-field base line so that
 * indices 21 and 22 exist, and then prompt, header, labels, item options and both line-item texts
 * are written.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Requests
{ 
    public class FiPayUploadOrderDetailsRequest : FiPayBaseRequest
    {
        public override string ToString()
        {
            string[] parts = (base.ToString() + ",,").Split(',');

            // Prompt shares index 9 with TranType, so it replaces the transaction type written by
            // the base; Header likewise takes slot 12, the account index.
            parts[FiPayFieldNumber.Prompt] = Prompt;
            parts[FiPayFieldNumber.Header] = Header;
            parts[FiPayFieldNumber.LabelsValues] = LabelsValues;
            parts[FiPayFieldNumber.PosItemOptions] = PosItemsOptions;
            parts[FiPayFieldNumber.LineItemText] = LineItemText;
            parts[FiPayFieldNumber.AdditionalLineItemText] = AdditionalLineItemText;

            return string.Join(",", parts);
        }

        public string Prompt { get; set; }

        public string Header { get; set; }

        public string LabelsValues { get; set; }

        public string PosItemsOptions { get; set; }

        public string LineItemText { get; set; }

        public string AdditionalLineItemText { get; set; }
    }
}
