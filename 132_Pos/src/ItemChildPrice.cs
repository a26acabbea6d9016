/*
 * Links an Id and a ChildPriceId to a decimal Price, serialized as three fixed fields in binary
 * and as three named elements in XML.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class ItemChildPrice : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int ChildPriceId { get; set; }

        public int Id { get; set; }

        public decimal Price { get; set; }

        #region Implementation of ISerialize

        /// <summary>
        /// Same order as Write (ChildPriceId, Id, Price); changing either side alone misreads the
        /// stream.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            ChildPriceId = reader.ReadInt32();
            Id = reader.ReadInt32();
            Price = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(ChildPriceId);
            writer.WriteInt32(Id);
            writer.WriteDecimal(Price);
        }
        #endregion

        #region Implementation of IXmlSerialize

        /// <summary>
        /// Each missing element leaves its property unchanged, because the current value is passed
        /// as the fallback. Nothing here checks that ChildPriceId refers to an existing ChildPrice.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            ChildPriceId = reader.ReadInt32("ChildPriceId", ChildPriceId);
            Id = reader.ReadInt32("Id", Id);
            Price = reader.ReadDecimal("Price", Price);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("ChildPriceId", ChildPriceId);
            writer.WriteInt32("Id", Id);
            writer.WriteDecimal("Price", Price);
        }
        #endregion
    }
}
