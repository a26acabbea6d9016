/*
 * Four list types, for daily discount, donation, promotion and surcharge details, share one binary
 * layout: an Int32 element count, then each element in list order via WriteObject. Read mirrors
 * Write: it takes the count, presizes Capacity, then reads that many elements with ReadObject and
 * appends each one. The element type read must match the type written at that position.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
	/// <summary>
	/// Read appends to whatever the list already holds, so on a freshly constructed list the result
	/// has exactly the serialized number of elements.
	/// </summary>
	public sealed class DailyDiscountDetails : List<DailyDiscountDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Int32 count = reader.ReadInt32();
			// Presizing avoids regrowth while adding. A negative count makes the Capacity setter
			// throw ArgumentOutOfRangeException before any element is read.
			Capacity = count;
			for (Int32 index = 0; index < count; index++)
			{
				var detail = reader.ReadObject<DailyDiscountDetail>();
				Add(detail);
			}
		}

		/// <summary>
		/// The count goes first so Read knows how many ReadObject calls to make. An empty list
		/// writes only the Int32 zero.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			// Write number of elements in list
			writer.WriteInt32(Count);

			// Write all details
			foreach (DailyDiscountDetail detail in this)
			{
				writer.WriteObject(detail);
			}
		}

		#endregion
	}

	public sealed class DailyDonationDetails : List<DailyDonationDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Int32 count = reader.ReadInt32();
			Capacity = count;
			for (Int32 index = 0; index < count; index++)
			{
				var detail = reader.ReadObject<DailyDonationDetail>();
				Add(detail);	
			}	
		}

		void ISerialize.Write(IWriter writer)
		{
			// Write number of elements in list
			writer.WriteInt32(Count);

			// Write all details
			foreach (DailyDonationDetail detail in this)
			{
				writer.WriteObject(detail);
			}
		}

		#endregion
	}

	public sealed class DailyPromotionDetails : List<DailyPromotionDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Int32 count = reader.ReadInt32();
			Capacity = count;
			for (Int32 index = 0; index < count; index++)
			{
				var detail = reader.ReadObject<DailyPromotionDetail>();
				Add(detail);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Write number of elements in list
			writer.WriteInt32(Count);

			// Write all details
			foreach (DailyPromotionDetail detail in this)
			{
				writer.WriteObject(detail);
			}
		}

		#endregion
	}

	public sealed class DailySurchargeDetails : List<DailySurchargeDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Int32 count = reader.ReadInt32();
			Capacity = count;
			for (Int32 index = 0; index < count; index++)
			{
				var detail = reader.ReadObject<DailySurchargeDetail>();
				Add(detail);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Write number of elements in list
			writer.WriteInt32(Count);

			// Write all details
			foreach (DailySurchargeDetail detail in this)
			{
				writer.WriteObject(detail);
			}
		}

		#endregion
	}
}
