/*
 * Parses the reply to an order-detail upload: the base fields, a Success or Failed result taken
 * from the action code, and the prompt, header, labels and POS-item options at fields 9, 12, 19
 * and 20.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Responses
{ 
    public class FiPayUploadOrderDetailsResponse : FiPayBaseResponse
    { 
        public override void Deserialize(string msg)
        {
            base.Deserialize(msg);

            string[] parts = msg.Split(',');

            // Only ActionCode 0 gives Success, and every other code gives Failed.
            Result = ActionCode == 0 ?
                FiPayUploadOrderDetailsResult.Success : FiPayUploadOrderDetailsResult.Failed;

            // Index 20 is read with no length check, so the reply needs at least 21 fields.
            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Prompt]))
            {
                Prompt = parts[FiPayFieldNumber.Prompt];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Header]))
            {
                Header = parts[FiPayFieldNumber.Header];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.LabelsValues]))
            {
                LabelsValues = parts[FiPayFieldNumber.LabelsValues];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.PosItemOptions]))
            {
                PosItemsOptions = parts[FiPayFieldNumber.PosItemOptions];
            }
        }

        public FiPayUploadOrderDetailsResult Result { get; set; }

        public string Prompt { get; set; }

        public string Header { get; set; }

        public string LabelsValues { get; set; }

        public string PosItemsOptions { get; set; }
    }
}
