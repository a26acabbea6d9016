/*
 * Holds the ordering settings of a settings owner. These are scalar flags and ids, child settings
 * objects for auto numbering, pizza and scripting, and lists of ideal order items and item
 * prompts. The constructor fills every child and list, so a fresh instance can be written straight
 * away. Write emits the base data, then the scalar backing fields in a fixed order, then the
 * children and two count-prefixed lists in between. Read consumes the identical sequence and
 * replaces each child and list with what it reads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class OrderingOptions : OwnedSettingsObject
    {
        #region Properties - Read/Write

        private bool _allowDeferredModifiers;
        [DataMember]
        public bool AllowDeferredModifiers
        {
            get { return _allowDeferredModifiers; }
            set { SetProperty(ref _allowDeferredModifiers, value, nameof(AllowDeferredModifiers)); }
        }

        /// <summary>
        /// Child objects and lists are plain auto-properties outside SetProperty. Write reads Count
        /// on both lists, so IdealOrderItems and Prompts must not be null when it runs.
        /// </summary>
        [DataMember]
        public AutoNumberingOptions AutoNumbering { get; set; }

        private bool _autoSelectLastOrderedItem;
        [DataMember]
        public bool AutoSelectLastOrderedItem
        {
            get { return _autoSelectLastOrderedItem; }
            set { SetProperty(ref _autoSelectLastOrderedItem, value, nameof(AutoSelectLastOrderedItem)); }
        }

        private int _defaultModifierCodeId;
        [DataMember]
        public int DefaultModifierCodeId
        {
            get { return _defaultModifierCodeId; }
            set { SetProperty(ref _defaultModifierCodeId, value, nameof(DefaultModifierCodeId)); }
        }

        /// <summary>
        /// Nullable, unlike DefaultModifierCodeId. It is serialized through the
        /// ReadInt32Null/WriteInt32Null pair rather than the plain Int32 calls.
        /// </summary>
        private int? _defaultServerMenuId;
        [DataMember]
        public int? DefaultServerMenuId
        {
            get { return _defaultServerMenuId; }
            set { SetProperty(ref _defaultServerMenuId, value, nameof(DefaultServerMenuId)); }
        }

        private bool _enableModifierCodeIcons;
        [DataMember]
        public bool EnableModifierCodeIcons
        {
            get { return _enableModifierCodeIcons; }
            set { SetProperty(ref _enableModifierCodeIcons, value, nameof(EnableModifierCodeIcons)); }
        }

        private bool _enableModifierOrderingToggle;
        [DataMember]
        public bool EnableModifierOrderingToggle
        {
            get { return _enableModifierOrderingToggle; }
            set { SetProperty(ref _enableModifierOrderingToggle, value, nameof(EnableModifierOrderingToggle)); }
        }

        private bool _enableModifierQuickSubstitution;
        [DataMember]
        public bool EnableModifierQuickSubstitution
        {
            get { return _enableModifierQuickSubstitution; }
            set { SetProperty(ref _enableModifierQuickSubstitution, value, nameof(EnableModifierQuickSubstitution)); }
        }

        private bool _forceModifierCode;
        [DataMember]
        public bool ForceModifierCode
        {
            get { return _forceModifierCode; }
            set { SetProperty(ref _forceModifierCode, value, nameof(ForceModifierCode)); }
        }

        [DataMember]
        public List<IdealOrderItem> IdealOrderItems { get; set; }


        [SerializeNull]
        private string _modifiedItemIndicator;
        [DataMember]
        public string ModifiedItemIndicator
        {
            get { return _modifiedItemIndicator; }
            set { SetProperty(ref _modifiedItemIndicator, value, nameof(ModifiedItemIndicator)); }
        }

        /// <summary>
        /// Although the field is marked obsolete, it still occupies one byte in the stream.
        /// Dropping it from only Read or only Write would misalign every value after it.
        /// </summary>
        [Obsolete("Ordering Style is always ButtonBased")]
        private OrderingStyle _orderingStyle;
        [DataMember]
        public OrderingStyle OrderingStyle
        {
            get { return _orderingStyle; }
            set { SetProperty(ref _orderingStyle, value, nameof(OrderingStyle)); }
        }

        [DataMember]
        public PizzaOptions Pizza { get; set; }

        [DataMember]
        public List<ItemPrompt> Prompts { get; set; }

        private int? _quickSubstitutionModifierCodeId;
        [DataMember]
        public int? QuickSubstitutionModifierCodeId
        {
            get { return _quickSubstitutionModifierCodeId; }
            set { SetProperty(ref _quickSubstitutionModifierCodeId, value, nameof(QuickSubstitutionModifierCodeId)); }
        }

        [DataMember]
        public ScriptingOptions Scripting { get; set; }

        private bool _showItemQuantityOnButton;
        [DataMember]
        public bool ShowItemQuantityOnButton
        {
            get { return _showItemQuantityOnButton; }
            set { SetProperty(ref _showItemQuantityOnButton, value, nameof(ShowItemQuantityOnButton)); }
        }

        private bool _showItemPriceOnButton;
        [DataMember]
        public bool ShowItemPriceOnButton
        {
            get { return _showItemPriceOnButton; }
            set { SetProperty(ref _showItemPriceOnButton, value, nameof(ShowItemPriceOnButton)); }
        }

        private bool _showModifierPriceOnButton;
        [DataMember]
        public bool ShowModifierPriceOnButton
        {
            get { return _showModifierPriceOnButton; }
            set { SetProperty(ref _showModifierPriceOnButton, value, nameof(ShowModifierPriceOnButton)); }
        }


        private bool _useStickyModifierCodes;
        [DataMember]
        public bool UseStickyModifierCodes
        {
            get { return _useStickyModifierCodes; }
            set { SetProperty(ref _useStickyModifierCodes, value, nameof(UseStickyModifierCodes)); }
        }

        private bool _enableModifierBypass;
        [DataMember]
        public bool EnableModifierBypass
        {
            get { return _enableModifierBypass; }
            set { SetProperty(ref _enableModifierBypass, value, nameof(EnableModifierBypass)); }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Gives every child object and list a non-null starting value, which Write relies on when
        /// it reads the list counts.
        /// </summary>
        public OrderingOptions()
        {
            AutoNumbering = new AutoNumberingOptions();
            IdealOrderItems = new List<IdealOrderItem>();
            Pizza = new PizzaOptions();
            Prompts = new List<ItemPrompt>();
            Scripting = new ScriptingOptions();
        }

        #endregion


        #region Serialization

        /// <summary>
        /// Assigns backing fields directly, bypassing SetProperty, in Write's order.
        /// ShowItemPriceOnButton comes before ShowItemQuantityOnButton here and in Write, which
        /// differs from the property order, and both methods must keep that same sequence.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _allowDeferredModifiers = reader.ReadBoolean();
            _autoSelectLastOrderedItem = reader.ReadBoolean();
            _defaultModifierCodeId = reader.ReadInt32();
            _defaultServerMenuId = reader.ReadInt32Null();
            _enableModifierCodeIcons = reader.ReadBoolean();
            _enableModifierOrderingToggle = reader.ReadBoolean();
            _enableModifierQuickSubstitution = reader.ReadBoolean();
            _forceModifierCode = reader.ReadBoolean();
            _modifiedItemIndicator = reader.ReadStringNull();
            _orderingStyle = (OrderingStyle)reader.ReadByte();
            _quickSubstitutionModifierCodeId = reader.ReadInt32Null();
            _showItemPriceOnButton = reader.ReadBoolean();
            _showItemQuantityOnButton = reader.ReadBoolean();
            _showModifierPriceOnButton = reader.ReadBoolean();
            _useStickyModifierCodes = reader.ReadBoolean();
            _enableModifierBypass = reader.ReadBoolean();

            // Child objects come only after all scalars. AutoNumbering, Pizza and Scripting are
            // each replaced by the object ReadObject returns.
            AutoNumbering = reader.ReadObject<AutoNumberingOptions>();

            // Each list is stored as an Int32 count followed by that many objects. For a count of
            // 3, the list is created with capacity 3 and three IdealOrderItem objects are read. A
            // negative count makes the List constructor throw ArgumentOutOfRangeException.
            var idealOrderItemsCount = reader.ReadInt32();
            IdealOrderItems = new List<IdealOrderItem>(idealOrderItemsCount);
            for (var i = 0; i < idealOrderItemsCount; i++)
            {
                var ideaOrderItem = reader.ReadObject<IdealOrderItem>();
                IdealOrderItems.Add(ideaOrderItem);
            }

            Pizza = reader.ReadObject<PizzaOptions>();

            // Prompts follow Pizza, mirroring Write, and use the same count-then-items layout. A
            // count of 0 yields an empty list rather than null.
            var promptsCount = reader.ReadInt32();
            Prompts = new List<ItemPrompt>(promptsCount);
            for (var i = 0; i < promptsCount; i++)
            {
                var prompt = reader.ReadObject<ItemPrompt>();
                Prompts.Add(prompt);
            }

            Scripting = reader.ReadObject<ScriptingOptions>();
        }

        /// <summary>
        /// Writes the base data, then the scalar fields, then AutoNumbering, the ideal order items,
        /// Pizza, the prompts and Scripting. This is the exact sequence Read expects.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(_allowDeferredModifiers);
            writer.WriteBoolean(_autoSelectLastOrderedItem);
            writer.WriteInt32(_defaultModifierCodeId);
            writer.WriteInt32Null(_defaultServerMenuId);
            writer.WriteBoolean(_enableModifierCodeIcons);
            writer.WriteBoolean(_enableModifierOrderingToggle);
            writer.WriteBoolean(_enableModifierQuickSubstitution);
            writer.WriteBoolean(_forceModifierCode);
            writer.WriteStringNull(_modifiedItemIndicator);
            writer.WriteByte((byte)_orderingStyle);
            writer.WriteInt32Null(_quickSubstitutionModifierCodeId);
            writer.WriteBoolean(_showItemPriceOnButton);
            writer.WriteBoolean(_showItemQuantityOnButton);
            writer.WriteBoolean(_showModifierPriceOnButton);
            writer.WriteBoolean(_useStickyModifierCodes);
            writer.WriteBoolean(_enableModifierBypass);

            writer.WriteObject(AutoNumbering);

            // The count goes first so Read can size the list and know how many objects to consume.
            // Reading Count throws if IdealOrderItems has been set to null.
            writer.WriteInt32(IdealOrderItems.Count);
            foreach (var ideaOrderItem in IdealOrderItems)
            {
                writer.WriteObject(ideaOrderItem);
            }

            writer.WriteObject(Pizza);

            // Same layout as the ideal order items, placed after Pizza so it lines up with Read.
            writer.WriteInt32(Prompts.Count);
            foreach (var prompt in Prompts)
            {
                writer.WriteObject(prompt);
            }

            writer.WriteObject(Scripting);
        }

        #endregion
    }
}
