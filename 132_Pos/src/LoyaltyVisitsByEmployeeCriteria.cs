using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// LoyaltyVisitsByEmployeeCriteria
    /// </summary>
    [Serializable]
    public class LoyaltyVisitsByEmployeeCriteria : ReportCriteriaBase {

        /// <summary>
        /// Gets or sets the minimum number of visits  
        /// </summary>
        public int MinimumVisitCount { get; set; }

        /// <summary>
        /// Load properties from the specified reader
        /// </summary>
        /// <param name="reader">An <see cref="IReader"/> that contains serialized data for this instance</param>
        protected override void Read(IReader reader) {
            // The minimum visit count follows the base fields as one 32-bit value.
            base.Read(reader);
            MinimumVisitCount = reader.ReadInt32();
        }

        /// <summary>
        /// Saves properties to the specified writer
        /// </summary>
        /// <param name="writer">An <see cref="IWriter"/> where serialized data for this instance should be written</param>
        protected override void Write(IWriter writer) {
            // This must stay in step with Read: base fields first, then the count.
            base.Write(writer);
            writer.WriteInt32(MinimumVisitCount);
        }
    }
}
