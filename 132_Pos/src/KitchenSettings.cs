/*
 * Holds the settings of one kitchen queue and an int-keyed collection of queues, each with a
 * binary and an XML round trip. KitchenQueue writes its fields after the base class's in a fixed
 * sequence, and its binary Read consumes them in that same order, with every list preceded by its
 * count. The XML pair addresses each value by element name instead. KitchenQueues wraps the
 * per-queue serialization: binary stores explicit keys, while XML rebuilds the keys from each
 * queue's Id. The collection also hands out new order-format Ids across all queues, and
 * KitchenQueue offers its formats sorted by time.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Pos
{
	[Serializable]
	public class KitchenQueue : SettingsObjectBase
	{
		[XmlSerializeDefault(false)]
		public bool AllowAutoBump { get; set; }
		public int? AutoBumpTime { get; set; }
		[XmlSerializeDefault(false)]
		public bool BumpFromOtherKitchenQueues { get; set; }
		[XmlSerializeDefault(0)]
		public int BumpToVideoGroupId { get; set; }
		[XmlSerializeDefault(0)]
		public int EmailTemplateId { get; set; }
		/// <summary>
		/// The Obsolete key ingredient summary members are still read and written in both formats.
		/// Because the binary layout is positional, removing one from Write but not from Read, or
		/// the reverse, would shift every later field.
		/// </summary>
		[Obsolete]
		public List<KeyIngredientSummary> KeyIngredientSummaries { get; set; }
		[Obsolete]
		public ColorInfo KeyIngredientSummaryBorderColor { get; set; }
		[Obsolete]
		[XmlSerializeDefault(0)]
		public int KeyIngredientSummaryColumns { get; set; }
		[Obsolete]
		public ColorInfo KeyIngredientSummaryCountBackgroundColor { get; set; }
		[Obsolete]
		public ColorInfo KeyIngredientSummaryCountColor { get; set; }
		[Obsolete]
		[XmlSerializeDefault(KeyIngredientSummaryDisplayLocation.None)]
		public KeyIngredientSummaryDisplayLocation KeyIngredientSummaryDisplayLocation { get; set; }
		[Obsolete]
		[XmlSerializeDefault(0)]
		public int KeyIngredientSummaryRows { get; set; }
		[Obsolete]
		[XmlSerializeDefault(0)]
		public int KeyIngredientSummaryScreenPercentage { get; set; }
		[Obsolete]
		public ColorInfo KeyIngredientSummaryTextBackgroundColor { get; set; }
		[Obsolete]
		public ColorInfo KeyIngredientSummaryTextColor { get; set; }
		[Obsolete]
		[XmlSerializeDefault(0)]
		public int KeyIngredientSummaryTextHeightPercentage { get; set; }
		public List<KitchenOrderFormat> KitchenOrderFormats { get; set; }
		public IdList KitchenQueueIds { get; set; }
		[XmlSerializeDefault(false)]
		public bool LimitByKitchenQueues { get; set; }
		[XmlSerializeDefault(false)]
		public bool LoadBalanceIncomingOrders { get; set; }
		public List<LoadBalanceOverride> LoadBalanceOverrides { get; set; }
		public int? OnBumpPrintToPrinterId { get; set; }
		[XmlSerializeDefault(OrderExpeditedAction.None)]
		public OrderExpeditedAction OrderExpeditedAction { get; set; }
		[XmlSerializeDefault(true)]
		public bool IncludeInAverages { get; set; }
		[XmlSerializeDefault(false)]
		public bool IsExpediter { get; set; }
		[Obsolete, XmlSerializeDefault(true)]
		public bool ShowEmptyBin { get; set; }
		[SerializeNull]
		public string SmsMessage { get; set; }
		[XmlSerializeDefault(PrioritizeSubsequentItems.EndOfQueue)]
		public PrioritizeSubsequentItems PrioritizeSubsequentItems { get; set; }
		[XmlSerializeDefault(false)]
		public bool ShowUnsentOrders { get; set; }

		[XmlSerializeDefault(false)]
		public bool CanBumpUnsentOrders { get; set; }

		[XmlSerializeDefault(false)]
		public bool DisplayOneBehind { get; set; }

		/// <summary>
		/// Every list, IdList and ColorInfo member starts as an empty instance, because binary
		/// Write reads the lists' Count and would throw on null. AutoBumpTime,
		/// OnBumpPrintToPrinterId and SmsMessage stay null.
		/// </summary>
		public KitchenQueue()
		{
			this.KeyIngredientSummaries = new List<KeyIngredientSummary>();
			this.KeyIngredientSummaryBorderColor = new ColorInfo();
			this.KeyIngredientSummaryCountColor = new ColorInfo();
			this.KeyIngredientSummaryCountBackgroundColor = new ColorInfo();
			this.KeyIngredientSummaryTextBackgroundColor = new ColorInfo();
			this.KeyIngredientSummaryTextColor = new ColorInfo();
			this.KeyIngredientSummaryTextHeightPercentage = 25;
			this.KitchenOrderFormats = new List<KitchenOrderFormat>();
			this.KitchenQueueIds = new IdList();
			this.LoadBalanceOverrides = new List<LoadBalanceOverride>();
		}

		/// <summary>
		/// Returns a new list ordered by ascending Seconds and leaves KitchenOrderFormats itself
		/// unchanged. OrderBy is stable, so formats with equal Seconds keep their stored order. For
		/// Seconds 60, 0, 30 the result is 0, 30, 60.
		/// </summary>
		public List<KitchenOrderFormat> GetOrderFormatsBySeconds()
		{
			return this.KitchenOrderFormats
				.OrderBy(i => i.Seconds)
				.ToList();
		}

		/// <summary>
		/// The stream carries no field names, only values in sequence. Adding, removing or
		/// reordering a field here needs the identical change in binary Write, or every later value
		/// is misread.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			this.AllowAutoBump = reader.ReadBoolean();
			// The nullable read and write pair keeps an unset AutoBumpTime distinct from zero;
			// OnBumpPrintToPrinterId and SmsMessage are handled the same way further down.
			this.AutoBumpTime = reader.ReadInt32Null();
			this.BumpFromOtherKitchenQueues = reader.ReadBoolean();
			this.BumpToVideoGroupId = reader.ReadInt32();
			this.EmailTemplateId = reader.ReadInt32();
			// count is reused for each of the three lists. Each list is rebuilt with that
			// capacity, replacing the instance the constructor created rather than appending to
			// it.
			int count;
			count = reader.ReadInt32();
			this.KeyIngredientSummaries = new List<KeyIngredientSummary>(count);
			for (int i = 0; i < count; i++)
			{
				KeyIngredientSummary item;
				item = reader.ReadObject<KeyIngredientSummary>();
				this.KeyIngredientSummaries.Add(item);
			}
			this.KeyIngredientSummaryBorderColor = reader.ReadObject<ColorInfo>();
			this.KeyIngredientSummaryColumns = reader.ReadInt32();
			this.KeyIngredientSummaryCountBackgroundColor = reader.ReadObject<ColorInfo>();
			this.KeyIngredientSummaryCountColor = reader.ReadObject<ColorInfo>();
			// Enums travel as a single byte, matching the (byte) casts in Write, so their stored
			// values must lie between 0 and 255 to survive the round trip.
			this.KeyIngredientSummaryDisplayLocation = (KeyIngredientSummaryDisplayLocation)reader.ReadByte();
			this.KeyIngredientSummaryRows = reader.ReadInt32();
			this.KeyIngredientSummaryScreenPercentage = reader.ReadInt32();
			this.KeyIngredientSummaryTextBackgroundColor = reader.ReadObject<ColorInfo>();
			this.KeyIngredientSummaryTextColor = reader.ReadObject<ColorInfo>();
			this.KeyIngredientSummaryTextHeightPercentage = reader.ReadInt32();
			count = reader.ReadInt32();
			this.KitchenOrderFormats = new List<KitchenOrderFormat>(count);
			for (int i = 0; i < count; i++)
			{
				KitchenOrderFormat item;
				item = reader.ReadObject<KitchenOrderFormat>();
				this.KitchenOrderFormats.Add(item);
			}
			// The queue Id list is one nested object in binary, but in XML it becomes a
			// KitchenQueueIds element holding KitchenQueueId children.
			this.KitchenQueueIds = reader.ReadObject<IdList>();
			this.LimitByKitchenQueues = reader.ReadBoolean();
			this.LoadBalanceIncomingOrders = reader.ReadBoolean();
			count = reader.ReadInt32();
			this.LoadBalanceOverrides = new List<LoadBalanceOverride>(count);
			for (int i = 0; i < count; i++)
			{
				LoadBalanceOverride item;
				item = reader.ReadObject<LoadBalanceOverride>();
				this.LoadBalanceOverrides.Add(item);
			}
			this.OnBumpPrintToPrinterId = reader.ReadInt32Null();
			this.OrderExpeditedAction = (OrderExpeditedAction)reader.ReadByte();
			this.IncludeInAverages = reader.ReadBoolean();
			this.IsExpediter = reader.ReadBoolean();
			this.ShowEmptyBin = reader.ReadBoolean();
			this.SmsMessage = reader.ReadStringNull();
			this.PrioritizeSubsequentItems = (PrioritizeSubsequentItems)reader.ReadByte();
			this.ShowUnsentOrders = reader.ReadBoolean();
			this.CanBumpUnsentOrders = reader.ReadBoolean();
			this.DisplayOneBehind = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(this.AllowAutoBump);
			writer.WriteInt32Null(this.AutoBumpTime);
			writer.WriteBoolean(this.BumpFromOtherKitchenQueues);
			writer.WriteInt32(this.BumpToVideoGroupId);
			writer.WriteInt32(this.EmailTemplateId);
			// The lists must not be null here, since their Count is written first. Read uses that
			// count to know how many objects to consume.
			writer.WriteInt32(this.KeyIngredientSummaries.Count);
			for (int i = 0; i < KeyIngredientSummaries.Count; i++)
			{
				KeyIngredientSummary item;
				item = this.KeyIngredientSummaries[i];
				writer.WriteObject(item);
			}
			writer.WriteObject(this.KeyIngredientSummaryBorderColor);
			writer.WriteInt32(this.KeyIngredientSummaryColumns);
			writer.WriteObject(this.KeyIngredientSummaryCountBackgroundColor);
			writer.WriteObject(this.KeyIngredientSummaryCountColor);
			writer.WriteByte((byte)this.KeyIngredientSummaryDisplayLocation);
			writer.WriteInt32(this.KeyIngredientSummaryRows);
			writer.WriteInt32(this.KeyIngredientSummaryScreenPercentage);
			writer.WriteObject(this.KeyIngredientSummaryTextBackgroundColor);
			writer.WriteObject(this.KeyIngredientSummaryTextColor);
			writer.WriteInt32(this.KeyIngredientSummaryTextHeightPercentage);
			writer.WriteInt32(this.KitchenOrderFormats.Count);
			for (int i = 0; i < KitchenOrderFormats.Count; i++)
			{
				KitchenOrderFormat item;
				item = this.KitchenOrderFormats[i];
				writer.WriteObject(item);
			}
			writer.WriteObject(this.KitchenQueueIds);
			writer.WriteBoolean(this.LimitByKitchenQueues);
			writer.WriteBoolean(this.LoadBalanceIncomingOrders);
			writer.WriteInt32(this.LoadBalanceOverrides.Count);
			for (int i = 0; i < LoadBalanceOverrides.Count; i++)
			{
				LoadBalanceOverride item;
				item = this.LoadBalanceOverrides[i];
				writer.WriteObject(item);
			}
			writer.WriteInt32Null(this.OnBumpPrintToPrinterId);
			writer.WriteByte((byte)this.OrderExpeditedAction);
			writer.WriteBoolean(this.IncludeInAverages);
			writer.WriteBoolean(this.IsExpediter);
			writer.WriteBoolean(this.ShowEmptyBin);
			writer.WriteStringNull(this.SmsMessage);
			writer.WriteByte((byte)this.PrioritizeSubsequentItems);
			writer.WriteBoolean(this.ShowUnsentOrders);
			writer.WriteBoolean(this.CanBumpUnsentOrders);
			writer.WriteBoolean(this.DisplayOneBehind);
		}

		/// <summary>
		/// Values are looked up by element name, so their order here need not match binary. For
		/// flags, ints and enums the second argument equals the property's XmlSerializeDefault
		/// value. Nullable, object and list members pass their current value instead.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			this.AllowAutoBump = reader.ReadBoolean("AllowAutoBump", false);
			this.AutoBumpTime = reader.ReadInt32Null("AutoBumpTime", this.AutoBumpTime);
			this.BumpFromOtherKitchenQueues = reader.ReadBoolean("BumpFromOtherKitchenQueues", false);
			this.BumpToVideoGroupId = reader.ReadInt32("BumpToVideoGroupId", 0);
			this.EmailTemplateId = reader.ReadInt32("EmailTemplateId", 0);
			// The list reads receive the empty lists from the constructor and assign back whatever
			// the reader returns.
			this.KeyIngredientSummaries = reader.ReadObjectList<List<KeyIngredientSummary>, KeyIngredientSummary>("KeyIngredientSummaries", "KeyIngredientSummary", this.KeyIngredientSummaries);
			this.KeyIngredientSummaryBorderColor = reader.ReadObject<ColorInfo>("KeyIngredientSummaryBorderColor", this.KeyIngredientSummaryBorderColor);
			this.KeyIngredientSummaryColumns = reader.ReadInt32("KeyIngredientSummaryColumns", 0);
			this.KeyIngredientSummaryCountBackgroundColor = reader.ReadObject<ColorInfo>("KeyIngredientSummaryCountBackgroundColor", this.KeyIngredientSummaryCountBackgroundColor);
			this.KeyIngredientSummaryCountColor = reader.ReadObject<ColorInfo>("KeyIngredientSummaryCountColor", this.KeyIngredientSummaryCountColor);
			this.KeyIngredientSummaryDisplayLocation = reader.ReadEnum<KeyIngredientSummaryDisplayLocation>("KeyIngredientSummaryDisplayLocation", KeyIngredientSummaryDisplayLocation.None);
			this.KeyIngredientSummaryRows = reader.ReadInt32("KeyIngredientSummaryRows", 0);
			this.KeyIngredientSummaryScreenPercentage = reader.ReadInt32("KeyIngredientSummaryScreenPercentage", 0);
			this.KeyIngredientSummaryTextBackgroundColor = reader.ReadObject<ColorInfo>("KeyIngredientSummaryTextBackgroundColor", this.KeyIngredientSummaryTextBackgroundColor);
			this.KeyIngredientSummaryTextColor = reader.ReadObject<ColorInfo>("KeyIngredientSummaryTextColor", this.KeyIngredientSummaryTextColor);
			this.KeyIngredientSummaryTextHeightPercentage = reader.ReadInt32("KeyIngredientSummaryTextHeightPercentage", 0);
			this.KitchenOrderFormats = reader.ReadObjectList<List<KitchenOrderFormat>, KitchenOrderFormat>("KitchenOrderFormats", "KitchenOrderFormat", this.KitchenOrderFormats);
			this.KitchenQueueIds = reader.ReadInt32List<IdList>("KitchenQueueIds", "KitchenQueueId", this.KitchenQueueIds);
			this.LimitByKitchenQueues = reader.ReadBoolean("LimitByKitchenQueues", false);
			this.LoadBalanceIncomingOrders = reader.ReadBoolean("LoadBalanceIncomingOrders", false);
			this.LoadBalanceOverrides = reader.ReadObjectList<List<LoadBalanceOverride>, LoadBalanceOverride>("LoadBalanceOverrides", "LoadBalanceOverride", this.LoadBalanceOverrides);
			this.OnBumpPrintToPrinterId = reader.ReadInt32Null("OnBumpPrintToPrinterId", this.OnBumpPrintToPrinterId);
			this.OrderExpeditedAction = reader.ReadEnum<OrderExpeditedAction>("OrderExpeditedAction", OrderExpeditedAction.None);
			this.IncludeInAverages = reader.ReadBoolean("IncludeInAverages", true);
			this.IsExpediter = reader.ReadBoolean("IsExpediter", false);
			this.ShowEmptyBin = reader.ReadBoolean("ShowEmptyBin", true);
			this.SmsMessage = reader.ReadString("SmsMessage", this.SmsMessage);
			this.PrioritizeSubsequentItems = reader.ReadEnum<PrioritizeSubsequentItems>("PrioritizeSubsequentItems", PrioritizeSubsequentItems.EndOfQueue);
			this.ShowUnsentOrders = reader.ReadBoolean("ShowUnsentOrders", false);
			this.CanBumpUnsentOrders = reader.ReadBoolean("CanBumpUnsentOrders", false);
			this.DisplayOneBehind = reader.ReadBoolean("DisplayOneBehind", false);
		}

		/// <summary>
		/// Flag, int and enum writes pass the same constant that XML Read uses as its fallback and
		/// that the XmlSerializeDefault attribute names. Changing a default means changing it in
		/// all three places.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean("AllowAutoBump", this.AllowAutoBump, false);
			writer.WriteInt32Null("AutoBumpTime", this.AutoBumpTime);
			writer.WriteBoolean("BumpFromOtherKitchenQueues", this.BumpFromOtherKitchenQueues, false);
			writer.WriteInt32("BumpToVideoGroupId", this.BumpToVideoGroupId, 0);
			writer.WriteInt32("EmailTemplateId", this.EmailTemplateId, 0);
			writer.WriteObjectList("KeyIngredientSummaries", "KeyIngredientSummary", this.KeyIngredientSummaries);
			writer.WriteObject("KeyIngredientSummaryBorderColor", this.KeyIngredientSummaryBorderColor);
			writer.WriteInt32("KeyIngredientSummaryColumns", this.KeyIngredientSummaryColumns, 0);
			writer.WriteObject("KeyIngredientSummaryCountBackgroundColor", this.KeyIngredientSummaryCountBackgroundColor);
			writer.WriteObject("KeyIngredientSummaryCountColor", this.KeyIngredientSummaryCountColor);
			writer.WriteEnum("KeyIngredientSummaryDisplayLocation", this.KeyIngredientSummaryDisplayLocation, KeyIngredientSummaryDisplayLocation.None);
			writer.WriteInt32("KeyIngredientSummaryRows", this.KeyIngredientSummaryRows, 0);
			writer.WriteInt32("KeyIngredientSummaryScreenPercentage", this.KeyIngredientSummaryScreenPercentage, 0);
			writer.WriteObject("KeyIngredientSummaryTextBackgroundColor", this.KeyIngredientSummaryTextBackgroundColor);
			writer.WriteObject("KeyIngredientSummaryTextColor", this.KeyIngredientSummaryTextColor);
			writer.WriteInt32("KeyIngredientSummaryTextHeightPercentage", this.KeyIngredientSummaryTextHeightPercentage, 0);
			writer.WriteObjectList("KitchenOrderFormats", "KitchenOrderFormat", this.KitchenOrderFormats);
			writer.WriteInt32List("KitchenQueueIds", "KitchenQueueId", this.KitchenQueueIds);
			writer.WriteBoolean("LimitByKitchenQueues", this.LimitByKitchenQueues, false);
			writer.WriteBoolean("LoadBalanceIncomingOrders", this.LoadBalanceIncomingOrders, false);
			writer.WriteObjectList("LoadBalanceOverrides", "LoadBalanceOverride", this.LoadBalanceOverrides);
			writer.WriteInt32Null("OnBumpPrintToPrinterId", this.OnBumpPrintToPrinterId);
			writer.WriteEnum("OrderExpeditedAction", this.OrderExpeditedAction, OrderExpeditedAction.None);
			writer.WriteBoolean("IncludeInAverages", this.IncludeInAverages, true);
			writer.WriteBoolean("IsExpediter", this.IsExpediter, false);
			writer.WriteBoolean("ShowEmptyBin", this.ShowEmptyBin, true);
			// SmsMessage uses a plain string write here, while the binary form uses the null-aware
			// variant.
			writer.WriteString("SmsMessage", this.SmsMessage);
			writer.WriteEnum("PrioritizeSubsequentItems", this.PrioritizeSubsequentItems, PrioritizeSubsequentItems.EndOfQueue);
			writer.WriteBoolean("ShowUnsentOrders", this.ShowUnsentOrders, false);
			writer.WriteBoolean("CanBumpUnsentOrders", this.CanBumpUnsentOrders, false);
			writer.WriteBoolean("DisplayOneBehind", this.DisplayOneBehind, false);
		}
	}

	/// <summary>
	/// XmlSerializeKey names Id. XML Read takes each dictionary key from the queue's own Id,
	/// whereas binary stores each key separately, ahead of its object.
	/// </summary>
	[Serializable, XmlSerializeKey("Id")]
	public class KitchenQueues : Dictionary<int, KitchenQueue>, ISerialize, IXmlSerialize
	{
		public KitchenQueues()
			: base()
		{

		}

		public KitchenQueues(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			 : base(info, context)
		{

		}

		/// <summary>
		/// Ids are unique across all queues, not per queue: the Ids of every format in every queue
		/// are gathered, and the largest plus one is returned, or 1 when none exist. With queue A
		/// holding format Ids 2 and 5 and queue B holding 3, the result is 6, and the gaps 1 and 4
		/// are not reused.
		/// </summary>
		public int GetNextOrderFormatId()
		{
			List<int> orderFormatIds = this.Values.SelectMany(i => i.KitchenOrderFormats).Select(i => i.Id).ToList();
			// An empty list is checked first because Max throws on an empty sequence.
			return (orderFormatIds.Count == 0 ? 0 : orderFormatIds.Max()) + 1;
		}

		/// <summary>
		/// Entries are added to whatever the dictionary already holds, and a repeated key makes Add
		/// throw.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int key;
				key = reader.ReadInt32();
				KitchenQueue value;
				value = reader.ReadObject<KitchenQueue>();
				this.Add(key, value);
			}
		}

		/// <summary>
		/// Writes the entry count, then each key just before its queue, which is the layout the
		/// binary Read expects.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);
			foreach (KeyValuePair<int, KitchenQueue> item in this)
			{
				int key;
				key = item.Key;
				writer.WriteInt32(key);
				KitchenQueue value;
				value = item.Value;
				writer.WriteObject(value);
			}
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each KitchenQueue element becomes an entry keyed by that queue's Id, added to this
			// dictionary.
			reader.ReadObjectDictionaryItems("KitchenQueue", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("KitchenQueue", this);
		}
	}
}
