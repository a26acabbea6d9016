/*
 * Holds one modifier group's settings: its byte limits, its flags, its display name, its list of
 * items and its list of price tiers. Each property stores into its own field through the base
 * SetProperty. Read and Write move the same fields through the binary reader and writer. Write
 * emits the base fields and then these fields in declaration order, and Read consumes that exact
 * sequence. Adding, removing or reordering a field therefore needs the same change in both
 * methods, or later fields are read from the wrong bytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A group of modifier items with its limits and price tiers.
	/// </summary>
	[DataContract]
	public class ModifierGroup : NamedSettingsObject
	{
		private bool _allowSubstitutionAcrossGroups;
		private string _displayName;
		/// <summary>
		/// Free, Maximum and Minimum are bytes, so each is limited to 0–255 and takes one byte in
		/// the stream.
		/// </summary>
		private byte _free;
		private bool _isFlowRequired;
		/// <summary>
		/// The list starts empty, so a group built in code never has a null Items list; Read swaps
		/// in the list it reads and does not fill this one.
		/// </summary>
		private List<ModifierGroupItem> _items = new List<ModifierGroupItem>();
		private byte _maximum;
		private byte _minimum;
		private List<ModifierGroupPriceTier> _priceTiers = new List<ModifierGroupPriceTier>();
		private bool _useTieredPricing;

		[DataMember]
		public bool AllowSubstitutionAcrossGroups
		{
			get { return _allowSubstitutionAcrossGroups; }
			set { SetProperty(ref _allowSubstitutionAcrossGroups, value); }
		}

		[DataMember]
		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value); }
		}

		[DataMember]
		public byte Free
		{
			get { return _free; }
			set { SetProperty(ref _free, value); }
		}

		[DataMember]
		public bool IsFlowRequired
		{
			get { return _isFlowRequired; }
			set { SetProperty(ref _isFlowRequired, value); }
		}

		[DataMember]
		public List<ModifierGroupItem> Items
		{
			get { return _items; }
			set { SetProperty(ref _items, value); }
		}

		[DataMember]
		public byte Maximum
		{
			get { return _maximum; }
			set { SetProperty(ref _maximum, value); }
		}

		[DataMember]
		public byte Minimum
		{
			get { return _minimum; }
			set { SetProperty(ref _minimum, value); }
		}

		[DataMember]
		public List<ModifierGroupPriceTier> PriceTiers
		{
			get { return _priceTiers; }
			set { SetProperty(ref _priceTiers, value); }
		}

		[DataMember]
		public bool UseTieredPricing
		{
			get { return _useTieredPricing; }
			set { SetProperty(ref _useTieredPricing, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// The base fields come first in the stream, so this call must stay ahead of the field
			// reads.
			base.Read(reader);
			_allowSubstitutionAcrossGroups = reader.ReadBoolean();
			// ReadStringNull pairs with WriteStringNull, so a null display name comes back as null
			// and not as some other value.
			_displayName = reader.ReadStringNull();
			_free = reader.ReadByte();
			_isFlowRequired = reader.ReadBoolean();
			// The list read here replaces the existing instance, so references to the old Items
			// list held elsewhere no longer reflect this group after a Read.
			_items = reader.ReadObjectList<ModifierGroupItem>();
			_maximum = reader.ReadByte();
			_minimum = reader.ReadByte();
			_priceTiers = reader.ReadObjectList<ModifierGroupPriceTier>();
			// The flag is read last because Write emits it last.
			_useTieredPricing = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_allowSubstitutionAcrossGroups);
			writer.WriteStringNull(_displayName);
			writer.WriteByte(_free);
			writer.WriteBoolean(_isFlowRequired);
			writer.WriteObjectList(_items);
			writer.WriteByte(_maximum);
			writer.WriteByte(_minimum);
			writer.WriteObjectList(_priceTiers);
			writer.WriteBoolean(_useTieredPricing);
		}
	}
}
