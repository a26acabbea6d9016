namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Record Type R008. Original Authorization Retrieval Reference Number.
    /// </summary>
    public class OriginalAuthorizationRetrievalReferenceNumber
    {
        /// <summary>
        /// The number is parsed when the object is built. A value that is not numeric, or that is
        /// too large for an int, throws here rather than at send time.
        /// </summary>
        private readonly int _number;

        public OriginalAuthorizationRetrievalReferenceNumber(string number)
        {
            _number = int.Parse(number);
        }

        /// <summary>
        /// Returns the string version of the reference number.
        /// </summary>
        /// <returns>The string version of the reference number.</returns>
        public override string ToString()
        {
            // The number is zero-padded to nine digits, so "12345" becomes "000012345". Leading
            // zeros in the input are not kept as given; they come only from this padding.
            var value = "G014" + // Group data ID
                        _number.ToString("D9") + // Number
                        Define.GroupDataGroupSeparator; // Group separator

            return value;
        }
    }
}
