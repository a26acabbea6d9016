using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// RevenueCenterSalesByDestinationCriteria
    /// </summary>
    [Serializable]
    public class RevenueCenterSalesByDestinationCriteria : ReportCriteriaBase {

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // This class adds no fields of its own; these overrides only pass through to the base,
            // so both formats match the base layout.
            base.Read(reader);
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            base.Write(writer);
        }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IXmlReader"/> that contains serialized data for this instance</param>
        protected override void Read(IXmlReader reader) {
            // XML reading likewise holds only the base fields.
            base.Read(reader);
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IXmlWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IXmlWriter writer) {
            base.Write(writer);
        }
    }
}
