using System;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Represents a promotion code that can only be used once.
	/// </summary>
	[XmlSerializeIgnore]
	public class SingleUsePromotionCode : ISerialize
	{
		/// <summary>
		/// String to match in order to redeem the Promotion.
		/// </summary>
		public string Code { get; set; }

		/// <summary>
		/// Has this code been deleted?
		/// </summary>
		public bool Deleted { get; set; }

		/// <summary>
		/// Id of this code.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Promotion to which this code belongs.
		/// </summary>
		public int PromotionId { get; set; }

		/// <summary>
		/// Has this code been redeemed already?
		/// </summary>
		public bool Redeemed { get; set; }

		#region ISerialize
		/// <summary>
		/// Binary order is Code, Deleted, Id, PromotionId, Redeemed; Write must match it field for
		/// field.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Code = reader.ReadString();
			Deleted = reader.ReadBoolean();
			Id = reader.ReadInt32();
			PromotionId = reader.ReadInt32();
			Redeemed = reader.ReadBoolean();
		}

		/// <summary>
		/// Both flags are persisted, so redeemed or deleted codes survive a round trip.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Code);
			writer.WriteBoolean(Deleted);
			writer.WriteInt32(Id);
			writer.WriteInt32(PromotionId);
			writer.WriteBoolean(Redeemed);
		}
		#endregion
	}
}
