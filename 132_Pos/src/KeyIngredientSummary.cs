/*
 * Describes one key-ingredient summary cell: an id, the key ingredient it refers to, and its grid
 * row and column. It serializes as four binary ints or four named XML elements. The binary order
 * is Column, Id, KeyIngredientId, Row, and Read must consume the values in exactly that sequence.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class KeyIngredientSummary : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Column { get; set; }

        public int Id { get; set; }

        public int KeyIngredientId { get; set; }

        public int Row { get; set; }

        /// <summary>
        /// Reads four untagged ints, so any new field must take the same position in Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Column = reader.ReadInt32();

            Id = reader.ReadInt32();

            KeyIngredientId = reader.ReadInt32();

            Row = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Column);

            writer.WriteInt32(Id);

            writer.WriteInt32(KeyIngredientId);

            writer.WriteInt32(Row);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Column = reader.ReadInt32("Column", Column);

            Id = reader.ReadInt32("Id", Id);

            KeyIngredientId = reader.ReadInt32("KeyIngredientId", KeyIngredientId);

            Row = reader.ReadInt32("Row", Row);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Column", Column);

            writer.WriteInt32("Id", Id);

            writer.WriteInt32("KeyIngredientId", KeyIngredientId);

            writer.WriteInt32("Row", Row);
        }
    }
}
