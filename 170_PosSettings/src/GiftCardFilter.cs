/*
 * Describes a named gift card filter: a Bottom and Top value pair, a filter type, an optional
 * validity date window and the locations it applies to. Read and Write stream these after the base
 * data, with the type as one byte and the locations as an Int32 count followed by that many
 * GiftCardFilterLocation objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract()]
	public class GiftCardFilter : NamedSettingsObject
	{
		/// <summary>
		/// Bottom and Top are unsigned 64-bit values, and nothing here requires Bottom to be at
		/// most Top.
		/// </summary>
		private ulong _bottom;
		private ulong _top;
		private GiftCardFilterType _type;
		private DateTime? _validEndDate;
		private DateTime? _validStartDate;

    [DataMember]
		public ulong Bottom
		{
			get { return _bottom; }
			set { SetProperty(ref _bottom, value, nameof(Bottom)); }
		}

    [DataMember]
		public ulong Top
		{
			get { return _top; }
			set { SetProperty(ref _top, value, nameof(Top)); }
		}

    [DataMember]
		public GiftCardFilterType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value, nameof(Type)); }
		}

    [DataMember]
		public DateTime? ValidEndDate
		{
			get { return _validEndDate; }
			set { SetProperty(ref _validEndDate, value, nameof(ValidEndDate)); }
		}

    [DataMember]
		public DateTime? ValidStartDate
		{
			get { return _validStartDate; }
			set { SetProperty(ref _validStartDate, value, nameof(ValidStartDate)); }
		}

    [DataMember]
		public List<GiftCardFilterLocation> ValidLocations { get; set; }

		public GiftCardFilter()
		{
			ValidLocations = new List<GiftCardFilterLocation>();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_bottom						= reader.ReadUInt64();
			_top						= reader.ReadUInt64();
			// The byte is cast without a check, so an unknown value gives a GiftCardFilterType
			// with no named member; Write keeps only the enum's low byte.
			_type						= (GiftCardFilterType)reader.ReadByte();
			// The end date comes before the start date in the stream, matching Write; swapping
			// only one side would exchange the two dates on reading.
			_validEndDate				= reader.ReadDateTimeNull();
			_validStartDate				= reader.ReadDateTimeNull();
			int locationCount = reader.ReadInt32();
			ValidLocations = new List<GiftCardFilterLocation>(locationCount);
			for (var i = 0; i < locationCount; i++)
			{
				var giftCardFilterLocation = reader.ReadObject<GiftCardFilterLocation>();
				ValidLocations.Add(giftCardFilterLocation);
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteUInt64(_bottom);
			writer.WriteUInt64(_top);
			writer.WriteByte((byte)_type);
			writer.WriteDateTimeNull(_validEndDate);
			writer.WriteDateTimeNull(_validStartDate);
			writer.WriteInt32(ValidLocations.Count);
			foreach (GiftCardFilterLocation item in ValidLocations)
			{
				writer.WriteObject(item);
			}
		}
	}
}
