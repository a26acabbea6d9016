using System;
using Syrator.Foundation;

namespace Pos
{
	/// <summary>
	/// Kitchen display settings. Several obsolete members are still read and written because the
	/// binary layout is positional and removing them would shift every later field.
	/// </summary>
	[Serializable]
	public class KitchenOptions : ISerialize, IXmlSerialize
	{
		public AdditionalVehiclesOutOfOrderCondition AdditionalVehiclesOutOfOrderViewCondition { get; set; }

		/// <summary>
		/// When <see langword="true"/> an order that has not been sent can be bumped, and <see langword="false"/> an order that has not been sent can not be bumped.
		/// </summary>
		[Obsolete]
		[XmlSerializeDefault("false")]
		public bool CanBumpUnsentOrders { get; set; }

		[Obsolete]
		[XmlSerializeDefault("true")]
		public bool ConsolidateLikeItems { get; set; }

		[XmlSerializeDefault("false")]
		public bool ConsolidateLikeModifierCodes { get; set; }

		public FirstVehicleOutOfOrderCondition FirstVehicleOutOfOrderViewCondition { get; set; }

		public KitchenSounds KitchenSounds { get; set; }

		/// <summary>
		/// When <see langword="false"/> an expo only order will be held until all other orders are complete.
		/// When <see langword="true"/> expo only orders will not be held and will mix in with other order display times on visual expo.
		/// </summary>
		[Obsolete("Replaced by OrderSequencing in 5.0h")]
		[XmlSerializeDefault("false")]
		public bool PrioritizeExpediterOnlyOrders { get; set; }

		/// <summary>
		/// When <see langword="true"/> the order of the item positions is changed on the cooks display, when a subsequent send is bumped.
		/// When <see langword="false"/> the order of the items remains the same on the cooks display, when a subsequent send is bumped.
		/// </summary>
		[Obsolete]
		[XmlSerializeDefault("false")]
		public bool PrioritizeSubsequentSends { get; set; }

		/// <summary>
		/// Indicates the display position of subsequent send items, and if item positions are changed/moved on a cook's display.
		/// </summary>
		[Obsolete]
		[XmlSerializeDefault("PrioritizeSubsequentItems.EndOfQueue")]
		public PrioritizeSubsequentItems PrioritizeSubsequentItems { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates whether unsent orders should be shown or only sent visual.
		/// </summary>
		[Obsolete]
		[XmlSerializeDefault("false")]
		public virtual bool ShowUnsentOrders { get; set; }

		[Obsolete]
		[SerializeNull]
		public string SubsequentSendTextIndication { get; set; }

		[XmlSerializeDefault("false")]
		public bool UseItemColors { get; set; }

		/// <summary>
		/// When <see langword="true"/> the out of sequence expo orders will be auto rearranged, and when <see langword="false"/> the operator will 
		/// be required to manually rearrange them.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool RearrangeOutOfSequenceOrdersOnExpo { get; set; }

		/// <summary>
		/// When <see langword="true"/> the out of sequence expo orders will be visually identified differently than the first expo order
		/// and the additional expo orders, and when <see langword="false"/> they will be identified as normal expo orders.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool VisuallyIdentifyOutOfSequenceOrdersOnExpo { get; set; }

		/// <summary>
		/// Configures how orders will be displayed (and sequenced) on a cook/expo display
		/// </summary>
		[XmlSerializeDefault("OrderSequencingTypes.None")]
		public OrderSequencingTypes OrderSequencing { get; set; }

		public KitchenOptions()
		{
			// A new instance consolidates like items unless stored data says otherwise; XML Read
			// also falls back to true.
			this.ConsolidateLikeItems = true; //Default to true for backwards compatibility
			this.ConsolidateLikeModifierCodes = false;
			// The nested objects are created here so a missing XML element leaves a usable
			// instance instead of null, since ReadObject is given the current value as its
			// fallback.
			this.KitchenSounds = new KitchenSounds();
			this.FirstVehicleOutOfOrderViewCondition = new FirstVehicleOutOfOrderCondition();
			this.AdditionalVehiclesOutOfOrderViewCondition = new AdditionalVehiclesOutOfOrderCondition();
		}

		void ISerialize.Read(IReader reader)
		{
			this.CanBumpUnsentOrders = reader.ReadBoolean();
			this.ConsolidateLikeItems = reader.ReadBoolean();
			this.ConsolidateLikeModifierCodes = reader.ReadBoolean();
			// KitchenSounds is a nested object between booleans; its own layout must stay stable
			// or every field after it is misread.
			this.KitchenSounds = reader.ReadObject<KitchenSounds>();
			this.PrioritizeExpediterOnlyOrders = reader.ReadBoolean();
			// Enums are stored as single bytes here, so PrioritizeSubsequentItems and
			// OrderSequencingTypes must stay within 0 to 255.
			this.PrioritizeSubsequentItems = (PrioritizeSubsequentItems)reader.ReadByte();
			this.PrioritizeSubsequentSends = reader.ReadBoolean();
			this.ShowUnsentOrders = reader.ReadBoolean();
			this.SubsequentSendTextIndication = reader.ReadStringNull();
			this.UseItemColors = reader.ReadBoolean();
			this.RearrangeOutOfSequenceOrdersOnExpo = reader.ReadBoolean();
			this.VisuallyIdentifyOutOfSequenceOrdersOnExpo = reader.ReadBoolean();
			// OrderSequencing and the two vehicle conditions were appended after the older fields;
			// new fields belong at the end of both Read and Write.
			this.OrderSequencing = (OrderSequencingTypes)reader.ReadByte();
			// In the binary form the additional-vehicles condition precedes the first-vehicle
			// condition, the reverse of their declaration order; Read and Write must agree.
			this.AdditionalVehiclesOutOfOrderViewCondition = reader.ReadObject<AdditionalVehiclesOutOfOrderCondition>();
			this.FirstVehicleOutOfOrderViewCondition = reader.ReadObject<FirstVehicleOutOfOrderCondition>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(this.CanBumpUnsentOrders);
			writer.WriteBoolean(this.ConsolidateLikeItems);
			writer.WriteBoolean(this.ConsolidateLikeModifierCodes);
			writer.WriteObject(this.KitchenSounds);
			writer.WriteBoolean(this.PrioritizeExpediterOnlyOrders);
			writer.WriteByte((byte)this.PrioritizeSubsequentItems);
			writer.WriteBoolean(this.PrioritizeSubsequentSends);
			writer.WriteBoolean(this.ShowUnsentOrders);
			writer.WriteStringNull(this.SubsequentSendTextIndication);
			writer.WriteBoolean(this.UseItemColors);
			writer.WriteBoolean(this.RearrangeOutOfSequenceOrdersOnExpo);
			writer.WriteBoolean(this.VisuallyIdentifyOutOfSequenceOrdersOnExpo);
			writer.WriteByte((byte)this.OrderSequencing);
			writer.WriteObject(this.AdditionalVehiclesOutOfOrderViewCondition);
			writer.WriteObject(this.FirstVehicleOutOfOrderViewCondition);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			this.CanBumpUnsentOrders = reader.ReadBoolean("CanBumpUnsentOrders", false);
			this.ConsolidateLikeItems = reader.ReadBoolean("ConsolidateLikeItems", true);
			this.ConsolidateLikeModifierCodes = reader.ReadBoolean("ConsolidateLikeModifierCodes", false);
			this.KitchenSounds = reader.ReadObject("KitchenSounds", this.KitchenSounds);
			this.PrioritizeExpediterOnlyOrders = reader.ReadBoolean("PrioritizeExpediterOnlyOrders", false);
			// EndOfQueue is the fallback for a missing element, matching the attribute default.
			this.PrioritizeSubsequentItems = reader.ReadEnum("PrioritizeSubsequentItems", PrioritizeSubsequentItems.EndOfQueue);
			this.PrioritizeSubsequentSends = reader.ReadBoolean("PrioritizeSubsequentSends", false);
			this.ShowUnsentOrders = reader.ReadBoolean("ShowUnsentOrders", false);
			this.SubsequentSendTextIndication = reader.ReadString("SubsequentSendTextIndication", this.SubsequentSendTextIndication);
			this.UseItemColors = reader.ReadBoolean("UseItemColors", false);
			this.RearrangeOutOfSequenceOrdersOnExpo = reader.ReadBoolean("RearrangeOutOfSequenceOrdersOnExpo", false);
			this.VisuallyIdentifyOutOfSequenceOrdersOnExpo = reader.ReadBoolean("VisuallyIdentifyOutOfSequenceOrdersOnExpo", false);
			this.OrderSequencing = reader.ReadEnum("OrderSequencing", OrderSequencingTypes.None);
			// The XML element names end in "ColorConfiguration" and differ from the property
			// names; renaming them would drop the stored values on load.
			this.AdditionalVehiclesOutOfOrderViewCondition = reader.ReadObject("AdditionalVehiclesOutOfOrderColorConfiguration", this.AdditionalVehiclesOutOfOrderViewCondition);
			this.FirstVehicleOutOfOrderViewCondition = reader.ReadObject("FirstVehicleOutOfOrderColorConfiguration", this.FirstVehicleOutOfOrderViewCondition);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteBoolean("CanBumpUnsentOrders", this.CanBumpUnsentOrders, false);
			writer.WriteBoolean("ConsolidateLikeItems", this.ConsolidateLikeItems, true);
			writer.WriteBoolean("ConsolidateLikeModifierCodes", this.ConsolidateLikeModifierCodes, false);
			writer.WriteObject("KitchenSounds", this.KitchenSounds);
			writer.WriteBoolean("PrioritizeExpediterOnlyOrders", this.PrioritizeExpediterOnlyOrders, false);
			writer.WriteEnum("PrioritizeSubsequentItems", this.PrioritizeSubsequentItems, PrioritizeSubsequentItems.EndOfQueue);
			writer.WriteBoolean("PrioritizeSubsequentSends", this.PrioritizeSubsequentSends, false);
			writer.WriteBoolean("ShowUnsentOrders", this.ShowUnsentOrders, false);
			// The string is written without a default value, unlike the booleans around it.
			writer.WriteString("SubsequentSendTextIndication", this.SubsequentSendTextIndication);
			writer.WriteBoolean("UseItemColors", this.UseItemColors, false);
			writer.WriteBoolean("RearrangeOutOfSequenceOrdersOnExpo", this.RearrangeOutOfSequenceOrdersOnExpo, false);
			writer.WriteBoolean("VisuallyIdentifyOutOfSequenceOrdersOnExpo", this.VisuallyIdentifyOutOfSequenceOrdersOnExpo, false);
			writer.WriteEnum("OrderSequencing", this.OrderSequencing, OrderSequencingTypes.None);
			writer.WriteObject("AdditionalVehiclesOutOfOrderColorConfiguration", this.AdditionalVehiclesOutOfOrderViewCondition);
			writer.WriteObject("FirstVehicleOutOfOrderColorConfiguration", this.FirstVehicleOutOfOrderViewCondition);
		}
	}
}
