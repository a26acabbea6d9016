/*
 * Configures a kitchen queue: bumping (auto bump, bump time, bumping from other queues, target
 * video group, printer on bump), expediter and averaging flags, load balancing with overrides,
 * order formats, linked queues, an SMS text, a priority setting and handling of unsent orders. A
 * group of [Obsolete] key-ingredient-summary properties repeats the settings of
 * KitchenKeyIngredientSummary; they carry no [DataMember], so DataContract serialization skips
 * them, yet Read and Write still carry them, keeping the binary layout unchanged. The layout runs:
 * base fields, 19 scalars, the summary list, five colors, three count-prefixed lists, then three
 * trailing flags. The constructor fills every list and color so Write works on a new instance.
 */
using System;
namespace Pos.Settings
{
    using Syrator.Foundation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Only properties with [DataMember] take part in DataContract serialization; the [Obsolete]
    /// ones below have none.
    /// </summary>
    [DataContract()]
    public class KitchenQueue : NamedSettingsObject
    {
        /// <summary>
        /// Backing fields; Read assigns them directly, bypassing SetProperty, except
        /// PrioritizeSubsequentItems, which Read sets through its property.
        /// </summary>
        private bool _allowAutoBump;
        /// <summary>
        /// Nullable so the bump time can be left unset; it round-trips through ReadInt32Null and
        /// WriteInt32Null.
        /// </summary>
        private System.Nullable<int> _autoBumpTime;
        private bool _bumpFromOtherKitchenQueues;
        private System.Nullable<int> _bumpToVideoGroupId;
        /// <summary>
        /// These six fields back [Obsolete] properties but are still read and written in the binary
        /// stream.
        /// </summary>
        private int _columns;
        private KeyIngredientSummaryDisplayLocation _displayLocation;
        private System.Nullable<int> _emailTemplateId;
        private int _heightPercentage;
        private bool _includeInAverages;
        private bool _isExpediter;
        private bool _limitByKitchenQueues;
        private bool _loadBalanceIncomingOrders;
        private System.Nullable<int> _onBumpPrintToPrinterId;
        private KitchenOrderExpeditedAction _orderExpeditedAction;
        private int _rows;
        private bool _showEmptyBin;
        private int _screenPercentage;
        
        /// <summary>
        /// SMS Message
        /// </summary>
        [SerializeNull()]
        private string _smsMessage;

        /// <summary>
        /// Prioritize Subsequent Items
        /// </summary>
        private PrioritizeSubsequentItems _prioritizeSubsequentItems;

        /// <summary>
        /// Show Unsent Orders
        /// </summary>
        private bool _showUnsentOrders;

        /// <summary>
        /// Can Bump Unsent Orders
        /// </summary>
        private bool _canBumpUnsentOrders;

        /// <summary>
        /// Display One Behind Order
        /// </summary>
        private bool _displayOneBehind;

        #region Serializable Fields

        /// <summary>
        /// Allow Auto Bump
        /// </summary>
        [DataMember()] public bool AllowAutoBump
        {
            get
            {
                return this._allowAutoBump;
            }
            set
            {
                // Setters pass the field by ref and the property's name to SetProperty; keep the
                // name equal to the property if it is renamed.
                this.SetProperty(ref this._allowAutoBump, value, "AllowAutoBump");
            }
        }

        /// <summary>
        /// Auto Bump Time
        /// </summary>
        [DataMember()] public System.Nullable<int> AutoBumpTime
        {
            get
            {
                return this._autoBumpTime;
            }
            set
            {
                this.SetProperty(ref this._autoBumpTime, value, "AutoBumpTime");
            }
        }

        /// <summary>
        /// Bump From Other Kitchen Queues
        /// </summary>
        [DataMember()] public bool BumpFromOtherKitchenQueues
        {
            get
            {
                return this._bumpFromOtherKitchenQueues;
            }
            set
            {
                this.SetProperty(ref this._bumpFromOtherKitchenQueues, value, "BumpFromOtherKitchenQueues");
            }
        }

        /// <summary>
        /// Bump To Video Group ID
        /// </summary>
        [DataMember()] public System.Nullable<int> BumpToVideoGroupId
        {
            get
            {
                return this._bumpToVideoGroupId;
            }
            set
            {
                this.SetProperty(ref this._bumpToVideoGroupId, value, "BumpToVideoGroupId");
            }
        }

        /// <summary>
        /// Email Template ID
        /// </summary>
        [DataMember()] public System.Nullable<int> EmailTemplateId
        {
            get
            {
                return this._emailTemplateId;
            }
            set
            {
                this.SetProperty(ref this._emailTemplateId, value, "EmailTemplateId");
            }
        }

        /// <summary>
        /// Include In Averages
        /// </summary>
        [DataMember()] public bool IncludeInAverages
        {
            get
            {
                return this._includeInAverages;
            }
            set
            {
                this.SetProperty(ref this._includeInAverages, value, "IncludeInAverages");
            }
        }

        /// <summary>
        /// Is Expediter
        /// </summary>
        [DataMember()] public bool IsExpediter
        {
            get
            {
                return this._isExpediter;
            }
            set
            {
                this.SetProperty(ref this._isExpediter, value, "IsExpediter");
            }
        }

        /// <summary>
        /// Key Ingredient Summaries
        /// </summary>
        [Obsolete()]
        public System.Collections.Generic.List<KeyIngredientSummary> KeyIngredientSummaries
        {
            // [Obsolete] without an error flag only warns at compile time; the list is still
            // filled by Read and emitted by Write.
            get; set;
        }

        /// <summary>
        /// Key Summary Border Color
        /// </summary>
        [Obsolete()]
        public Color KeyIngredientSummaryBorderColor
        {
            get; set;
        }

        /// <summary>
        /// Key Summary Columns
        /// </summary>
        [Obsolete()]
        public int KeyIngredientSummaryColumns
        {
            // An obsolete scalar whose field still occupies its slot among the scalars in Read and
            // Write.
            get
            {
                return this._columns;
            }
            set
            {
                this.SetProperty(ref this._columns, value, "KeyIngredientSummaryColumns");
            }
        }

        /// <summary>
        /// Key Summary Count Background Color
        /// </summary>
        [Obsolete()]
        public Color KeyIngredientSummaryCountBackgroundColor
        {
            get; set;
        }

        /// <summary>
        /// Key Summary Count Color
        /// </summary>
        [Obsolete()]
        public Color KeyIngredientSummaryCountColor
        {
            get; set;
        }

        /// <summary>
        /// Key Ingredient Summary Display Location
        /// </summary>
        [Obsolete()]
        public KeyIngredientSummaryDisplayLocation KeyIngredientSummaryDisplayLocation
        {
            get
            {
                return this._displayLocation;
            }
            set
            {
                this.SetProperty(ref this._displayLocation, value, "KeyIngredientSummaryDisplayLocation");
            }
        }

        /// <summary>
        /// Key Summary Rows
        /// </summary>
        [Obsolete()]
        public int KeyIngredientSummaryRows
        {
            get
            {
                return this._rows;
            }
            set
            {
                this.SetProperty(ref this._rows, value, "KeyIngredientSummaryRows");
            }
        }

        /// <summary>
        /// Key Ingredient Summary Screen Percentage
        /// </summary>
        [Obsolete()]
        public int KeyIngredientSummaryScreenPercentage
        {
            get
            {
                return this._screenPercentage;
            }
            set
            {
                this.SetProperty(ref this._screenPercentage, value, "KeyIngredientSummaryScreenPercentage");
            }
        }

        /// <summary>
        /// Key Summary Text Background Color
        /// </summary>
        [Obsolete()]
        public Color KeyIngredientSummaryTextBackgroundColor
        {
            get; set;
        }

        /// <summary>
        /// Key Summary Text Color
        /// </summary>
        [Obsolete()]
        public Color KeyIngredientSummaryTextColor
        {
            get; set;
        }

        /// <summary>
        /// Key Summary Text Height Screen Percentage
        /// </summary>
        [Obsolete()]
        public int KeyIngredientSummaryTextHeightPercentage
        {
            get
            {
                return this._heightPercentage;
            }
            set
            {
                this.SetProperty(ref this._heightPercentage, value, "KeyIngredientSummaryTextHeightPercentage");
            }
        }

        /// <summary>
        /// Kitchen Queue Order Formats
        /// </summary>
        [DataMember()] public System.Collections.Generic.List<KitchenOrderFormat> KitchenOrderFormats
        {
            // Replaced wholesale by Read; each format is a KitchenOrderFormat written as a nested
            // object.
            get; set;
        }

        /// <summary>
        /// Kitchen Queues
        /// </summary>
        [DataMember()] public System.Collections.Generic.List<KitchenQueueKitchenQueue> KitchenQueues
        {
            // Each entry is a KitchenQueueKitchenQueue carrying one kitchen queue id.
            get; set;
        }

        /// <summary>
        /// Limit By Kitchen Queues
        /// </summary>
        [DataMember()] public bool LimitByKitchenQueues
        {
            get
            {
                return this._limitByKitchenQueues;
            }
            set
            {
                this.SetProperty(ref this._limitByKitchenQueues, value, "LimitByKitchenQueues");
            }
        }

        /// <summary>
        /// Load Balance Incoming Orders
        /// </summary>
        [DataMember()] public bool LoadBalanceIncomingOrders
        {
            get
            {
                return this._loadBalanceIncomingOrders;
            }
            set
            {
                this.SetProperty(ref this._loadBalanceIncomingOrders, value, "LoadBalanceIncomingOrders");
            }
        }

        /// <summary>
        /// Load Balance Overrides
        /// </summary>
        [DataMember()] public System.Collections.Generic.List<LoadBalanceOverride> LoadBalanceOverrides
        {
            // Count-prefixed in the stream, after KitchenQueues.
            get; set;
        }

        /// <summary>
        /// Print On Bump To Printer ID
        /// </summary>
        [DataMember()] public System.Nullable<int> OnBumpPrintToPrinterId
        {
            get
            {
                return this._onBumpPrintToPrinterId;
            }
            set
            {
                this.SetProperty(ref this._onBumpPrintToPrinterId, value, "OnBumpPrintToPrinterId");
            }
        }

        /// <summary>
        /// Order Expedited Action
        /// </summary>
        [DataMember()] public KitchenOrderExpeditedAction OrderExpeditedAction
        {
            get
            {
                return this._orderExpeditedAction;
            }
            set
            {
                this.SetProperty(ref this._orderExpeditedAction, value, "OrderExpeditedAction");
            }
        }

        /// <summary>
        /// Show Empty Bin
        /// </summary>
        [Obsolete()]
        public bool ShowEmptyBin
        {
            get
            {
                return this._showEmptyBin;
            }
            set
            {
                this.SetProperty(ref this._showEmptyBin, value, "ShowEmptyBin");
            }
        }

        /// <summary>
        /// SMS Message
        /// </summary>
        [DataMember()] public string SmsMessage
        {
            // May be null; Read and Write use the StringNull variants, so null is kept distinct
            // from an empty string.
            get
            {
                return this._smsMessage;
            }
            set
            {
                this.SetProperty(ref this._smsMessage, value, "SmsMessage");
            }
        }

        /// <summary>
        /// Prioritize Subsequent Items
        /// </summary>
        [DataMember()] public PrioritizeSubsequentItems PrioritizeSubsequentItems
        {
            get
            {
                return this._prioritizeSubsequentItems;
            }
            set
            {
                this.SetProperty(ref this._prioritizeSubsequentItems, value, "PrioritizeSubsequentItems");
            }
        }

        /// <summary>
        /// Show Unsent Orders
        /// </summary>
        [DataMember()] public bool ShowUnsentOrders
        {
            get
            {
                return this._showUnsentOrders;
            }
            set
            {
                this.SetProperty(ref this._showUnsentOrders, value, "ShowUnsentOrders");
            }
        }

        /// <summary>
        /// Can Bump Unsent Orders
        /// </summary>
        [DataMember()] public bool CanBumpUnsentOrders
        {
            get
            {
                return this._canBumpUnsentOrders;
            }
            set
            {
                this.SetProperty(ref this._canBumpUnsentOrders, value, "CanBumpUnsentOrders");
            }
        }

        /// <summary>
        /// Display One Behind Order
        /// </summary>
        [DataMember()] public bool DisplayOneBehind
        {
            get
            {
                return this._displayOneBehind;
            }
            set
            {
                this.SetProperty(ref this._displayOneBehind, value, "DisplayOneBehind");
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public KitchenQueue()
        {
            // Creating every list here lets Write call Count and loop without a null check on an
            // instance that was never read.
            this.KeyIngredientSummaries = new System.Collections.Generic.List<KeyIngredientSummary>();
            this.KitchenOrderFormats = new System.Collections.Generic.List<KitchenOrderFormat>();
            // Default colors for the obsolete summary properties, which Write emits even if never
            // set.
            this.KeyIngredientSummaryTextBackgroundColor = new Color();
            this.KeyIngredientSummaryTextColor = new Color();
            this.KeyIngredientSummaryBorderColor = new Color();
            this.KeyIngredientSummaryCountColor = new Color();
            this.KeyIngredientSummaryCountBackgroundColor = new Color();
            this.KitchenQueues = new System.Collections.Generic.List<KitchenQueueKitchenQueue>();
            this.LoadBalanceOverrides = new System.Collections.Generic.List<LoadBalanceOverride>();
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader">Reader to use</param>
        protected override void Read(IReader reader)
        {
            // Base class fields first, matching base.Write in Write.
            base.Read(reader);

            this._allowAutoBump = reader.ReadBoolean();
            this._autoBumpTime = reader.ReadInt32Null();
            this._bumpFromOtherKitchenQueues = reader.ReadBoolean();
            this._bumpToVideoGroupId = reader.ReadInt32Null();
            this._columns = reader.ReadInt32();
            // The display location enum is one byte, cast back from ReadByte.
            this._displayLocation = (KeyIngredientSummaryDisplayLocation)reader.ReadByte();
            this._emailTemplateId = reader.ReadInt32Null();
            this._heightPercentage = reader.ReadInt32();
            this._includeInAverages = reader.ReadBoolean();
            this._isExpediter = reader.ReadBoolean();
            this._limitByKitchenQueues = reader.ReadBoolean();
            this._loadBalanceIncomingOrders = reader.ReadBoolean();
            this._onBumpPrintToPrinterId = reader.ReadInt32Null();
            // Stored as one byte; only underlying values 0 to 255 round-trip.
            this._orderExpeditedAction = (KitchenOrderExpeditedAction)reader.ReadByte();
            this._rows = reader.ReadInt32();
            this._showEmptyBin = reader.ReadBoolean();
            this._screenPercentage = reader.ReadInt32();
            // ReadStringNull pairs with WriteStringNull, so a null message comes back as null.
            this._smsMessage = reader.ReadStringNull();
            // Unlike the other scalars, this one goes through the property setter, so SetProperty
            // runs for it during Read.
            this.PrioritizeSubsequentItems = (PrioritizeSubsequentItems)reader.ReadByte();

            int KeyIngredientSummariesCount;
            // The count sizes the list; 0 gives an empty list, and a negative count makes the List
            // constructor throw.
            KeyIngredientSummariesCount = reader.ReadInt32();
            this.KeyIngredientSummaries = new System.Collections.Generic.List<KeyIngredientSummary>(KeyIngredientSummariesCount);
            for (int i = 0; i < KeyIngredientSummariesCount; i++)
            {
                KeyIngredientSummary item;
                item = reader.ReadObject<KeyIngredientSummary>();
                
                this.KeyIngredientSummaries.Add(item);
            }

            // The five obsolete colors follow the summary list in the order border, count
            // background, count, text background, text, matching Write.
            this.KeyIngredientSummaryBorderColor = reader.ReadObject<Color>();
            this.KeyIngredientSummaryCountBackgroundColor = reader.ReadObject<Color>();
            this.KeyIngredientSummaryCountColor = reader.ReadObject<Color>();
            this.KeyIngredientSummaryTextBackgroundColor = reader.ReadObject<Color>();
            this.KeyIngredientSummaryTextColor = reader.ReadObject<Color>();

            int KitchenOrderFormatsCount;
            // Order formats follow the colors; each block is a count followed by that many
            // objects.
            KitchenOrderFormatsCount = reader.ReadInt32();
            this.KitchenOrderFormats = new System.Collections.Generic.List<KitchenOrderFormat>(KitchenOrderFormatsCount);
            for (int i = 0; i < KitchenOrderFormatsCount; i++)
            {
                KitchenOrderFormat item;
                item = reader.ReadObject<KitchenOrderFormat>();
                
                this.KitchenOrderFormats.Add(item);
            }

            int KitchenQueuesCount;
            // Linked queue entries come after the order formats.
            KitchenQueuesCount = reader.ReadInt32();
            this.KitchenQueues = new System.Collections.Generic.List<KitchenQueueKitchenQueue>(KitchenQueuesCount);
            for (int i = 0; i < KitchenQueuesCount; i++)
            {
                KitchenQueueKitchenQueue item;
                item = reader.ReadObject<KitchenQueueKitchenQueue>();
                
                this.KitchenQueues.Add(item);
            }

            int LoadBalanceOverridesCount;
            // Overrides are the last list before the trailing flags.
            LoadBalanceOverridesCount = reader.ReadInt32();
            this.LoadBalanceOverrides = new System.Collections.Generic.List<LoadBalanceOverride>(LoadBalanceOverridesCount);
            for (int i = 0; i < LoadBalanceOverridesCount; i++)
            {
                LoadBalanceOverride item;
                item = reader.ReadObject<LoadBalanceOverride>();

                this.LoadBalanceOverrides.Add(item);
            }
            // These three flags sit after all lists; a new field added to the end of Read must
            // also go at the end of Write.
            this._showUnsentOrders = reader.ReadBoolean();
            this._canBumpUnsentOrders = reader.ReadBoolean();
            this._displayOneBehind = reader.ReadBoolean();
        }

        /// <summary>
        /// Writes the given object.
        /// </summary>
        /// <param name="writer">Writer to use</param>
        protected override void Write(IWriter writer)
        {
            // Mirrors Read field for field; changing the order here without changing Read shifts
            // every later value.
            base.Write(writer);

            writer.WriteBoolean(this._allowAutoBump);
            // WriteInt32Null keeps a null bump time distinct from 0.
            writer.WriteInt32Null(this._autoBumpTime);
            writer.WriteBoolean(this._bumpFromOtherKitchenQueues);
            writer.WriteInt32Null(this._bumpToVideoGroupId);
            writer.WriteInt32(this._columns);
            writer.WriteByte((byte)this._displayLocation);
            writer.WriteInt32Null(this._emailTemplateId);
            writer.WriteInt32(this._heightPercentage);
            writer.WriteBoolean(this._includeInAverages);
            writer.WriteBoolean(this._isExpediter);
            writer.WriteBoolean(this._limitByKitchenQueues);
            writer.WriteBoolean(this._loadBalanceIncomingOrders);
            writer.WriteInt32Null(this._onBumpPrintToPrinterId);
            writer.WriteByte((byte)this._orderExpeditedAction);
            writer.WriteInt32(this._rows);
            writer.WriteBoolean(this._showEmptyBin);
            writer.WriteInt32(this._screenPercentage);
            // Paired with ReadStringNull so a null message survives the round trip.
            writer.WriteStringNull(this._smsMessage);
            // Read through the property and stored as one byte.
            writer.WriteByte((byte)this.PrioritizeSubsequentItems);

            // Count before items so Read can size the list; the loop variable below holds one
            // summary per pass.
            writer.WriteInt32(this.KeyIngredientSummaries.Count);
            foreach (var KeyIngredientSummaries in this.KeyIngredientSummaries)
            {
                writer.WriteObject(KeyIngredientSummaries);
            }

            // Same color order as Read.
            writer.WriteObject(this.KeyIngredientSummaryBorderColor);
            writer.WriteObject(this.KeyIngredientSummaryCountBackgroundColor);
            writer.WriteObject(this.KeyIngredientSummaryCountColor);
            writer.WriteObject(this.KeyIngredientSummaryTextBackgroundColor);
            writer.WriteObject(this.KeyIngredientSummaryTextColor);

            // Order formats, then linked queues, then overrides, each as a count followed by the
            // objects.
            writer.WriteInt32(this.KitchenOrderFormats.Count);
            foreach (var KitchenOrderFormats in this.KitchenOrderFormats)
            {
                writer.WriteObject(KitchenOrderFormats);
            }

            writer.WriteInt32(this.KitchenQueues.Count);
            foreach (var KitchenQueues in this.KitchenQueues)
            {
                writer.WriteObject(KitchenQueues);
            }

            writer.WriteInt32(this.LoadBalanceOverrides.Count);
            foreach (var LoadBalanceOverrides in this.LoadBalanceOverrides)
            {
                writer.WriteObject(LoadBalanceOverrides);
            }
            // Trailing flags, in the same order Read takes them: unsent orders, bumping unsent
            // orders, one behind.
            writer.WriteBoolean(this._showUnsentOrders);
            writer.WriteBoolean(this._canBumpUnsentOrders);
            writer.WriteBoolean(this._displayOneBehind);
        }
    }
}
