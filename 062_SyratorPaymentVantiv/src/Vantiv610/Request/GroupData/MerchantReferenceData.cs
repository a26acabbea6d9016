using System.Text;

namespace Syrator.Payment.Vantiv.Vantiv610.Request.GroupData
{
    /// <summary>
    /// Contains the Merchant data fields. Group Data ID “G001”
    /// </summary>
    public class MerchantReferenceData
    {
        public string DraftLocatorId { get; set; }
        public string MerchantReferenceNumber { get; set; }

        /// <summary>
        /// Gets the string value of the MerchantReferenceData.
        /// </summary>
        /// <returns>The string value of the MerchantReferenceData.</returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new StringBuilder();
            builder.Append("G001");
            // Right-aligned in 11 characters, with spaces on the left. DraftLocatorId must not be
            // null, and longer values are not truncated.
            builder.Append(DraftLocatorId.PadLeft(11));
            if (string.IsNullOrEmpty(MerchantReferenceNumber))
            {
                // A single space stands in for an empty reference number so that the field is
                // never zero-length.
                builder.Append(' ');
            }
            else
            {
                builder.Append(MerchantReferenceNumber);
            }
            builder.Append(Define.GroupDataGroupSeparator);
            return builder.ToString();
        }
    }
}
