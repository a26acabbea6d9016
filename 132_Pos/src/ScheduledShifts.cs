/*
 * A list of shifts with binary and XML round-tripping, plus a helper that picks the shift that
 * applies to the current time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class ScheduledShifts : List<ScheduledShift>, ISerialize, IXmlSerialize
	{
		public ScheduledShifts() : base()
		{ }

		public ScheduledShifts(IEnumerable<ScheduledShift> shifts) : base(shifts)
		{ }

		/// <summary>
		/// Sorts by EndTime and returns the earliest shift that ends after the current local time.
		/// If all have ended it returns the one that ended last, and on an empty list it returns
		/// null. For example, with shifts ending at 10:00 and 14:00, both 12:00 and 15:00 give the
		/// 14:00 shift.
		/// </summary>
		public ScheduledShift GetBestShiftForCurrentTime()
		{
			var byEndTime = this.OrderBy(x => x.EndTime);

			return byEndTime.FirstOrDefault(i => i.EndTime > DateTime.Now)
				?? byEndTime.LastOrDefault();
		}

		#region ISerializable Members

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Presizes to the stored count so the Add calls below do not regrow the list.
			Capacity = count;
			for (int i = 0; i < count; ++i)
			{
				ScheduledShift item = reader.ReadObject<ScheduledShift>();
				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				writer.WriteObject(item);
			}
		}

		#endregion

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems<ScheduledShift>("ScheduledShift", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems<ScheduledShift>("ScheduledShift", this);
		}

		#endregion
	}
}
