/*
 * Holds display settings: an on/off switch, a top and left position, whether to suggest the ideal
 * order, idle and active image sets, and an idle image duration. It reads and writes these through
 * explicit interface members for a binary stream and for XML. The binary form is purely
 * positional. The XML form names each field and falls back to the same defaults that the property
 * attributes declare.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class GraphicalDisplayOptions : ISerialize, IXmlSerialize
	{
		[XmlSerializeDefault("true")]
		public Boolean Enabled
		{
			get;
			set;
		}

		[XmlSerializeDefault("0")]
		public Int32 Top
		{
			get;
			set;
		}

		[XmlSerializeDefault("0")]
		public Int32 Left
		{
			get;
			set;
		}

		[XmlSerializeDefault("true")]
		public Boolean SuggestIdealOrder
		{
			get;
			set;
		}

		public GraphicalDisplayImageSet IdleImages
		{
			get;
			set;
		}

		public GraphicalDisplayImageSet ActiveImages
		{
			get;
			set;
		}

		[XmlSerializeDefault("0")]
		public int IdleImageDisplayDuration
		{
			get;
			set;
		}

		/// <summary>
		/// SuggestIdealOrder starts as true here, but Enabled is left false. An XML read with no
		/// Enabled element still yields true.
		/// </summary>
		public GraphicalDisplayOptions()
		{
			ActiveImages = new GraphicalDisplayImageSet();
			IdleImages = new GraphicalDisplayImageSet();
			SuggestIdealOrder = true;
		}

		#region ISerialize Members
		/// <summary>
		/// The binary layout has no names and no defaults, so this method must follow the order in
		/// Write field by field.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			this.Enabled = reader.ReadBoolean();
			this.Top = reader.ReadInt32();
			this.Left = reader.ReadInt32();
			this.SuggestIdealOrder = reader.ReadBoolean();
			this.IdleImages = reader.ReadObject<GraphicalDisplayImageSet>();
			this.ActiveImages = reader.ReadObject<GraphicalDisplayImageSet>();
			this.IdleImageDisplayDuration = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(this.Enabled);
			writer.WriteInt32(this.Top);
			writer.WriteInt32(this.Left);
			writer.WriteBoolean(this.SuggestIdealOrder);
			writer.WriteObject(this.IdleImages);
			writer.WriteObject(this.ActiveImages);
			writer.WriteInt32(this.IdleImageDisplayDuration);
		}
		#endregion

		#region IXmlSerialize Members
		/// <summary>
		/// The UseCustomerDisplays check runs after Enabled is read. So when a document carries
		/// both elements, the UseCustomerDisplays value wins.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			this.Enabled = reader.ReadBoolean("Enabled", true);
			this.Top = reader.ReadInt32("Top", 0);
			this.Left = reader.ReadInt32("Left", 0);
			this.SuggestIdealOrder = reader.ReadBoolean("SuggestIdealOrder", true);
			// The image sets fall back to the instances the constructor created when their
			// elements are missing.
			this.IdleImages = reader.ReadObject<GraphicalDisplayImageSet>("IdleImages", this.IdleImages);
			this.ActiveImages = reader.ReadObject<GraphicalDisplayImageSet>("ActiveImages", this.ActiveImages);
			this.IdleImageDisplayDuration = reader.ReadInt32("IdleImageDisplayDuration", 0);

			// Legacy Support
			if (reader.ReadString("UseCustomerDisplays", null) != null)
			{
				// Since Enabled is the new name for the old UseCustomerDisplays 
				this.Enabled = reader.ReadBoolean("UseCustomerDisplays", true);
			}
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			// Each write passes the same default that the read side uses, which keeps XML output
			// and input in step for Enabled, Top, Left, SuggestIdealOrder and the duration.
			writer.WriteBoolean("Enabled", this.Enabled, true);
			writer.WriteInt32("Top", this.Top, 0);
			writer.WriteInt32("Left", this.Left, 0);
			writer.WriteBoolean("SuggestIdealOrder", this.SuggestIdealOrder, true);
			writer.WriteObject<GraphicalDisplayImageSet>("IdleImages", this.IdleImages);
			writer.WriteObject<GraphicalDisplayImageSet>("ActiveImages", this.ActiveImages);
			writer.WriteInt32("IdleImageDisplayDuration", this.IdleImageDisplayDuration, 0);
		}
		#endregion
	}
}
