/*
 * Holds the settings of the built-in loyalty provider: email and receipt options, card-use and
 * swipe limits, and registration fields and attributes for in-store and online sign-up. It also
 * holds the reward prompts. The constructor tags the instance as the Syrator provider and creates
 * empty nested option objects and lists, so a fresh instance has no null members. Read and Write
 * then stream every field after the base provider fields in one shared order. Nested objects
 * travel through the object-null pair and the attribute lists through the object-list pair.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The options of the built-in loyalty program.
	/// </summary>
	[DataContract]
	public class SyratorLoyaltyProviderOptions : LoyaltyProviderOptions
	{
		bool _addFooterToEmails;
		string _administratorEmail;
		bool _captureBirthDateYear;
		/// <summary>
		/// A byte, so the daily limit ranges from 0 to 255 and is streamed as one byte.
		/// EnforceCardUseDailyLimit is a separate flag stored further on.
		/// </summary>
		byte _cardUseDailyLimit;
		/// <summary>
		/// Three fields share the CustomerFieldOptions type: display, in-store required and online
		/// required. The constructor gives each its own instance.
		/// </summary>
		CustomerFieldOptions _customerDisplayFields;
		int? _defaultLoyaltyCardId;
		bool _enforceCardUseDailyLimit;
		List<CustomerAttributeOption> _inStoreRegistrationCustomerAttributes;
		CustomerFieldOptions _inStoreRegistrationRequiredFields;
		/// <summary>
		/// Like the daily limit, kept and streamed as a single byte, 0 to 255.
		/// </summary>
		byte _newCardSwipesNeeded;
		GuestCheckMessage _nonMemberReceiptMessage;
		List<CustomerAttributeOption> _onlineRegistrationCustomerAttributes;
		CustomerFieldOptions _onlineRegistrationRequiredFields;
		bool _printMemberSummaryOnReceipt;
		bool _printRewardsSeparate;
		bool _promptToRedeemRewards;
		/// <summary>
		/// A short, so the reminder period can hold any value from -32768 to 32767. It is streamed
		/// through the Int16 pair.
		/// </summary>
		short _registrationReminderDays;
		bool _requireEmailVerification;
		bool _requireSwipeToAssociateAccount;
		bool _requireSwipeToCreateAccount;
		bool _useMultiRewardSelectionDialog;

		[DataMember]
		public bool AddFooterToEmails
		{
			get { return _addFooterToEmails; }
			set { SetProperty(ref _addFooterToEmails, value); }
		}

		[DataMember]
		public string AdministratorEmail
		{
			get { return _administratorEmail; }
			set { SetProperty(ref _administratorEmail, value); }
		}

		[DataMember]
		public bool CaptureBirthDateYear
		{
			get { return _captureBirthDateYear; }
			set { SetProperty(ref _captureBirthDateYear, value); }
		}

		[DataMember]
		public byte CardUseDailyLimit
		{
			get { return _cardUseDailyLimit; }
			set { SetProperty(ref _cardUseDailyLimit, value); }
		}

		[DataMember]
		public CustomerFieldOptions CustomerDisplayFields
		{
			get { return _customerDisplayFields; }
			set { SetProperty(ref _customerDisplayFields, value); }
		}

		[DataMember]
		public int? DefaultLoyaltyCardId
		{
			get { return _defaultLoyaltyCardId; }
			set { SetProperty(ref _defaultLoyaltyCardId, value); }
		}

		[DataMember]
		public bool EnforceCardUseDailyLimit
		{
			get { return _enforceCardUseDailyLimit; }
			set { SetProperty(ref _enforceCardUseDailyLimit, value); }
		}

		[DataMember]
		public List<CustomerAttributeOption> InStoreRegistrationCustomerAttributes
		{
			get { return _inStoreRegistrationCustomerAttributes; }
			set { SetProperty(ref _inStoreRegistrationCustomerAttributes, value); }
		}

		[DataMember]
		public CustomerFieldOptions InStoreRegistrationRequiredFields
		{
			get { return _inStoreRegistrationRequiredFields; }
			set { SetProperty(ref _inStoreRegistrationRequiredFields, value); }
		}

		[DataMember]
		public byte NewCardSwipesNeeded
		{
			get { return _newCardSwipesNeeded; }
			set { SetProperty(ref _newCardSwipesNeeded, value); }
		}

		[DataMember]
		public GuestCheckMessage NonMemberReceiptMessage
		{
			get { return _nonMemberReceiptMessage; }
			set { SetProperty(ref _nonMemberReceiptMessage, value); }
		}

		[DataMember]
		public List<CustomerAttributeOption> OnlineRegistrationCustomerAttributes
		{
			get { return _onlineRegistrationCustomerAttributes; }
			set { SetProperty(ref _onlineRegistrationCustomerAttributes, value); }
		}

		[DataMember]
		public CustomerFieldOptions OnlineRegistrationRequiredFields
		{
			get { return _onlineRegistrationRequiredFields; }
			set { SetProperty(ref _onlineRegistrationRequiredFields, value); }
		}

		[DataMember]
		public bool PrintMemberSummaryOnReceipt
		{
			get { return _printMemberSummaryOnReceipt; }
			set { SetProperty(ref _printMemberSummaryOnReceipt, value); }
		}

		[DataMember]
		public bool PrintRewardsSeparate
		{
			get { return _printRewardsSeparate; }
			set { SetProperty(ref _printRewardsSeparate, value); }
		}

		[DataMember]
		public bool PromptToRedeemRewards
		{
			get { return _promptToRedeemRewards; }
			set { SetProperty(ref _promptToRedeemRewards, value); }
		}

		[DataMember]
		public short RegistrationReminderDays
		{
			get { return _registrationReminderDays; }
			set { SetProperty(ref _registrationReminderDays, value); }
		}

		[DataMember]
		public bool RequireEmailVerification
		{
			get { return _requireEmailVerification; }
			set { SetProperty(ref _requireEmailVerification, value); }
		}

		[DataMember]
		public bool RequireSwipeToAssociateAccount
		{
			get { return _requireSwipeToAssociateAccount; }
			set { SetProperty(ref _requireSwipeToAssociateAccount, value); }
		}

		[DataMember]
		public bool RequireSwipeToCreateAccount
		{
			get { return _requireSwipeToCreateAccount; }
			set { SetProperty(ref _requireSwipeToCreateAccount, value); }
		}

		[DataMember]
		public bool UseMultiRewardSelectionDialog
		{
			get { return _useMultiRewardSelectionDialog; }
			set { SetProperty(ref _useMultiRewardSelectionDialog, value); }
		}

		/// <summary>
		/// Passes LoyaltyProvider.Syrator to the base, so the provider kind is fixed at
		/// construction. The nested objects built here are only defaults that Read later
		/// overwrites.
		/// </summary>
		public SyratorLoyaltyProviderOptions() : base(LoyaltyProvider.Syrator)
		{
			_customerDisplayFields = new CustomerFieldOptions();
			_inStoreRegistrationCustomerAttributes = new List<CustomerAttributeOption>();
			_inStoreRegistrationRequiredFields = new CustomerFieldOptions();
			_nonMemberReceiptMessage = new GuestCheckMessage();
			_onlineRegistrationCustomerAttributes = new List<CustomerAttributeOption>();
			_onlineRegistrationRequiredFields = new CustomerFieldOptions();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_addFooterToEmails = reader.ReadBoolean();
			_administratorEmail = reader.ReadStringNull();
			_captureBirthDateYear = reader.ReadBoolean();
			_cardUseDailyLimit = reader.ReadByte();
			// Read assigns whatever ReadObjectNull returns, replacing the instance the constructor
			// made rather than filling it in.
			_customerDisplayFields = reader.ReadObjectNull<CustomerFieldOptions>();
			_defaultLoyaltyCardId = reader.ReadInt32Null();
			_enforceCardUseDailyLimit = reader.ReadBoolean();
			// The in-store attribute list comes before the in-store required fields, and the
			// online list before the online required fields. Write keeps the same interleaving,
			// which the reader depends on.
			_inStoreRegistrationCustomerAttributes = reader.ReadObjectList<CustomerAttributeOption>();
			_inStoreRegistrationRequiredFields = reader.ReadObjectNull<CustomerFieldOptions>();
			_newCardSwipesNeeded = reader.ReadByte();
			_nonMemberReceiptMessage = reader.ReadObjectNull<GuestCheckMessage>();
			_onlineRegistrationCustomerAttributes = reader.ReadObjectList<CustomerAttributeOption>();
			_onlineRegistrationRequiredFields = reader.ReadObjectNull<CustomerFieldOptions>();
			_printMemberSummaryOnReceipt = reader.ReadBoolean();
			_printRewardsSeparate = reader.ReadBoolean();
			_promptToRedeemRewards = reader.ReadBoolean();
			// Read as a 16-bit value to match WriteInt16. Reading any other width here would
			// misalign every later field.
			_registrationReminderDays = reader.ReadInt16();
			_requireEmailVerification = reader.ReadBoolean();
			_requireSwipeToAssociateAccount = reader.ReadBoolean();
			_requireSwipeToCreateAccount = reader.ReadBoolean();
			_useMultiRewardSelectionDialog = reader.ReadBoolean();
		}

		/// <summary>
		/// Write mirrors Read field for field: after base.Write it emits the same sequence, so a
		/// new field must go into both methods at the same position.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_addFooterToEmails);
			writer.WriteStringNull(_administratorEmail);
			writer.WriteBoolean(_captureBirthDateYear);
			writer.WriteByte(_cardUseDailyLimit);
			// Nested options go through WriteObjectNull, the counterpart of ReadObjectNull in
			// Read, while the two attribute lists use WriteObjectList.
			writer.WriteObjectNull(_customerDisplayFields);
			writer.WriteInt32Null(_defaultLoyaltyCardId);
			writer.WriteBoolean(_enforceCardUseDailyLimit);
			writer.WriteObjectList(_inStoreRegistrationCustomerAttributes);
			writer.WriteObjectNull(_inStoreRegistrationRequiredFields);
			writer.WriteByte(_newCardSwipesNeeded);
			writer.WriteObjectNull(_nonMemberReceiptMessage);
			writer.WriteObjectList(_onlineRegistrationCustomerAttributes);
			writer.WriteObjectNull(_onlineRegistrationRequiredFields);
			writer.WriteBoolean(_printMemberSummaryOnReceipt);
			writer.WriteBoolean(_printRewardsSeparate);
			writer.WriteBoolean(_promptToRedeemRewards);
			// The reminder days use WriteInt16 to pair with ReadInt16 in Read.
			writer.WriteInt16(_registrationReminderDays);
			writer.WriteBoolean(_requireEmailVerification);
			writer.WriteBoolean(_requireSwipeToAssociateAccount);
			writer.WriteBoolean(_requireSwipeToCreateAccount);
			writer.WriteBoolean(_useMultiRewardSelectionDialog);
		}
	}
}
