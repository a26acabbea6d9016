namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    /// <summary>
    /// Possible suggested items in ideal order.
    /// </summary>
    [DataContract]
    public class IdealOrderItem : KeyedSettingsObject
    {
        #region Private Fields

        private int? _customerDisplayImageId;
        private int _itemGroupId;
        private int _minimumQuantity;
        private bool _suggest;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Customer Display Image Id.
        /// </summary>
        [DataMember]
        public int? CustomerDisplayImageId
        {
            get { return _customerDisplayImageId; }
            set { SetProperty(ref _customerDisplayImageId, value); }
        }

        /// <summary>
        /// Gets or sets the Item Group Id.
        /// </summary>
        [DataMember]
        public int ItemGroupId
        {
            get { return _itemGroupId; }
            set { SetProperty(ref _itemGroupId, value); }
        }

        /// <summary>
        /// Gets or sets the minimum quantity of this IdealOrderItem to trigger the suggestion for the Acceptable Items.
        /// </summary>
        [DataMember]
        public int MinimumQuantity
        {
            get { return _minimumQuantity; }
            set { SetProperty(ref _minimumQuantity, value); }
        }

        /// <summary>
        /// Gets or sets whether or not the staff would like to suggest these items.
        /// </summary>
        [DataMember]
        public bool Suggest
        {
            get { return _suggest; }
            set { SetProperty(ref _suggest, value); }
        }

        #endregion

        /// <summary>
        /// The base fields come first, then the four fields below; Write has to use the same order.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read base
            base.Read(reader);

            // Null means no customer display image is set; it is kept distinct from an image id of
            // zero.
            _customerDisplayImageId = reader.ReadInt32Null();
            _itemGroupId = reader.ReadInt32();
            // Written as a plain Int32 with no range check, so zero or a negative value survives a
            // round trip.
            _minimumQuantity = reader.ReadInt32();
            _suggest = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            // Write base
            base.Write(writer);

            writer.WriteInt32Null(_customerDisplayImageId);
            writer.WriteInt32(_itemGroupId);
            writer.WriteInt32(_minimumQuantity);
            writer.WriteBoolean(_suggest);
        }
    }
}
