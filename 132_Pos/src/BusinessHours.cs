/*
 * Holds a location's weekly opening ranges, each one a weekday with an open and a close time, plus
 * the list type that stores them. Both types write themselves to a binary stream and to XML. The
 * list writes its count and then each range as a nested object, and reads them back the same way.
 * In XML it hands the work to the reader and writer list-item helpers under the "BusinessHour"
 * element name. GetNextId gives new ranges an id one above the largest id in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class BusinessHourRange: ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		public DayOfWeek DayOfWeek { get; set; }
		public int Id { get; set; }

		[XmlSerializeTime]
		public DateTime OpenTime { get; set; }

		[XmlSerializeTime]
		public DateTime CloseTime { get; set; }

		public BusinessHourRange()
		{
		}

		public BusinessHourRange(DayOfWeek dayOfWeek, DateTime openTime, DateTime closeTime)
		{
			DayOfWeek = dayOfWeek;
			OpenTime = openTime;
			CloseTime = closeTime;
		}

		#region ISerialize implementation

		void ISerialize.Read(IReader reader)
		{
			// The binary order is day as an int32, then id, open time and close time, and it must
			// stay the same as in the binary Write below.
			DayOfWeek = (DayOfWeek)reader.ReadInt32();
			Id = reader.ReadInt32();
			OpenTime = reader.ReadDateTime();
			CloseTime = reader.ReadDateTime();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32((int)DayOfWeek);
			writer.WriteInt32(Id);
			writer.WriteDateTime(OpenTime);
			writer.WriteDateTime(CloseTime);
		}

		#endregion

		#region IXmlSerialize implementation

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each XML field passes its current value as the fallback, so a missing element leaves
			// the property as it was.
			DayOfWeek = reader.ReadEnum<DayOfWeek>("DayOfWeek", DayOfWeek);
			Id = reader.ReadInt32("Id", Id);
			OpenTime = reader.ReadTime("OpenTime", OpenTime);
			CloseTime = reader.ReadTime("CloseTime", CloseTime);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteEnum("DayOfWeek", DayOfWeek);
			writer.WriteInt32("Id", Id);
			writer.WriteTime("OpenTime", OpenTime);
			writer.WriteTime("CloseTime", CloseTime);
		}

		#endregion
	}

	[Serializable]
	[XmlSerializeKey("DayOfWeek")]
	public class BusinessHours : List<BusinessHourRange>, ISerialize, IXmlSerialize
	{
		public int GetNextId()
		{
			// An empty list gives 1, and ids 3 and 7 give 8. Gaps left by removed ranges are never
			// reused.
			return (Count == 0 ? 0 : this.Max(i => i.Id)) + 1;
		}

		#region ISerialize implementation

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Read appends to whatever the list already holds. If it already holds more than count
			// items, setting Capacity this low throws ArgumentOutOfRangeException.
			Capacity = count;
			for (int i = 0; i < count; i++)
			{
				var item = reader.ReadObject<BusinessHourRange>();
				Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// The count prefix is what tells the binary Read how many nested objects follow.
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				writer.WriteObject(item);
			}
		}

		#endregion

		#region IXmlSerialize implementation

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems("BusinessHour", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems("BusinessHour", this);
		}

		#endregion
	}
}
