using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	/// <summary>Describes a graphical item for display. [Serializable]</summary>
	[System.Serializable]
	public class GraphicalDisplayImageItem : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		/// <summary>Constructor.</summary>
		public GraphicalDisplayImageItem()
		{
			// ImageIds starts as an empty list, so a new item does not carry a null list before it
			// is read.
			ImageIds = new IdList();
		}

		#region Properties ...............................

		/// <summary>Graphical display day part identifier.</summary>
		/// <remarks>Used to reference a <see cref="Pos.GraphicalDisplayDayPart"/> object.</remarks>
        public int DayPartId { get; set; }

		/// <summary>Identifier.</summary>
		/// <remarks>Used to reference this object directly or via an perspective object.</remarks>
		public int Id { get; set; }

		/// <summary>List of image IDs that this item can show.</summary>
		public IdList ImageIds { get; set; }
		
		#endregion

        #region isUSBE Memory Methods ................

        void ISerialize.Read(IReader reader)
        {
            // Fields are read in the fixed order DayPartId, Id, ImageIds with no names in the
            // stream. Write must keep exactly this order.
            DayPartId = reader.ReadInt32();
            Id = reader.ReadInt32();
            ImageIds = reader.ReadObject<IdList>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(DayPartId);
            writer.WriteInt32(Id);
            writer.WriteObject(ImageIds);
        }

        #endregion

        #region Xml Methods ...........................

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each XML read passes the current value as its default. A missing element therefore
            // leaves that property as it was.
            DayPartId = reader.ReadInt32("DayPartId", DayPartId);
            Id = reader.ReadInt32("Id", Id);
            // The current list is the fallback, so a missing ImageIds element keeps the existing
            // list, including the empty one set in the constructor.
            ImageIds = reader.ReadInt32List<IdList>("ImageIds", "ImageId", ImageIds);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("DayPartId", DayPartId);
            writer.WriteInt32("Id", Id);
            writer.WriteInt32List("ImageIds", "ImageId", ImageIds);
        }

        #endregion
	}
}
