#region

using System;
using Syrator.Foundation;

#endregion

namespace Pos
{
    /// <summary>
    ///     Represents pizza-specific POS settings.
    /// </summary>
    /// <seealso cref="PosOptions.PizzaOptions">PosOptions.PizzaOptions</seealso>
    [Serializable]
    public class PizzaOptions : ISerialize, IXmlSerialize
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the id of the item to be automatically added to a pizza order for the left-hand side of a half/half
        ///     pizza.
        /// </summary>
        public int LeftHalfItemId { get; set; }

        /// <summary>
        ///     Gets or sets the id of the item to be automatically added to a pizza order for the right-hand side of a half/half
        ///     pizza.
        /// </summary>
        public int RightHalfItemId { get; set; }

        /// <summary>
        ///     Gets or sets the id of the item group to be automatically added to a pizza order for specifying the pizza
        ///     options.
        /// </summary>
        /// <remarks>
        ///     This item group should refer to a group of modifiers (one per category, such as
        ///     <see cref="ItemDefinition.CategoryId">size, style, and sauce</see>). This modifier group will then be
        ///     automatically viewable and changeable by employees when the voice application reads back a pizza order or the
        ///     employee visits the corresponding entry in the
        ///     <see cref="OrderDetailsPosPresenter.LastAddedItems">Most Recently Added Items</see> list in the POS application.
        /// </remarks>
        public int PizzaItemGroupId { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Positional binary layout of three ints; the order must match Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            LeftHalfItemId = reader.ReadInt32();
            RightHalfItemId = reader.ReadInt32();
            PizzaItemGroupId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(LeftHalfItemId);
            writer.WriteInt32(RightHalfItemId);
            writer.WriteInt32(PizzaItemGroupId);
        }

        /// <summary>
        /// An element missing from the XML keeps the id already held, which is 0 for a new object.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            LeftHalfItemId = reader.ReadInt32("LeftHalfItemId", LeftHalfItemId);
            RightHalfItemId = reader.ReadInt32("RightHalfItemId", RightHalfItemId);
            PizzaItemGroupId = reader.ReadInt32("PizzaItemGroupId", PizzaItemGroupId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("LeftHalfItemId", LeftHalfItemId);
            writer.WriteInt32("RightHalfItemId", RightHalfItemId);
            writer.WriteInt32("PizzaItemGroupId", PizzaItemGroupId);
        }

        #endregion
    }
}
