/*
 * Keeps scheduled events keyed by integer id and converts them to and from a binary stream and
 * XML. The binary form is a count followed by each entry's key, a one-byte type tag and the event
 * body. EndOfDayEvent is the only subtype with a tag. The XML form uses ScheduledEvent's name/type
 * maps for subtypes and takes each key from the event's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class ScheduledEvents : Dictionary<int, ScheduledEvent>, ISerialize, IXmlSerialize
	{
		public ScheduledEvents() : base()
		{

		}
		public ScheduledEvents(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#region ISerializable Members

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				int key = reader.ReadInt32();
				ScheduledEvent value;
				byte xid = reader.ReadByte();
				// Tag 0 is the only tag Write emits. Any other tag throws, and entries already
				// added by earlier iterations stay in the dictionary.
				if (xid == 0)
				{
					value = reader.ReadObject<EndOfDayEvent>();
				}
				else
				{
					throw new InvalidDerivedTypeException();
				}

				// Dictionary.Add throws on a duplicate key, so a stream that repeats a key fails
				// at that entry.
				this.Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);
			foreach (var item in this)
			{
				var key = item.Key;
				writer.WriteInt32(key);
				var value = item.Value;
				if (value is EndOfDayEvent)
				{
					writer.WriteByte(0);
				}
				else
				{
					throw new InvalidDerivedTypeException();
				}

				writer.WriteObject(value);
			}
		}

		#endregion

		#region IXmlSerializable Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectTypedDictionaryItems<int, ScheduledEvent>("ScheduledEvent", k => k.Id, ScheduledEvent.XmlNameTypeMap, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectTypedDictionaryItems<int, ScheduledEvent>("ScheduledEvent", ScheduledEvent.XmlTypeNameMap, this);
		}

		#endregion
	}
}
