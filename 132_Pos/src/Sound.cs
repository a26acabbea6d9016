/*
 * Defines a settings object that carries a byte payload and a creation time, plus an int-keyed
 * dictionary of such objects. Both use only binary serialization, and Sound is marked to be
 * skipped by XML serialization.
 */
using System;

namespace Pos
{
	[Serializable]
	[Syrator.Foundation.XmlSerializeIgnore]
	public class Sound : Pos.SettingsObjectBase
	{
		[Syrator.Foundation.SerializeNull]
		public byte[] Bytes { get; set; }

		[Syrator.Foundation.SerializeNull]
		public DateTime CreatedTime { get; set; }

		/// <summary>
		/// Base fields are read first, the same order Write uses, before the nullable byte array
		/// and the time.
		/// </summary>
		protected override void Read(Syrator.Foundation.IReader reader)
		{
			base.Read(reader);
			Bytes = reader.ReadByteArrayNull();
			// A null time in the stream becomes DateTime.MinValue because the property is not
			// nullable. When written back, MinValue is stored as a real value, not as null.
			CreatedTime = reader.ReadDateTimeNull() ?? DateTime.MinValue;
		}

		protected override void Write(Syrator.Foundation.IWriter writer)
		{
			base.Write(writer);
			writer.WriteByteArrayNull(Bytes);
			writer.WriteDateTimeNull(CreatedTime);
		}
	}

	[Serializable]
	public class Sounds : System.Collections.Generic.Dictionary<int, Pos.Sound>, Syrator.Foundation.ISerialize
	{
		public Sounds()
		{
		}

		public Sounds(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			var count = reader.ReadInt32();
			for (var i = 0; i < count; i++)
			{
				var k = reader.ReadInt32();
				// Add throws if the stream repeats a key.
				base.Add(k, reader.ReadObject<Sound>());
			}
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach (var item in this)
			{
				writer.WriteInt32(item.Key);
				writer.WriteObject(item.Value);
			}
		}
	}
}
