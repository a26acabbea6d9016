using Syrator.Foundation;
using Syrator.Settings.Common;
using System;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// This class represents a condition in the kitchen view that a style can be applied in
    /// </summary>
    [DataContract]
    [KnownType(typeof(FirstVehicleOutOfOrderCondition))]
    [KnownType(typeof(AdditionalVehiclesOutOfOrderCondition))]
    [SerializeDerived(typeof(FirstVehicleOutOfOrderCondition))]
    [SerializeDerived(typeof(AdditionalVehiclesOutOfOrderCondition))]
    [DerivedTypeAlias(typeof(FirstVehicleOutOfOrderCondition), "RearrangeOutOfSequenceCondition")]
    [DerivedTypeAlias(typeof(AdditionalVehiclesOutOfOrderCondition), "IdentifyOutOfSequenceCondition")]
    public class KitchenViewCondition : OwnedSettingsObject
    {
        #region Fields
        /// <summary>
        /// The condition type is fixed by each derived class's constructor and written as its
        /// underlying Int32.
        /// </summary>
        private KitchenConditions _type;
        private bool _isActive;
        private Color _bumpNumberColor;
        private Color _editedItemsColor;
        private Color _editingItemsColor;
        private Color _orderCardBackgroundColor;
        private Color _orderCardBorderColor;
        private Color _orderCardRecalledBorderColor;
        private Color _modifierItemColor;
        private Color _sentItemColor;
        private Color _heldItemColor;
        private Color _voidedItemColor;
        private Color _unsentItemColor;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the condition
        /// </summary>
        [DataMember]
        public KitchenConditions Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, "Type"); }
        }

        /// <summary>
        /// Gets or sets an indicator as to whether or not the condition is active.
        /// </summary>
        [DataMember]
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, "IsActive"); }
        }

        /// <summary>
        /// Gets or sets the color of the bump number for the condition.
        /// </summary>
        [DataMember]
        public Color BumpNumberColor
        {
            get { return _bumpNumberColor; }
            set { SetProperty(ref _bumpNumberColor, value, "BumpNumberColor"); }
        }

        /// <summary>
        /// Gets or sets the color of the edited items for the condition.
        /// </summary>
        [DataMember]
        public Color EditedItemsColor
        {
            get { return _editedItemsColor; }
            set { SetProperty(ref _editedItemsColor, value, "EditedItemsColor"); }
        }

        /// <summary>
        /// Gets or sets the color of the items currently being edited for the condition
        /// </summary>
        [DataMember]
        public Color EditingItemsColor
        {
            get { return _editingItemsColor; }
            set { SetProperty(ref _editingItemsColor, value, "EditingItemsColor"); }
        }

        /// <summary>
        /// Gets or sets the background color of an entire order card
        /// </summary>
        [DataMember]
        public Color OrderCardBackgroundColor
        {
            get { return _orderCardBackgroundColor; }
            set { SetProperty(ref _orderCardBackgroundColor, value, "OrderCardBackgroundColor"); }
        }

        /// <summary>
        /// Gets or sets the border color of an entire order card
        /// </summary>
        [DataMember]
        public Color OrderCardBorderColor
        {
            get { return _orderCardBorderColor; }
            set { SetProperty(ref _orderCardBorderColor, value, "OrderCardBorderColor"); }
        }

        /// <summary>
        /// Gets or sets the border color of an entire order card if the kitchen view is currently
        /// showing recalled orders.
        /// </summary>
        [DataMember]
        public Color OrderCardRecalledBorderColor
        {
            get { return _orderCardRecalledBorderColor; }
            set { SetProperty(ref _orderCardRecalledBorderColor, value, "OrderCardRecalledBorderColor"); }
        }

        /// <summary>
        /// Gets or sets the color of the modifier items for the condition
        /// </summary>
        [DataMember]
        public Color ModifierItemColor
        {
            get { return _modifierItemColor; }
            set { SetProperty(ref _modifierItemColor, value, "ModifierItemColor"); }
        }

        /// <summary>
        /// Gets or sets the color of the sent items for the condition
        /// </summary>
        [DataMember]
        public Color SentItemColor
        {
            get { return _sentItemColor; }
            set { SetProperty(ref _sentItemColor, value, "SentItemColor"); }
        }

        /// <summary>
        /// Gets or sets the color of the held items for the condition
        /// </summary>
        [DataMember]
        public Color HeldItemColor
        {
            get { return _heldItemColor; }
            set { SetProperty(ref _heldItemColor, value, "HeldItemColor"); }
        }

        /// <summary>
        /// Gets or sets the color of the voided items for the condition
        /// </summary>
        [DataMember]
        public Color VoidedItemColor
        {
            get { return _voidedItemColor; }
            set { SetProperty(ref _voidedItemColor, value, "VoidedItemColor"); }
        }

        /// <summary>
        /// Gets or sets the color of the unsent items for the condition
        /// </summary>
        [DataMember]
        public Color UnsentItemColor
        {
            get { return _unsentItemColor; }
            set { SetProperty(ref _unsentItemColor, value, "UnsentItemColor"); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the KitchenViewCondition class
        /// </summary>
        public KitchenViewCondition()
        {

        }

        /// <summary>
        /// Initializes a new instance of the KitchenViewCondition class with the specified condition
        /// </summary>
        public KitchenViewCondition(KitchenConditions conditionType)
        {
            // The parameterless constructor leaves every color at its default value; this one is
            // what gives colors to new conditions.
            _type = conditionType;
            _bumpNumberColor = new Color(255, 255, 255, 255);
            _editedItemsColor = new Color(255, 144, 238, 144);
            _editingItemsColor = new Color(255, 255, 255, 255);
            _orderCardBackgroundColor = new Color(255, 0, 0, 255);
            _orderCardBorderColor = new Color(255, 102, 102, 102);
            _orderCardRecalledBorderColor = new Color(255, 102, 102, 102);
            _modifierItemColor = new Color(255, 250, 2, 134);
            _sentItemColor = new Color(255, 0, 255, 0);
            _heldItemColor = new Color(255, 255, 255, 0);
            _voidedItemColor = new Color(255, 255, 0, 0);
            _unsentItemColor = new Color(255, 255, 255, 255);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads the KitchenViewCondition from the provided reader.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read order differs from declaration order: card colors come before bump number. The
            // sequence must match Write exactly.
            Type = (KitchenConditions)reader.ReadInt32();
            IsActive = reader.ReadBoolean();
            OrderCardBackgroundColor = reader.ReadObject<Color>();
            OrderCardBorderColor = reader.ReadObject<Color>();
            OrderCardRecalledBorderColor = reader.ReadObject<Color>();
            BumpNumberColor = reader.ReadObject<Color>();
            // Only the edited and editing colors use the null-aware form; the other colors use
            // ReadObject and WriteObject.
            EditedItemsColor = reader.ReadObjectNull<Color>();
            EditingItemsColor = reader.ReadObjectNull<Color>();
            ModifierItemColor = reader.ReadObject<Color>();
            SentItemColor = reader.ReadObject<Color>();
            HeldItemColor = reader.ReadObject<Color>();
            VoidedItemColor = reader.ReadObject<Color>();
            UnsentItemColor = reader.ReadObject<Color>();
        }

        /// <summary>
        /// Writes the KitchenViewCondition to the provided writer
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            // Type is written first so it leads the record; Read casts it back to
            // KitchenConditions.
            writer.WriteInt32((Int32)Type);
            writer.WriteBoolean(IsActive);
            writer.WriteObject(OrderCardBackgroundColor);
            writer.WriteObject(OrderCardBorderColor);
            writer.WriteObject(OrderCardRecalledBorderColor);
            writer.WriteObject(BumpNumberColor);
            writer.WriteObjectNull(EditedItemsColor);
            writer.WriteObjectNull(EditingItemsColor);
            writer.WriteObject(ModifierItemColor);
            writer.WriteObject(SentItemColor);
            writer.WriteObject(HeldItemColor);
            writer.WriteObject(VoidedItemColor);
            writer.WriteObject(UnsentItemColor);
        }
        #endregion
    }

    /// <summary>
    /// Registered on the base as a derived type with a serialization alias, so stored data can name
    /// it by that alias.
    /// </summary>
    public class FirstVehicleOutOfOrderCondition : KitchenViewCondition
    {
        /// <summary>
        /// Construction fixes Type and applies the default colors; a read stream then overwrites
        /// them.
        /// </summary>
        public FirstVehicleOutOfOrderCondition()
            :base(KitchenConditions.FirstVehicleOutOfOrder)
        {

        }
    }

    public class AdditionalVehiclesOutOfOrderCondition : KitchenViewCondition
    {
        /// <summary>
        /// Same as the sibling condition, with its own condition type and alias.
        /// </summary>
        public AdditionalVehiclesOutOfOrderCondition()
            : base(KitchenConditions.AdditionalVehiclesOutOfOrder)
        {

        }
    }
}
