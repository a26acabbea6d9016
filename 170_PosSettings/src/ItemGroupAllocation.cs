using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// This class represents an item group allocation info.
    /// </summary>
    [DataContract]
    public class ItemGroupAllocation : KeyedSettingsObject
    {
        #region Properties
        /// <summary>
        /// Gets or sets the allocation factor.
        /// </summary>
        private decimal _factor;
        [DataMember]
        public decimal Factor
        {
            get
            {
                return _factor;
            }
            set
            {
                SetProperty(ref _factor, value, "Factor");
            }
        }

        /// <summary>
        /// Gets or sets the item group.
        /// </summary>
        private int _itemGroupId;
        [DataMember]
        public int ItemGroupId
        {
            get
            {
                return _itemGroupId;
            }
            set
            {
                SetProperty(ref _itemGroupId, value, "ItemGroupId");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the ItemGroupAllocation from the provided reader.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Factor comes before the group id; Write uses the same order.
            _factor = reader.ReadDecimal();
            _itemGroupId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the ItemGroupAllocation to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Factor is written as decimal so fractional factors such as 0.25 keep exact
            // precision.
            writer.WriteDecimal(_factor);
            writer.WriteInt32(_itemGroupId);
        }
        #endregion
    }
}
