/*
 * Describes a dining table of a section: its seat capacity, cover range, active flag, optional
 * section id and shape. Read and Write stream these after the base fields in a fixed shared order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A table of a section.
	/// </summary>
	[DataContract]
	public class Table : NamedSettingsObject
	{
		/// <summary>
		/// Capacity is a byte (0 to 255) while the cover bounds are shorts, so the two are kept at
		/// different widths.
		/// </summary>
		private byte _capacity;
		private bool _isActive;
		private short _maximumCovers;
		private short _minimumCovers;
		/// <summary>
		/// Nullable, so a table need not belong to a section. The Int32Null pair carries the
		/// missing case.
		/// </summary>
		private int? _sectionId;
		private TableShape _shape;

		[DataMember]
		public byte Capacity
		{
			get { return _capacity; }
			set { SetProperty(ref _capacity, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public short MaximumCovers
		{
			get { return _maximumCovers; }
			set { SetProperty(ref _maximumCovers, value); }
		}

		[DataMember]
		public short MinimumCovers
		{
			get { return _minimumCovers; }
			set { SetProperty(ref _minimumCovers, value); }
		}

		[DataMember]
		public int? SectionId
		{
			get { return _sectionId; }
			set { SetProperty(ref _sectionId, value); }
		}

		[DataMember]
		public TableShape Shape
		{
			get { return _shape; }
			set { SetProperty(ref _shape, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_capacity = reader.ReadByte();
			_isActive = reader.ReadBoolean();
			_maximumCovers = reader.ReadInt16();
			_minimumCovers = reader.ReadInt16();
			_sectionId = reader.ReadInt32Null();
			// Shape travels as one byte and is cast back to TableShape without a range check.
			_shape = (TableShape)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte(_capacity);
			writer.WriteBoolean(_isActive);
			writer.WriteInt16(_maximumCovers);
			writer.WriteInt16(_minimumCovers);
			writer.WriteInt32Null(_sectionId);
			writer.WriteByte((byte)_shape);
		}
	}
}
