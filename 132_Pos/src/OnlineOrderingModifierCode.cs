using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	/// <summary>Represents a modifier code (e.g. no, add, extra).</summary>
	[System.Serializable]
	public class OnlineOrderingModifierCode : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		#region Properties ...............................

		/// <summary>Identifier.</summary>
		/// <remarks>Used to reference this object directly or via an perspective object.</remarks>
        public int Id { get; set; }

		/// <summary>Item modifier code identifier.</summary>
		/// <remarks>Used to reference a <see cref="Pos.ModifierCode"/> object.</remarks>
        public int ModifierCodeId { get; set; }

		/// <summary>Integer position of this code in a list of codes.</summary>
        public int Position { get; set; }
		
		#endregion

        #region isUSBE Memory Methods ................

        void ISerialize.Read(IReader reader)
        {
            // Binary order is Id, ModifierCodeId, Position. It must match Write, because the
            // stream holds no field names.
            Id = reader.ReadInt32();
            ModifierCodeId = reader.ReadInt32();
            Position = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32(ModifierCodeId);
            writer.WriteInt32(Position);
        }

        #endregion

        #region Xml Methods ...........................

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Missing XML elements leave the current values unchanged, because each current value
            // is passed as the default.
            Id = reader.ReadInt32("Id", Id);
            ModifierCodeId = reader.ReadInt32("ModifierCodeId", ModifierCodeId);
            // Position orders this code within its list. Nothing here checks it for duplicates or
            // gaps.
            Position = reader.ReadInt32("Position", Position);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("ModifierCodeId", ModifierCodeId);
            writer.WriteInt32("Position", Position);
        }

        #endregion
	}
}
