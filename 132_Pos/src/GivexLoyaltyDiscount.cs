/*
 * Links a discount, found by DiscountId, to the points it is worth, with its own Id as the unique
 * key. It writes the three fields by position in binary and by element name in XML, in the same
 * alphabetical order in both.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class GivexLoyaltyDiscount : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        #region Properties

        public int DiscountId { get; set; }
		public int Id { get; set; }
		public decimal PointValue { get; set; }

        #endregion

		#region ISerialize Members

		/// <summary>
		/// The read order has to mirror Write, since binary fields carry no names.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			DiscountId = reader.ReadInt32();
			Id = reader.ReadInt32();
			PointValue = reader.ReadDecimal();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(DiscountId);
			writer.WriteInt32(Id);
			writer.WriteDecimal(PointValue);
		}

		#endregion

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			DiscountId = reader.ReadInt32("DiscountId", DiscountId);
			Id = reader.ReadInt32("Id", Id);
			PointValue = reader.ReadDecimal("PointValue", PointValue);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteInt32("DiscountId", DiscountId);
			writer.WriteInt32("Id", Id);
			writer.WriteDecimal("PointValue", PointValue);
		}

		#endregion
	}
}
