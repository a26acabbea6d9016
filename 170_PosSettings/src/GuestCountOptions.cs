/*
 * Holds how guests are counted for an order: whether a zero count is allowed, the counting method,
 * and a list of item group allocations. Read and Write append these three values after the owned
 * base object's data, in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// How the guests of an order are counted.
	/// </summary>
	[DataContract]
	public class GuestCountOptions : OwnedSettingsObject
	{
		private bool _allowZeroGuestCount;
		private GuestCountMethod _guestCountMethod;
		/// <summary>
		/// Starts as an empty list so a new instance can be filled by adding to it; Read replaces
		/// it with the list it reads.
		/// </summary>
		private List<ItemGroupAllocation> _itemGroupAllocations = new List<ItemGroupAllocation>();

		[DataMember]
		public bool AllowZeroGuestCount
		{
			get { return _allowZeroGuestCount; }
			set { SetProperty(ref _allowZeroGuestCount, value); }
		}

		[DataMember]
		public GuestCountMethod GuestCountMethod
		{
			get { return _guestCountMethod; }
			set { SetProperty(ref _guestCountMethod, value); }
		}

		[DataMember]
		public List<ItemGroupAllocation> ItemGroupAllocations
		{
			get { return _itemGroupAllocations; }
			set { SetProperty(ref _itemGroupAllocations, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_allowZeroGuestCount = reader.ReadBoolean();
			// The method enum is stored in one byte, so only values 0 to 255 round-trip; Write's
			// byte cast keeps just the low eight bits of anything larger.
			_guestCountMethod = (GuestCountMethod)reader.ReadByte();
			_itemGroupAllocations = reader.ReadObjectList<ItemGroupAllocation>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_allowZeroGuestCount);
			writer.WriteByte((byte)_guestCountMethod);
			writer.WriteObjectList(_itemGroupAllocations);
		}
	}
}
