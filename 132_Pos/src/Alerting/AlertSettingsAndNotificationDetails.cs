using System;
using Syrator.Foundation;

#region Class Definition

namespace Pos.Alerting
{
	#region VoidAmountNotificationDetails

	/// <summary>
	/// The details of a "void amount" notification, which is used in the Maintenance UI to display the reason
	/// for the notification.
	/// </summary>
	[Serializable]
	public class VoidAmountNotificationDetails : NotificationDetails
	{
		#region Properties

		/// <summary>
		/// The amount in the currency's native decimals.
		/// </summary>
		public decimal Amount { get; set; }

		/// <summary>
		/// The employee's name if the order has an employee.
		/// </summary>
		[SerializeNull]
		public string EmployeeName { get; set; }

		/// <summary>
		/// The approver's name if the order has an approver.
		/// </summary>
		[SerializeNull]
		public string ApproverName { get; set; }

		/// <summary>
		/// The id of the order.
		/// </summary>
		public long OrderId { get; set; }

		/// <summary>
		/// The time of the void.
		/// </summary>
		public DateTime Time { get; set; }

		/// <summary>
		/// The void reason name.
		/// </summary>
		public string VoidReasonName { get; set; }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public VoidAmountNotificationDetails()
			: base(NotificationDetailsType.VoidAmount)
		{
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// The binary format is positional: fields are read in exactly the order Write emits
			// them, so any reorder, insert or removal here must be mirrored in Write or every
			// later field is misread.
			base.Read(reader);

			// EmployeeName and ApproverName use the nullable string calls to match their
			// SerializeNull attribute; VoidReasonName does not, so these two pairs must stay in
			// step with Write.
			Amount = reader.ReadDecimal();
			EmployeeName = reader.ReadStringNull();
			ApproverName = reader.ReadStringNull();
			OrderId = reader.ReadInt64();
			Time = reader.ReadDateTime();
			VoidReasonName = reader.ReadString();
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal(Amount);
			writer.WriteStringNull(EmployeeName);
			writer.WriteStringNull(ApproverName);
			writer.WriteInt64(OrderId);
			writer.WriteDateTime(Time);
			writer.WriteString(VoidReasonName);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			// XML reads are by element name, so order does not matter here; each call falls back
			// to the current property value when the element is absent.
			base.Read(reader);

			Amount = reader.ReadDecimal("Amount", Amount);
			EmployeeName = reader.ReadString("EmployeeName", EmployeeName);
			ApproverName = reader.ReadString("ApproverName", ApproverName);
			OrderId = reader.ReadInt64("OrderId", OrderId);
			Time = reader.ReadDateTime("Time", Time);
			VoidReasonName = reader.ReadString("VoidReasonName", VoidReasonName);
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal("Amount", Amount);
			writer.WriteString("EmployeeName", EmployeeName);
			writer.WriteString("ApproverName", ApproverName);
			writer.WriteInt64("OrderId", OrderId);
			writer.WriteDateTime("Time", Time);
			writer.WriteString("VoidReasonName", VoidReasonName);
		}

		#endregion
	}

	#endregion

	#region CustomerAssignedAlertSettings

	/// <summary>
	/// The alert settings for a customer assigned alert.
	/// </summary>
	[Serializable]
	public class CustomerAssignedAlertSettings : AlertSettings
	{
		#region Properties

		/// <summary>
		/// Whether the alert goes off only when a check is closed.
		/// </summary>
		public bool PostCloseOnly { get; set; }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public CustomerAssignedAlertSettings()
		{
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			PostCloseOnly = reader.ReadBoolean();
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteBoolean(PostCloseOnly);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			PostCloseOnly = reader.ReadBoolean("PostCloseOnly", PostCloseOnly);
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteBoolean("PostCloseOnly", PostCloseOnly);
		}

		#endregion
	}

	#endregion

	#region CustomerAssignedNotificationDetails

	/// <summary>
	/// The details of a "customer assigned" notification, which is used in the Maintenance UI to display the details
	/// for the notification.
	/// </summary>
	[Serializable]
	public class CustomerAssignedNotificationDetails : NotificationDetails
	{
		#region Properties

		/// <summary>
		/// The id of the order.
		/// </summary>
		public long OrderId { get; set; }

		/// <summary>
		/// The customer name. 
		/// </summary>
		public string CustomerName { get; set; }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public CustomerAssignedNotificationDetails()
			: base(NotificationDetailsType.CustomerAssigned)
		{
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			OrderId = reader.ReadInt64();
			CustomerName = reader.ReadString();
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt64(OrderId);
			writer.WriteString(CustomerName);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			OrderId = reader.ReadInt64("OrderId", OrderId);
			CustomerName = reader.ReadString("CustomerName", CustomerName);
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteInt64("OrderId", OrderId);
			writer.WriteString("CustomerName", CustomerName);
		}

		#endregion
	}
	#endregion

	#region DiscountAmountAlertSettings

	/// <summary>
	/// The alert settings for a discount amount alert.
	/// </summary>
	[Serializable]
	public class DiscountAmountAlertSettings : AlertSettings
	{
		#region Properties

		/// <summary>
		/// Whether to alert based on the amount being less than or greater than the value. 
		/// </summary>
		public AlertIf AlertIf { get; set; }

		/// <summary>
		/// Whether approved discounts are excluded from the alert.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool ExcludeApprovedDiscounts { get; set; }

		/// <summary>
		/// Whether employee discounts are excluded from the alert.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool ExcludeEmployeeDiscounts { get; set; }

		/// <summary>
		/// Whether Loyalty Discounts are excluded from the alert.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool ExcludeLoyaltyDiscounts { get; set; }

		/// <summary>
		/// Whether the alert goes off only when a check is closed.
		/// </summary>
		public bool PostCloseOnly { get; set; }

		/// <summary>
		/// The value of the discount amount to alert on.
		/// </summary>
		public decimal Value { get; set; }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public DiscountAmountAlertSettings()
		{
			// These three exclusions default to true, matching the XmlSerializeDefault attributes
			// and the defaults passed to the XML reader and writer; all three places must agree.
			ExcludeApprovedDiscounts = true;
			ExcludeEmployeeDiscounts = true;
			ExcludeLoyaltyDiscounts = true;
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// The enum travels as its Int32 value, so renumbering AlertIf members changes the
			// meaning of settings already stored in binary form.
			AlertIf = (AlertIf)reader.ReadInt32();
			ExcludeApprovedDiscounts = reader.ReadBoolean();
			ExcludeEmployeeDiscounts = reader.ReadBoolean();
			ExcludeLoyaltyDiscounts = reader.ReadBoolean();
			PostCloseOnly = reader.ReadBoolean();
			Value = reader.ReadDecimal();
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32((int)AlertIf);
			writer.WriteBoolean(ExcludeApprovedDiscounts);
			writer.WriteBoolean(ExcludeEmployeeDiscounts);
			writer.WriteBoolean(ExcludeLoyaltyDiscounts);
			writer.WriteBoolean(PostCloseOnly);
			writer.WriteDecimal(Value);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			AlertIf = reader.ReadEnum<AlertIf>("AlertIf", AlertIf);
			// A missing exclusion element reads as true rather than the current value, so older
			// XML without these elements still excludes approved, employee and loyalty discounts.
			ExcludeApprovedDiscounts = reader.ReadBoolean("ExcludeApprovedDiscounts", true);
			ExcludeEmployeeDiscounts = reader.ReadBoolean("ExcludeEmployeeDiscounts", true);
			ExcludeLoyaltyDiscounts = reader.ReadBoolean("ExcludeLoyaltyDiscounts", true);
			PostCloseOnly = reader.ReadBoolean("PostCloseOnly", PostCloseOnly);
			Value = reader.ReadDecimal("Value", Value);
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteEnum<AlertIf>("AlertIf", AlertIf);
			// The third argument is the default, matching XmlSerializeDefault("true"); keep it
			// equal to the constructor default so that a value is only omitted when it is the
			// default.
			writer.WriteBoolean("ExcludeApprovedDiscounts", ExcludeApprovedDiscounts, true);
			writer.WriteBoolean("ExcludeEmployeeDiscounts", ExcludeEmployeeDiscounts, true);
			writer.WriteBoolean("ExcludeLoyaltyDiscounts", ExcludeLoyaltyDiscounts, true);
			writer.WriteBoolean("PostCloseOnly", PostCloseOnly);
			writer.WriteDecimal("Value", Value);
		}

		#endregion
	}

	#endregion

	#region NotificationDetails

	/// <summary>
	/// The base class for the details of a notification.
	/// </summary>
	[Serializable]
	[SerializeDerived(typeof(AutoClockOutNotificationDetails))]
	[SerializeDerived(typeof(CashInDrawerNotificationDetails))]
	[SerializeDerived(typeof(CustomerAssignedNotificationDetails))]
	[SerializeDerived(typeof(DiscountAmountNotificationDetails))]
	[SerializeDerived(typeof(OvertimeNotificationDetails))]
	[SerializeDerived(typeof(PaidInOutNotificationDetails))]
	[SerializeDerived(typeof(PromotionAmountNotificationDetails))]
	[SerializeDerived(typeof(ShiftExceedsScheduledNotificationDetails))]
	[SerializeDerived(typeof(VoidAmountNotificationDetails))]
	[XmlSerializeDerived(typeof(AutoClockOutNotificationDetails), "AutoClockOutNotificationDetails")]
	[XmlSerializeDerived(typeof(CashInDrawerNotificationDetails), "CashInDrawer")]
	[XmlSerializeDerived(typeof(CustomerAssignedNotificationDetails), "CustomerAssigned")]
	[XmlSerializeDerived(typeof(DiscountAmountNotificationDetails), "DiscountAmount")]
	[XmlSerializeDerived(typeof(OvertimeNotificationDetails), "OvertimeNotificationDetails")]
	[XmlSerializeDerived(typeof(PaidInOutNotificationDetails), "PaidInOut")]
	[XmlSerializeDerived(typeof(PromotionAmountNotificationDetails), "PromotionAmount")]
	[XmlSerializeDerived(typeof(ShiftExceedsScheduledNotificationDetails), "ShiftExceedsScheduledNotificationDetails")]
	[XmlSerializeDerived(typeof(VoidAmountNotificationDetails), "VoidAmount")]
	public abstract class NotificationDetails : ISerialize, IXmlSerialize
	{
		#region Id Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected virtual void Read(IReader reader)
		{
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected virtual void Write(IWriter writer)
		{
		}

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected virtual void Read(IXmlReader reader)
		{
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected virtual void Write(IXmlWriter writer)
		{
		}

		/// <summary>
		/// The explicit interface members route to the protected virtual overloads so that each
		/// derived Read or Write runs and calls base first; the base itself writes nothing, not
		/// even the Type.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Read(reader);
		}

		void ISerialize.Write(IWriter writer)
		{
			Write(writer);
		}
		void IXmlSerialize.Read(IXmlReader reader)
		{
			Read(reader);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			Write(writer);
		}

		/// <summary>
		/// The map from XML element names to derived types.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.Dictionary<string, System.Type> XmlNameTypeMap { get { return _xmlNameTypeMap; } }

		/// <summary>
		/// The map from derived types to XML element names.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.Dictionary<System.Type, string> XmlTypeNameMap { get { return _xmlTypeNameMap; } }

		/// <summary>
		/// Set only by the constructor; derived classes pass their own NotificationDetailsType, and
		/// the value is not serialized, so it comes back from the parameterless derived constructor
		/// on read.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private readonly NotificationDetailsType _type;

		/// <summary>
		/// The type of the notification details.
		/// </summary>
		public NotificationDetailsType Type { get { return _type; } }

		#endregion

		#region Operations

		/// <summary>
		/// This map and the one below must hold the same name and type pairs as the
		/// XmlSerializeDerived attributes above; a new details type needs an entry in all three,
		/// plus a tag in Notification's binary switch.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly System.Collections.Generic.Dictionary<string, System.Type> _xmlNameTypeMap = new System.Collections.Generic.Dictionary<string, System.Type>
		{
			{ "AutoClockOutNotificationDetails", typeof(AutoClockOutNotificationDetails) },
			{ "CashInDrawer", typeof(CashInDrawerNotificationDetails) },
			{ "CustomerAssigned", typeof(CustomerAssignedNotificationDetails) },
			{ "DiscountAmount", typeof(DiscountAmountNotificationDetails) },
			{ "OvertimeNotificationDetails", typeof(OvertimeNotificationDetails) },
			{ "PaidInOut", typeof(PaidInOutNotificationDetails) },
			{ "PromotionAmount", typeof(PromotionAmountNotificationDetails) },
			{ "ShiftExceedsScheduledNotificationDetails", typeof(ShiftExceedsScheduledNotificationDetails) },
			{ "VoidAmount", typeof(VoidAmountNotificationDetails) },
		};

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly System.Collections.Generic.Dictionary<System.Type, string> _xmlTypeNameMap = new System.Collections.Generic.Dictionary<System.Type, string>
		{
			{ typeof(AutoClockOutNotificationDetails), "AutoClockOutNotificationDetails" },
			{ typeof(CashInDrawerNotificationDetails), "CashInDrawer" },
			{ typeof(CustomerAssignedNotificationDetails), "CustomerAssigned" },
			{ typeof(DiscountAmountNotificationDetails), "DiscountAmount" },
			{ typeof(OvertimeNotificationDetails), "OvertimeNotificationDetails" },
			{ typeof(PaidInOutNotificationDetails), "PaidInOut" },
			{ typeof(PromotionAmountNotificationDetails), "PromotionAmount" },
			{ typeof(ShiftExceedsScheduledNotificationDetails), "ShiftExceedsScheduledNotificationDetails" },
			{ typeof(VoidAmountNotificationDetails), "VoidAmount" },
		};

		/// <summary>
		/// Constructs the class.
		/// </summary>
		protected NotificationDetails(NotificationDetailsType type)
		{
			_type = type;
		}

		#endregion
	}

	#endregion

	#region PromotionAmountAlertSettings

	/// <summary>
	/// The alert settings for a promotion amount alert.
	/// </summary>
	[Serializable]
	public class PromotionAmountAlertSettings : AlertSettings
	{
		#region Properties

		/// <summary>
		/// Whether to alert based on the amount being less than or greater than the value. 
		/// </summary>
		public AlertIf AlertIf { get; set; }

		/// <summary>
		/// Whether approved promotions are excluded from the alert.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool ExcludeApprovedPromotions { get; set; }

		/// <summary>
		/// Whether auto-applied promotions are excluded from the alert.
		/// </summary>
		[XmlSerializeDefault("true")]
		public bool ExcludeAutoAppliedPromotions { get; set; }

		/// <summary>
		/// Whether the alert goes off only when a check is closed.
		/// </summary>
		public bool PostCloseOnly { get; set; }

		/// <summary>
		/// The value of the promotion alert amount.
		/// </summary>
		public decimal Value { get; set; }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public PromotionAmountAlertSettings()
		{
			// Both exclusions default to true, in step with the XmlSerializeDefault attributes and
			// the XML read and write defaults below.
			ExcludeApprovedPromotions = true;
			ExcludeAutoAppliedPromotions = true;
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			AlertIf = (AlertIf)reader.ReadInt32();
			ExcludeApprovedPromotions = reader.ReadBoolean();
			ExcludeAutoAppliedPromotions = reader.ReadBoolean();
			PostCloseOnly = reader.ReadBoolean();
			Value = reader.ReadDecimal();
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32((int)AlertIf);
			writer.WriteBoolean(ExcludeApprovedPromotions);
			writer.WriteBoolean(ExcludeAutoAppliedPromotions);
			writer.WriteBoolean(PostCloseOnly);
			writer.WriteDecimal(Value);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			AlertIf = reader.ReadEnum<AlertIf>("AlertIf", AlertIf);
			// A missing element reads as true, not as the current value, so XML written before
			// these settings existed keeps both exclusions on.
			ExcludeApprovedPromotions = reader.ReadBoolean("ExcludeApprovedPromotions", true);
			ExcludeAutoAppliedPromotions = reader.ReadBoolean("ExcludeAutoAppliedPromotions", true);
			PostCloseOnly = reader.ReadBoolean("PostCloseOnly", PostCloseOnly);
			Value = reader.ReadDecimal("Value", Value);
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteEnum<AlertIf>("AlertIf", AlertIf);
			writer.WriteBoolean("ExcludeApprovedPromotions", ExcludeApprovedPromotions, true);
			writer.WriteBoolean("ExcludeAutoAppliedPromotions", ExcludeAutoAppliedPromotions, true);
			writer.WriteBoolean("PostCloseOnly", PostCloseOnly);
			writer.WriteDecimal("Value", Value);
		}

		#endregion
	}
	#endregion

	#region PromotionAmountNotificationDetails

	/// <summary>
	/// The details of a "promotion amount" notification, which is used in the Maintenance UI to display the reason
	/// for the notification.
	/// </summary>
	[Serializable]
	public class PromotionAmountNotificationDetails : NotificationDetails
	{
		#region Properties

		/// <summary>
		/// The amount in the currency's native decimals.
		/// </summary>
		public decimal Amount { get; set; }

		/// <summary>
		/// The applier's name.
		/// </summary>
		[SerializeNull]
		public string ApplierName { get; set; }

		/// <summary>
		/// The approver's name.
		/// </summary>
		[SerializeNull]
		public string ApproverName { get; set; }

		/// <summary>
		/// The id of the order promotion.
		/// </summary>
		public int OrderPromotionId { get; set; }

		/// <summary>
		/// The id of the order.
		/// </summary>
		public long OrderId { get; set; }

		/// <summary>
		/// The promotion name.
		/// </summary>
		public string PromotionName { get; set; }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public PromotionAmountNotificationDetails()
			: base(NotificationDetailsType.PromotionAmount)
		{
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			Amount = reader.ReadDecimal();
			ApplierName = reader.ReadStringNull();
			ApproverName = reader.ReadStringNull();
			OrderPromotionId = reader.ReadInt32();
			OrderId = reader.ReadInt64();
			PromotionName = reader.ReadString();
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal(Amount);
			writer.WriteStringNull(ApplierName);
			writer.WriteStringNull(ApproverName);
			writer.WriteInt32(OrderPromotionId);
			writer.WriteInt64(OrderId);
			writer.WriteString(PromotionName);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			Amount = reader.ReadDecimal("Amount", Amount);
			ApplierName = reader.ReadString("ApplierName", ApplierName);
			ApproverName = reader.ReadString("ApproverName", ApproverName);
			OrderPromotionId = reader.ReadInt32("OrderPromotionId", OrderPromotionId);
			OrderId = reader.ReadInt64("OrderId", OrderId);
			PromotionName = reader.ReadString("PromotionName", PromotionName);
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal("Amount", Amount);
			writer.WriteString("ApplierName", ApplierName);
			writer.WriteString("ApproverName", ApproverName);
			writer.WriteInt32("OrderPromotionId", OrderPromotionId);
			writer.WriteInt64("OrderId", OrderId);
			writer.WriteString("PromotionName", PromotionName);
		}

		#endregion
	}

	#endregion

	#region DiscountAmountNotificationDetails

	/// <summary>
	/// The details of a "discount amount" notification, which is used in the Maintenance UI to display the reason
	/// for the notification.
	/// </summary>
	[Serializable]
	public class DiscountAmountNotificationDetails : NotificationDetails
	{
		#region Properties

		/// <summary>
		/// The amount in the currency's native decimals.
		/// </summary>
		public decimal Amount { get; set; }

		/// <summary>
		/// The applier's name.
		/// </summary>
		public string ApplierName { get; set; }

		/// <summary>
		/// The approver's name.
		/// </summary>
		[SerializeNull]
		public string ApproverName { get; set; }

		/// <summary>
		/// The discount name.
		/// </summary>
		public string DiscountName { get; set; }

		/// <summary>
		/// The order discount id.
		/// </summary>
		public int OrderDiscountId { get; set; }

		/// <summary>
		/// The order id.
		/// </summary>
		public long OrderId { get; set; }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public DiscountAmountNotificationDetails()
			: base(NotificationDetailsType.DiscountAmount)
		{
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			Amount = reader.ReadDecimal();
			ApplierName = reader.ReadString();
			ApproverName = reader.ReadStringNull();
			DiscountName = reader.ReadString();
			OrderDiscountId = reader.ReadInt32();
			OrderId = reader.ReadInt64();
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal(Amount);
			writer.WriteString(ApplierName);
			writer.WriteStringNull(ApproverName);
			writer.WriteString(DiscountName);
			writer.WriteInt32(OrderDiscountId);
			writer.WriteInt64(OrderId);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			Amount = reader.ReadDecimal("Amount", Amount);
			ApplierName = reader.ReadString("ApplierName", ApplierName);
			ApproverName = reader.ReadString("ApproverName", ApproverName);
			DiscountName = reader.ReadString("DiscountName", DiscountName);
			OrderDiscountId = reader.ReadInt32("OrderDiscountId", OrderDiscountId);
			OrderId = reader.ReadInt64("OrderId", OrderId);
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteDecimal("Amount", Amount);
			writer.WriteString("ApplierName", ApplierName);
			writer.WriteString("ApproverName", ApproverName);
			writer.WriteString("DiscountName", DiscountName);
			writer.WriteInt32("OrderDiscountId", OrderDiscountId);
			writer.WriteInt64("OrderId", OrderId);
		}

		#endregion
	}
	#endregion

	#region CashInDrawerNotificationDetails

	/// <summary>
	/// The details of a "cash in drawer" notification, which is used in the Maintenance UI to display the reason
	/// for the notification.
	/// </summary>
	[Serializable]
	public class CashInDrawerNotificationDetails : NotificationDetails
	{
		#region Properties

		/// <summary>
		/// The name of the drawer.
		/// </summary>
		public string DrawerName { get; set; }

		/// <summary>
		/// The name of the owner of the drawer. May be null.
		/// </summary>
		[SerializeNull]
		public string OwnerName { get; set; }

		/// <summary>
		/// The drawer's till number.
		/// </summary>
		public int TillNumber { get; set; }

		/// <summary>
		/// The value of the amount of cash in the drawer.
		/// </summary>
		public decimal Value { get; set; }

		#endregion

		#region Operations

		/// <summary>
		/// Constructs the class.
		/// </summary>
		public CashInDrawerNotificationDetails()
			: base(NotificationDetailsType.CashInDrawer)
		{
		}

		#endregion

		#region ISerialize Members

		/// <summary>
		/// Deserializes the object from the reader.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			DrawerName = reader.ReadString();
			OwnerName = reader.ReadStringNull();
			TillNumber = reader.ReadInt32();
			Value = reader.ReadDecimal();
		}

		/// <summary>
		/// Serializes the object to the writer.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteString(DrawerName);
			writer.WriteStringNull(OwnerName);
			writer.WriteInt32(TillNumber);
			writer.WriteDecimal(Value);
		}

		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Deserializes the object from the XML reader.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			DrawerName = reader.ReadString("DrawerName", DrawerName);
			OwnerName = reader.ReadString("OwnerName", OwnerName);
			TillNumber = reader.ReadInt32("TillNumber", TillNumber);
			Value = reader.ReadDecimal("Value", Value);
		}

		/// <summary>
		/// Serializes the object to the XML writer.
		/// </summary>
		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteString("DrawerName", DrawerName);
			writer.WriteString("OwnerName", OwnerName);
			writer.WriteInt32("TillNumber", TillNumber);
			writer.WriteDecimal("Value", Value);
		}

		#endregion
	}

	#endregion

	#region AlertNotification

	/// <summary>
	/// A notification for an alert that has fired.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class Notification : ISerialize
	{
		#region Properties

		/// <summary>
		/// The date and time the notification was acknowledged, if it was acknowledged.
		/// </summary>
		public DateTime AcknowledgedTime { get; set; }

		/// <summary>
		/// The alert unique identifier.
		/// </summary>
		public int AlertId { get; set; }

		/// <summary>
		/// The date and time the notification was created.
		/// </summary>
		public DateTime CreatedTime { get; set; }

		/// <summary>
		/// The details of the notification.
		/// </summary>
		public NotificationDetails Details { get; set; }

		/// <summary>
		/// The date and time the notification expires.
		/// </summary>
		public DateTime ExpiredTime { get; set; }

		/// <summary>
		/// The notification unique identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// The date and time the notification was last sent.
		/// </summary>
		public DateTime LastSendTime { get; set; }

		/// <summary>
		/// The number of times the notification was sent.
		/// </summary>
		public int SendCount { get; set; }

		#endregion

		#region Operations

		void ISerialize.Read(IReader reader)
		{
			AcknowledgedTime = reader.ReadDateTime();
			AlertId = reader.ReadInt32();
			CreatedTime = reader.ReadDateTime();

			// A one-byte tag picks the concrete details type. Tags 0 to 8 follow the alphabetical
			// class order and must match the if-chain in Write; an unknown tag throws rather than
			// leaving Details unset.
			var detailsType = reader.ReadByte();
			switch (detailsType)
			{
				case 0:
					Details = reader.ReadObject<AutoClockOutNotificationDetails>();
					break;
				case 1:
					Details = reader.ReadObject<CashInDrawerNotificationDetails>();
					break;
				case 2:
					Details = reader.ReadObject<CustomerAssignedNotificationDetails>();
					break;
				case 3:
					Details = reader.ReadObject<DiscountAmountNotificationDetails>();
					break;
				case 4:
					Details = reader.ReadObject<OvertimeNotificationDetails>();
					break;
				case 5:
					Details = reader.ReadObject<PaidInOutNotificationDetails>();
					break;
				case 6:
					Details = reader.ReadObject<PromotionAmountNotificationDetails>();
					break;
				case 7:
					Details = reader.ReadObject<ShiftExceedsScheduledNotificationDetails>();
					break;
				case 8:
					Details = reader.ReadObject<VoidAmountNotificationDetails>();
					break;
				default:
					throw new InvalidDerivedTypeException();
			}

			// The remaining fields follow the details object, in the same order as Write.
			ExpiredTime = reader.ReadDateTime();
			Id = reader.ReadInt32();
			LastSendTime = reader.ReadDateTime();
			SendCount = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteDateTime(AcknowledgedTime);
			writer.WriteInt32(AlertId);
			writer.WriteDateTime(CreatedTime);

			// Each tag must equal the case used in Read for the same type. A null Details or an
			// unlisted subclass throws here, so such a notification cannot be written.
			if (Details is AutoClockOutNotificationDetails)
			{
				writer.WriteByte(0);
			}
			else if (Details is CashInDrawerNotificationDetails)
			{
				writer.WriteByte(1);
			}
			else if (Details is CustomerAssignedNotificationDetails)
			{
				writer.WriteByte(2);
			}
			else if (Details is DiscountAmountNotificationDetails)
			{
				writer.WriteByte(3);
			}
			else if (Details is OvertimeNotificationDetails)
			{
				writer.WriteByte(4);
			}
			else if (Details is PaidInOutNotificationDetails)
			{
				writer.WriteByte(5);
			}
			else if (Details is PromotionAmountNotificationDetails)
			{
				writer.WriteByte(6);
			}
			else if (Details is ShiftExceedsScheduledNotificationDetails)
			{
				writer.WriteByte(7);
			}
			else if (Details is VoidAmountNotificationDetails)
			{
				writer.WriteByte(8);
			}
			else
			{
				throw new InvalidDerivedTypeException();
			}

			// The object is written after its tag, because Read needs the tag before it can choose
			// the type to read.
			writer.WriteObject(Details);
			writer.WriteDateTime(ExpiredTime);
			writer.WriteInt32(Id);
			writer.WriteDateTime(LastSendTime);
			writer.WriteInt32(SendCount);
		}

		#endregion
	}

	#endregion

	#region NotificationList

	/// <summary>
	/// The list of notifications returned from a fetch.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class Notifications : System.Collections.Generic.List<Notification>, ISerialize
	{
		void ISerialize.Read(IReader reader)
		{
			var count = reader.ReadInt32();

			// Setting Capacity to the stored count avoids repeated growth while adding; a negative
			// count would make this assignment throw.
			Capacity = count;

			for (var index = 0; index < count; ++index)
			{
				var value = reader.ReadObject<Notification>();

				Add(value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// The count is written first so that Read knows how many notifications follow.
			writer.WriteInt32(Count);

			foreach (var notification in this)
			{
				writer.WriteObject(notification);
			}
		}
	}

	#endregion
}

#endregion
