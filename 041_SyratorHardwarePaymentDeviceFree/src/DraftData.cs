using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Holds the text lines of a draft.
    /// </summary>
    public class DraftData
    {
        /// <summary>
        /// The text lines.
        /// </summary>
        public List<string> TextLines { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DraftData"/> class.
        /// </summary>
        public DraftData()
        {
            // The list is created once here and the property has no setter, so callers add lines
            // to it rather than replace it and never see null.
            TextLines = new List<string>();
        }
    }
}
