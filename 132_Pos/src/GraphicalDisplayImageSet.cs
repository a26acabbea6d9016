/*
 * Pairs a list of display image items with the order in which to show them, and serializes both as
 * binary and XML. The constructor creates an empty item list, which XML Read passes as the
 * fallback for the "Items" element.
 */
using Syrator.Foundation;

namespace Pos
{
	/// <summary>Graphical display image set. [Serializable]</summary>
	[System.Serializable]
	public class GraphicalDisplayImageSet : ISerialize, IXmlSerialize
	{
		/// <summary>Constructor.</summary>
		public GraphicalDisplayImageSet()
		{
			this.Items = new GraphicalDisplayImageItems();
		}

        #region Properties ................................
		
		/// <summary>List of graphical item objects. [Required]</summary>
		public GraphicalDisplayImageItems Items { get; set; }

		/// <summary>Order in which images in the list should be shown.</summary>
		[XmlSerializeDefault("ImageOrderType.Sequential")]
		public ImageOrderType OrderType { get; set; }
        
        #endregion

        #region isUSBE Memory Methods ................

        void ISerialize.Read(IReader reader)
        {
            Items = reader.ReadObject<GraphicalDisplayImageItems>();
            // The order type travels as a single byte, so its enum values must fit in 0 to 255;
            // Write casts the same way.
            OrderType = (ImageOrderType)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Items);
            writer.WriteByte((byte)OrderType);
        }

        #endregion

        #region Xml Methods ............................

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Items are "Item" children inside an "Items" element. OrderType falls back to
            // Sequential, the same default Write passes.
            Items = reader.ReadObjectList<GraphicalDisplayImageItems, GraphicalDisplayImageItem>("Items", "Item", Items, XmlReadListOptions.None);
            OrderType = reader.ReadEnum<ImageOrderType>("OrderType", ImageOrderType.Sequential);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectList("Items", "Item", Items);
            writer.WriteEnum("OrderType", OrderType, ImageOrderType.Sequential);
        }

		#endregion
	}
}
