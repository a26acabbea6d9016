/*
 * Holds one weighted link between a brand id and an id. It is stored either as a fixed-order
 * binary record or as named XML values.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class BrandAllocation : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		public int BrandId { get; set; }

		public int Id { get; set; }

		public decimal Weight { get; set; }

		/// <summary>
		/// Read must consume the values in the order that Write emits them (BrandId, Id, Weight),
		/// or every later value in the stream is misread.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			BrandId = reader.ReadInt32();
			Id = reader.ReadInt32();
			Weight = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(BrandId);
			writer.WriteInt32(Id);
			writer.WriteDecimal(Weight);
		}

		/// <summary>
		/// Each XML value falls back to the property's current value when its element is absent, so
		/// a missing element leaves that property unchanged.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			BrandId = reader.ReadInt32("BrandId", BrandId);
			Id = reader.ReadInt32("Id", Id);
			Weight = reader.ReadDecimal("Weight", Weight);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32("BrandId", BrandId);
			writer.WriteInt32("Id", Id);
			writer.WriteDecimal("Weight", Weight);
		}
	}
}
