/*
 * Holds the settings of one loyalty event: a trigger with an offset, optional bounds on visit
 * count and days since last visit, filters by ordered items and loyalty cards, and the plan,
 * reward, value and email template ids tied to it. Options sit in private fields behind
 * SetProperty setters, with nullable types where a value may be absent. Read and Write move the
 * object over a positional binary stream: base data, then twenty scalar fields in a fixed order,
 * then the two lists. Each list is preceded by a presence flag, so a null list survives the round
 * trip.
 */
using Syrator.Foundation;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// The loyalty event.
	/// </summary>
	[DataContractAttribute]
    public class LoyaltyEvent : NamedSettingsObject, IActiveStatus
	{
		private bool _addValue;
		/// <summary>
		/// This nullable bool has three states (true, false and null), so it is written with
		/// WriteBooleanNull rather than WriteBoolean.
		/// </summary>
		private bool? _checkForDuplicates;
		/// <summary>
		/// Each of the three enum fields travels as one byte through casts in Read and Write, so
		/// only values that fit in a byte come back unchanged.
		/// </summary>
		private LoyaltyEventCustomerRegistrationStatus _customerRegistrationStatus;
		/// <summary>
		/// Each bound is a nullable short handled by the Int16Null reader and writer pair, so an
		/// absent bound stays null rather than turning into zero.
		/// </summary>
		private short? _daysSinceLastVisitMaximum;
		private short? _daysSinceLastVisitMinimum;
		private int? _duplicateEmailTemplateId;
		private int? _emailTemplateId;
		private bool _isActive;
		private bool _limitByDaysSinceLastVisit;
		private bool _limitByItemsOrdered;
		private bool _limitByLoyaltyCard;
		private bool _limitByVisitCount;
		private int? _loyaltyPlanId;
		private int? _loyaltyRewardId;
		private short _offset;
		private LoyaltyEventOffsetType _offsetType;
		private LoyaltyEventTrigger _trigger;
		private short? _visitCountMaximum;
		private short? _visitCountMinimum;
		private decimal _value;

		[DataMemberAttribute]
		public bool AddValue
		{
			get { return _addValue; }
			set { SetProperty(ref _addValue, value, "AddValue"); }
		}
		
        [DataMemberAttribute]
        public bool? CheckForDuplicates
        {
			get { return _checkForDuplicates; }
			set { SetProperty(ref _checkForDuplicates, value, "CheckForDuplicates"); }
        }

        [DataMemberAttribute]
        public LoyaltyEventCustomerRegistrationStatus CustomerRegistrationStatus
        {
			get { return _customerRegistrationStatus; }
			set { SetProperty(ref _customerRegistrationStatus, value, "CustomerRegistrationStatus"); }
        }

        [DataMemberAttribute]
        public short? DaysSinceLastVisitMaximum
        {
			get { return _daysSinceLastVisitMaximum; }
			set { SetProperty(ref _daysSinceLastVisitMaximum, value, "DaysSinceLastVisitMaximum"); }
        }

		[DataMemberAttribute]
		public short? DaysSinceLastVisitMinimum
        {
			get { return _daysSinceLastVisitMinimum; }
			set { SetProperty(ref _daysSinceLastVisitMinimum, value, "DaysSinceLastVisitMinimum"); }
        }

        [DataMemberAttribute]
        public int? DuplicateEmailTemplateId
        {
			get { return _duplicateEmailTemplateId; }
			set { SetProperty(ref _duplicateEmailTemplateId, value, "DuplicateEmailTemplateId"); }
        }

		[DataMemberAttribute]
		public int? EmailTemplateId
        {
			get { return _emailTemplateId; }
			set { SetProperty(ref _emailTemplateId, value, "EmailTemplateId"); }
        }

		[DataMemberAttribute]
		public bool IsActive
        {
			get { return _isActive; }
			set { SetProperty(ref _isActive, value, "IsActive"); }
        }

		[DataMemberAttribute]
		public bool LimitByDaysSinceLastVisit
		{
			get { return _limitByDaysSinceLastVisit; }
			set { SetProperty(ref _limitByDaysSinceLastVisit, value, "LimitByDaysSinceLastVisit"); }
		}
		
		[DataMemberAttribute]
		public bool LimitByItemsOrdered
		{
			get { return _limitByItemsOrdered; }
			set { SetProperty(ref _limitByItemsOrdered, value, "LimitByItemsOrdered"); }
		}
		
		[DataMemberAttribute]
		public bool LimitByLoyaltyCard
		{
			get { return _limitByLoyaltyCard; }
			set { SetProperty(ref _limitByLoyaltyCard, value, "LimitByLoyaltyCard"); }
		}
		
		[DataMemberAttribute]
		public bool LimitByVisitCount
		{
			get { return _limitByVisitCount; }
			set { SetProperty(ref _limitByVisitCount, value, "LimitByVisitCount"); }
		}

		/// <summary>
		/// LoyaltyCards and OrderItems are auto-properties marked SerializeNull. Unlike the lists
		/// in LoyaltyCard, they can be null, and Read and Write encode that case explicitly.
		/// </summary>
		[DataMemberAttribute]
		[SerializeNull]
		public List<LoyaltyEventLoyaltyCard> LoyaltyCards { get; set; }

		[DataMemberAttribute]
		public int? LoyaltyPlanId
		{
		    get { return _loyaltyPlanId; }
		    set { SetProperty(ref _loyaltyPlanId, value, "LoyaltyPlanId"); }
		}
		
		[DataMemberAttribute]
		public int? LoyaltyRewardId
		{
			get { return _loyaltyRewardId; }
			set { SetProperty(ref _loyaltyRewardId, value, "LoyaltyRewardId"); }
		}

		[DataMemberAttribute]
		public short Offset
		{
			get { return _offset; }
			set { SetProperty(ref _offset, value, "Offset"); }
		}

		[DataMemberAttribute]
		public LoyaltyEventOffsetType OffsetType
		{
			get { return _offsetType; }
			set { SetProperty(ref _offsetType, value, "OffsetType"); }
		}

		[DataMemberAttribute]
		[SerializeNull]
		public List<LoyaltyEventItem> OrderItems { get; set; }

        [DataMemberAttribute]
        public LoyaltyEventTrigger Trigger
        {
			get { return _trigger; }
			set { SetProperty(ref _trigger, value, "Trigger"); }
        }

        [DataMemberAttribute]
        public short? VisitCountMaximum
        {
			get { return _visitCountMaximum; }
			set { SetProperty(ref _visitCountMaximum, value, "VisitCountMaximum"); }
        }

		[DataMemberAttribute]
		public short? VisitCountMinimum
        {
			get { return _visitCountMinimum; }
			set { SetProperty(ref _visitCountMinimum, value, "VisitCountMinimum"); }
        }

		[DataMemberAttribute]
		public decimal Value
		{
			get { return _value; }
			set { SetProperty(ref _value, value, "Value"); }
		}
		
        /// <summary>
        /// Starts both lists empty, so a fresh event writes two present but empty lists rather than
        /// two null markers.
        /// </summary>
        public LoyaltyEvent()
        {
			LoyaltyCards = new List<LoyaltyEventLoyaltyCard>();
			OrderItems = new List<LoyaltyEventItem>();
        }
        
		/// <summary>
		/// Reads back exactly what Write wrote: the base part, then each scalar in Write's order,
		/// using the nullable readers for the nullable fields and byte casts for the enums.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			_addValue = reader.ReadBoolean();
			_checkForDuplicates = reader.ReadBooleanNull();
			_customerRegistrationStatus = (LoyaltyEventCustomerRegistrationStatus)reader.ReadByte();
			_daysSinceLastVisitMaximum = reader.ReadInt16Null();
			_daysSinceLastVisitMinimum = reader.ReadInt16Null();
			_duplicateEmailTemplateId = reader.ReadInt32Null();
			_emailTemplateId = reader.ReadInt32Null();
			_isActive = reader.ReadBoolean();
			_limitByDaysSinceLastVisit = reader.ReadBoolean();
			_limitByItemsOrdered = reader.ReadBoolean();
			_limitByLoyaltyCard = reader.ReadBoolean();
			_limitByVisitCount = reader.ReadBoolean();
			_loyaltyPlanId = reader.ReadInt32Null();
			_loyaltyRewardId = reader.ReadInt32Null();
			_offset = reader.ReadInt16();
			_offsetType = (LoyaltyEventOffsetType)reader.ReadByte();
			_trigger = (LoyaltyEventTrigger)reader.ReadByte();
			_visitCountMaximum = reader.ReadInt16Null();
			_visitCountMinimum = reader.ReadInt16Null();
			_value = reader.ReadDecimal();
			// A leading boolean says whether the list exists. True is followed by a count and that
			// many LoyaltyEventLoyaltyCard objects; false sets the property to null and reads
			// nothing more for it.
			if (reader.ReadBoolean())
			{
				var LoyaltyCardsCount = reader.ReadInt32();
				LoyaltyCards = new List<LoyaltyEventLoyaltyCard>(LoyaltyCardsCount);
				for (var i = 0; i < LoyaltyCardsCount; i++)
			    {
			        var e = reader.ReadObject<LoyaltyEventLoyaltyCard>();
			        LoyaltyCards.Add(e);
			    }
			}
			else
			{
                LoyaltyCards = null;
			}
            
			// OrderItems uses the same flag, count and elements layout, and must be read after
			// LoyaltyCards because Write emits them in that order.
			if (reader.ReadBoolean())
			{
				var OrderItemsCount = reader.ReadInt32();
				OrderItems = new List<LoyaltyEventItem>(OrderItemsCount);
				for (var i = 0; i < OrderItemsCount; i++)
			    {
			        var e = reader.ReadObject<LoyaltyEventItem>();
			        OrderItems.Add(e);
			    }
			}
			else
			{
                OrderItems = null;
			}
		}
		
		/// <summary>
		/// Writes the base part, then the scalars in the order Read expects, then the two flagged
		/// lists.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteBoolean(_addValue);
			writer.WriteBooleanNull(_checkForDuplicates);
			writer.WriteByte((byte)_customerRegistrationStatus);
			writer.WriteInt16Null(_daysSinceLastVisitMaximum);
			writer.WriteInt16Null(_daysSinceLastVisitMinimum);
			writer.WriteInt32Null(_duplicateEmailTemplateId);
			writer.WriteInt32Null(_emailTemplateId);
			writer.WriteBoolean(_isActive);
			writer.WriteBoolean(_limitByDaysSinceLastVisit);
			writer.WriteBoolean(_limitByItemsOrdered);
			writer.WriteBoolean(_limitByLoyaltyCard);
			writer.WriteBoolean(_limitByVisitCount);
			writer.WriteInt32Null(_loyaltyPlanId);
			writer.WriteInt32Null(_loyaltyRewardId);
			writer.WriteInt16(_offset);
			writer.WriteByte((byte)_offsetType);
			writer.WriteByte((byte)_trigger);
			writer.WriteInt16Null(_visitCountMaximum);
			writer.WriteInt16Null(_visitCountMinimum);
			writer.WriteDecimal(_value);
			// Null is written as a single false. Otherwise the layout is true, then the count,
			// then each element: a list of two cards becomes true, 2, card, card, and an empty
			// list becomes true, 0.
			if (LoyaltyCards == null)
			{
			    writer.WriteBoolean(false);
			}
			else
			{
			    writer.WriteBoolean(true);
			    writer.WriteInt32(LoyaltyCards.Count);
			    foreach (var e in LoyaltyCards)
			    {
			        writer.WriteObject(e);
			    }
			}
			
			// OrderItems follows the same presence-flag layout, so null and empty remain distinct
			// after a round trip.
			if (OrderItems == null)
			{
			    writer.WriteBoolean(false);
			}
			else
			{
			    writer.WriteBoolean(true);
			    writer.WriteInt32(OrderItems.Count);
			    foreach (var e in OrderItems)
			    {
			        writer.WriteObject(e);
			    }
			}
	    }		
	}
}
