/*
 * Inquiry message, type "22", which can start empty or as a full copy of an earlier message.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon.RequestResponse
{
    internal class Inquiry : BaseElavonRequestResponse
    {
        #region Properties

        public string GatewayResponseMessage
        {
            get => GetField(ElavonFields.GatewayResponseMessage);
            set => SetField(ElavonFields.GatewayResponseMessage, value);
        }

        #endregion Properties

        #region Methods

        public Inquiry()
        {
            TransactionType = "22";
        }

        /// <summary>
        /// Copies every field entry from the original first and sets type "22" afterwards, so the
        /// copied type does not survive. Entries from the original overwrite any already present
        /// with the same key, and the reference number is also assigned through its property.
        /// </summary>
        public Inquiry(BaseElavonRequestResponse original)
        {
            foreach (int key in original.Values.Keys)
            {
                Values[key] = original.Values[key];
            }

            TransactionType = "22";
            TransactionReferenceNumber = original.TransactionReferenceNumber;
        }

        #endregion Methods
    }
}
