/*
 * A list of revenue-center rows serialized as an Int32 count followed by each row. Read presizes
 * Capacity to that count and then appends, so a negative count throws from the Capacity setter.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
	public sealed class DailyRevenueCenterDetails : List<DailyRevenueCenterDetail>, ISerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			Int32 count = reader.ReadInt32();
			Capacity = count;
			for (Int32 index = 0; index < count; index++)
			{
				var detail = reader.ReadObject<DailyRevenueCenterDetail>();
				Add(detail);	
			}	
		}

		void ISerialize.Write(IWriter writer)
		{
			// Write number of elements in list
			writer.WriteInt32(Count);

			// Write all details
			foreach (DailyRevenueCenterDetail detail in this)
			{
				writer.WriteObject(detail);
			}
		}

		#endregion
	}
}
