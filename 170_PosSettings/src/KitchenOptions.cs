/*
 * Holds how kitchen screens and printers treat orders: out-of-order vehicle conditions, showing
 * and bumping unsent orders, consolidation of like items and modifier codes, sequencing and
 * priority rules, expo handling of out-of-sequence orders, item colors, kitchen sounds, and a
 * nested ExternalKitchenOptions object. Setters go through SetProperty. Read and Write append
 * sixteen values after the owned base object's data. They mix plain values, enums cast to a byte,
 * and nested objects, and the field order in both methods defines the stream.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// How the kitchen screens and printers treat orders, and the sounds they play.
	/// </summary>
	[DataContract]
	public class KitchenOptions : OwnedSettingsObject
	{
		/// <summary>
		/// This field and _firstVehicleOutOfOrderViewCondition are read and written with the
		/// ObjectNull calls, while _externalKitchen uses plain ReadObject and WriteObject.
		/// </summary>
		private AdditionalVehiclesOutOfOrderCondition _additionalVehiclesOutOfOrderViewCondition;
		private bool _canBumpUnsentOrders;
		private bool _consolidateLikeItems;
		private bool _consolidateLikeModifierCodes;
		/// <summary>
		/// Created up front, so a new KitchenOptions already has a nested external kitchen object;
		/// Read replaces it with the object ReadObject returns.
		/// </summary>
		private ExternalKitchenOptions _externalKitchen = new ExternalKitchenOptions();
		private FirstVehicleOutOfOrderCondition _firstVehicleOutOfOrderViewCondition;
		/// <summary>
		/// Starts empty; Read replaces it with the list it reads.
		/// </summary>
		private List<KitchenSound> _kitchenSounds = new List<KitchenSound>();
		/// <summary>
		/// Stored as a single byte in Read and Write, as is _prioritizeSubsequentItems, so only
		/// enum values 0 to 255 round-trip.
		/// </summary>
		private OrderSequencingTypes _orderSequencing;
		private bool _prioritizeExpediterOnlyOrders;
		private PrioritizeSubsequentItems _prioritizeSubsequentItems;
		private bool _prioritizeSubsequentSends;
		private bool _rearrangeOutOfSequenceOrdersOnExpo;
		private bool _showUnsentOrders;
		/// <summary>
		/// The only string field; it goes through WriteStringNull and ReadStringNull.
		/// </summary>
		private string _subsequentSendTextIndication;
		private bool _useItemColors;
		private bool _visuallyIdentifyOutOfSequenceOrdersOnExpo;

		[DataMember]
		public AdditionalVehiclesOutOfOrderCondition AdditionalVehiclesOutOfOrderViewCondition
		{
			get { return _additionalVehiclesOutOfOrderViewCondition; }
			set { SetProperty(ref _additionalVehiclesOutOfOrderViewCondition, value); }
		}

		[DataMember]
		public bool CanBumpUnsentOrders
		{
			get { return _canBumpUnsentOrders; }
			set { SetProperty(ref _canBumpUnsentOrders, value); }
		}

		[DataMember]
		public bool ConsolidateLikeItems
		{
			get { return _consolidateLikeItems; }
			set { SetProperty(ref _consolidateLikeItems, value); }
		}

		[DataMember]
		public bool ConsolidateLikeModifierCodes
		{
			get { return _consolidateLikeModifierCodes; }
			set { SetProperty(ref _consolidateLikeModifierCodes, value); }
		}

		[DataMember]
		public ExternalKitchenOptions ExternalKitchen
		{
			get { return _externalKitchen; }
			set { SetProperty(ref _externalKitchen, value); }
		}

		[DataMember]
		public FirstVehicleOutOfOrderCondition FirstVehicleOutOfOrderViewCondition
		{
			get { return _firstVehicleOutOfOrderViewCondition; }
			set { SetProperty(ref _firstVehicleOutOfOrderViewCondition, value); }
		}

		[DataMember]
		public List<KitchenSound> KitchenSounds
		{
			get { return _kitchenSounds; }
			set { SetProperty(ref _kitchenSounds, value); }
		}

		[DataMember]
		public OrderSequencingTypes OrderSequencing
		{
			get { return _orderSequencing; }
			set { SetProperty(ref _orderSequencing, value); }
		}

		[DataMember]
		public bool PrioritizeExpediterOnlyOrders
		{
			get { return _prioritizeExpediterOnlyOrders; }
			set { SetProperty(ref _prioritizeExpediterOnlyOrders, value); }
		}

		[DataMember]
		public PrioritizeSubsequentItems PrioritizeSubsequentItems
		{
			get { return _prioritizeSubsequentItems; }
			set { SetProperty(ref _prioritizeSubsequentItems, value); }
		}

		[DataMember]
		public bool PrioritizeSubsequentSends
		{
			get { return _prioritizeSubsequentSends; }
			set { SetProperty(ref _prioritizeSubsequentSends, value); }
		}

		[DataMember]
		public bool RearrangeOutOfSequenceOrdersOnExpo
		{
			get { return _rearrangeOutOfSequenceOrdersOnExpo; }
			set { SetProperty(ref _rearrangeOutOfSequenceOrdersOnExpo, value); }
		}

		[DataMember]
		public bool ShowUnsentOrders
		{
			get { return _showUnsentOrders; }
			set { SetProperty(ref _showUnsentOrders, value); }
		}

		[DataMember]
		public string SubsequentSendTextIndication
		{
			get { return _subsequentSendTextIndication; }
			set { SetProperty(ref _subsequentSendTextIndication, value); }
		}

		[DataMember]
		public bool UseItemColors
		{
			get { return _useItemColors; }
			set { SetProperty(ref _useItemColors, value); }
		}

		[DataMember]
		public bool VisuallyIdentifyOutOfSequenceOrdersOnExpo
		{
			get { return _visuallyIdentifyOutOfSequenceOrdersOnExpo; }
			set { SetProperty(ref _visuallyIdentifyOutOfSequenceOrdersOnExpo, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Read walks the fields in the same order as Write: object-or-null, three booleans,
			// object, object-or-null, list, byte, boolean, byte, three booleans, string, two
			// booleans. Runs of adjacent booleans mean that reordering one method alone would
			// shuffle flags silently.
			_additionalVehiclesOutOfOrderViewCondition = reader.ReadObjectNull<AdditionalVehiclesOutOfOrderCondition>();
			_canBumpUnsentOrders = reader.ReadBoolean();
			_consolidateLikeItems = reader.ReadBoolean();
			_consolidateLikeModifierCodes = reader.ReadBoolean();
			// The nested object is read from the same reader between the consolidation flags and
			// the first vehicle condition, so its layout is part of this object's stream as well.
			_externalKitchen = reader.ReadObject<ExternalKitchenOptions>();
			_firstVehicleOutOfOrderViewCondition = reader.ReadObjectNull<FirstVehicleOutOfOrderCondition>();
			_kitchenSounds = reader.ReadObjectList<KitchenSound>();
			// The byte is cast straight to OrderSequencingTypes; C# does not check that it names a
			// defined member.
			_orderSequencing = (OrderSequencingTypes)reader.ReadByte();
			_prioritizeExpediterOnlyOrders = reader.ReadBoolean();
			_prioritizeSubsequentItems = (PrioritizeSubsequentItems)reader.ReadByte();
			_prioritizeSubsequentSends = reader.ReadBoolean();
			_rearrangeOutOfSequenceOrdersOnExpo = reader.ReadBoolean();
			_showUnsentOrders = reader.ReadBoolean();
			_subsequentSendTextIndication = reader.ReadStringNull();
			_useItemColors = reader.ReadBoolean();
			_visuallyIdentifyOutOfSequenceOrdersOnExpo = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			// Must keep exactly Read's sequence, including the byte casts on the two enums at the
			// matching positions.
			writer.WriteObjectNull(_additionalVehiclesOutOfOrderViewCondition);
			writer.WriteBoolean(_canBumpUnsentOrders);
			writer.WriteBoolean(_consolidateLikeItems);
			writer.WriteBoolean(_consolidateLikeModifierCodes);
			writer.WriteObject(_externalKitchen);
			writer.WriteObjectNull(_firstVehicleOutOfOrderViewCondition);
			writer.WriteObjectList(_kitchenSounds);
			writer.WriteByte((byte)_orderSequencing);
			writer.WriteBoolean(_prioritizeExpediterOnlyOrders);
			writer.WriteByte((byte)_prioritizeSubsequentItems);
			writer.WriteBoolean(_prioritizeSubsequentSends);
			writer.WriteBoolean(_rearrangeOutOfSequenceOrdersOnExpo);
			writer.WriteBoolean(_showUnsentOrders);
			writer.WriteStringNull(_subsequentSendTextIndication);
			writer.WriteBoolean(_useItemColors);
			writer.WriteBoolean(_visuallyIdentifyOutOfSequenceOrdersOnExpo);
		}
	}
}
