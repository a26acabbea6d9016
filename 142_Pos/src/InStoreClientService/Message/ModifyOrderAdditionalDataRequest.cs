using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Associates a piece of key-value data with a given order.
    /// </summary>
    [XmlSerializeIgnore]
    public class ModifyOrderAdditionalDataRequest : RequestBase
    {

        #region Initialization Methods

        /// <summary>
        /// Leaves the key and value null until Read or the other constructor fills them.
        /// </summary>
        public ModifyOrderAdditionalDataRequest()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public ModifyOrderAdditionalDataRequest(ModificationType type, long orderId, string key, string value)
        {
            this.ModType = type;
            this.OrderId = orderId;
            this.Key = key;
            this.Value = value;
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Specifies what type of modification to perform on the order's additional
        /// data dictionary.
        /// </summary>
        public ModificationType ModType { get; set; }

        /// <summary>
        /// Specifies which order's data is to be modified.
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// Specifies the name of the data to be associated with the order.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Specifies the value to be associated with the key of the relation
        /// for the order.
        /// </summary>
        public string Value { get; set; }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The base fields come first, then the mod type, order id, key and value.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.ModType = (ModificationType)reader.ReadInt32();
            this.OrderId = reader.ReadInt64();
            this.Key = reader.ReadString();
            // Only the value may be null on the wire; the key is written with WriteString.
            this.Value = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Stored as an Int32, so Clear is 0 and Set is 1; reordering the enum changes how old
            // messages read.
            writer.WriteInt32((int)this.ModType);
            writer.WriteInt64(this.OrderId);
            writer.WriteString(this.Key);
            writer.WriteStringNull(this.Value);
        }

        #endregion

        #region ModificationType Enumeration

        /// <summary>
        /// Lists the kinds of change that can be made to the order's additional data.
        /// </summary>
        public enum ModificationType
        {
            Clear,
            Set
        }

        #endregion
    }
}
