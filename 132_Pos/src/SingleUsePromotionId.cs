/*
 * Pairs an optional external id with an optional promotion id. It has no XML form. In binary, both
 * nullable ints are written and read in one order, so null values survive the round trip.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable, XmlSerializeIgnore]
	public class SingleUsePromotionId : ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			ExternalId = reader.ReadInt32Null();
			PromotionId = reader.ReadInt32Null();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32Null(ExternalId);
			writer.WriteInt32Null(PromotionId);
		}

		#endregion

		#region Properties

		[SerializeNull]
		public int? ExternalId { get; set; }

		[SerializeNull]
		public int? PromotionId { get; set; }

		#endregion
	}
}
