using Syrator.Foundation;

namespace Pos.State
{
    /// <summary>
    /// Class ItemState.
    /// </summary>
    /// <seealso cref="Syrator.Foundation.ISerialize" />
    public class ItemState : ISerialize
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemState" /> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemState(Item item) : this()
        {
            // The item link is not serialized; an instance built by Read has no Item until one is
            // assigned.
            Item = item;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemState" /> class.
        /// </summary>
        public ItemState()
        {
            // -1 marks unlimited stock; QuantityRemaining treats it as int.MaxValue.
            QuantityAvailable = -1;
        }

        #endregion Constructors

        #region Private Fields

        /// <summary>
        /// Kept off the stream because the item comes from settings, not from saved state.
        /// </summary>
        [SerializeIgnore]
        private Item _item;

        #endregion Private Fields

        #region Public Properties

        /// <summary>The item this state belongs to</summary>
        internal Item Item { get => _item; set => _item = value; }

        /// <summary>
        /// The quantity available
        /// </summary>
        public int QuantityAvailable { get; set; }

        /// <summary>
        /// The quantity remaining
        /// </summary>
        public int QuantityRemaining
        {
            get
            {
                // Unlimited stock reports int.MaxValue so any quantity check against it passes.
                if (QuantityAvailable == -1)
                    return int.MaxValue;

                // Example: 10 available with 3 sold leaves 7; over-selling gives a negative
                // result.
                return QuantityAvailable - QuantitySold;
            }
        }

        /// <summary>
        /// The quantity sold
        /// </summary>
        public int QuantitySold { get; set; }
        /// <summary>
        /// Whether the item is unavailable
        /// </summary>
        public bool Unavailable { get; set; }

        #endregion Public Properties

        #region Serialization

        /// <summary>
        /// Read the state object from the socket interface.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Order must match Write: available, sold, unavailable flag.
            QuantityAvailable = reader.ReadInt32();
            QuantitySold = reader.ReadInt32();
            Unavailable = reader.ReadBoolean();
        }

        /// <summary>
        /// Write the state object to the socket interface.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(QuantityAvailable);
            writer.WriteInt32(QuantitySold);
            writer.WriteBoolean(Unavailable);
        }

        #endregion Serialization
    }
}
