using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;


namespace Pos.Settings
{
	/// <summary>
	/// Provides options for managing Loyalty provider behaviors for Paytronix
	/// </summary>
	[DataContract]
	public class PaytronixLoyaltyProviderOptions : LoyaltyProviderOptions
	{
		/// <summary>
		/// Gets or sets the Searchable fields for a Paytronix account
		/// </summary>
		[DataMember]
		public AccountSearchableFields SearchableFields { get; set; }

		private int? _applyStoredValuePerk;
		/// <summary>
		/// Gets or sets the Stored Value Perk to apply
		/// </summary>
		[DataMember]
		public int? ApplyStoredValuePerk
		{
			get { return _applyStoredValuePerk; }
			set { SetProperty(ref _applyStoredValuePerk, value); }
		}

		private int? _applyAllRewardsPerk;
		/// <summary>
		/// Gets or sets the All Rewards Perk to apply
		/// </summary>
		[DataMember]
		public int? ApplyAllRewardsPerk
		{
			get { return _applyAllRewardsPerk; }
			set { SetProperty(ref _applyAllRewardsPerk, value); }
		}

		private int? _defaultLoyaltyItemId;
		/// <summary>
		/// Item used to enroll guest
		/// </summary>
		[DataMember]
		public int? DefaultLoyaltyItemId
		{
			get { return _defaultLoyaltyItemId; }
			set { SetProperty(ref _defaultLoyaltyItemId, value); }
		}

		private int _merchantId;
		/// <summary>
		/// Gets or sets the Merchant ID
		/// </summary>
		[DataMember]
		[TypingIgnore]
		public int MerchantId
		{
			get { return _merchantId; }
			set { SetProperty(ref _merchantId, value); }
		}

		[SerializeNull]
		private string _password;
		/// <summary>
		/// Gets or sets the password
		/// </summary>
		[DataMember]
		public string Password
		{
			get { return _password; }
			set { SetProperty(ref _password, value); }
		}

		private bool _printMemberSummaryOnReceipt;
		/// <summary>
		/// Print a member summary if it’s required by the member requirements document
		/// </summary>
		[DataMember]
		public bool PrintMemberSummaryOnReceipt
		{
			get { return _printMemberSummaryOnReceipt; }
			set { SetProperty(ref _printMemberSummaryOnReceipt, value); }
		}

		private bool _showBalanceInquiryWhenAssigned;
		/// <summary>
		/// Gets or sets whether to show the Balance inquiry button when a is assigned
		/// </summary>
		[DataMember]
		public bool ShowBalanceInquiryWhenAssigned
		{
			get { return _showBalanceInquiryWhenAssigned; }
			set { SetProperty(ref _showBalanceInquiryWhenAssigned, value); }
		}

		private bool _showCheckinsQueryButton;
		/// <summary>
		/// Whether check-ins should be queried for each guest that is queried for loyalty information. If this option is enabled,
		/// a dropdown will be displayed to allow the direct selection of a check in.
		/// </summary>
		[DataMember]
		public bool ShowCheckinsQueryButton
		{
			get { return _showCheckinsQueryButton; }
			set { SetProperty(ref _showCheckinsQueryButton, value); }
		}

		[SerializeNull]
		private string _storeCode;
		/// <summary>
		/// Gets or sets the Store code
		/// </summary>
		[DataMember]
		public string StoreCode
		{
			get { return _storeCode; }
			set { SetProperty(ref _storeCode, value); }
		}

		[SerializeNull]
		private string _url;
		/// <summary>
		/// Gets or sets the URL
		/// </summary>
		[DataMember]
		public string Url
		{
			get { return _url; }
			set { SetProperty(ref _url, value); }
		}

		[SerializeNull]
		private string _username;
		/// <summary>
		/// Gets or sets the Username
		/// </summary>
		[DataMember]
		public string Username
		{
			get { return _username; }
			set { SetProperty(ref _username, value); }
		}

		/// <summary>
		/// Create a new PaytronixLoyaltyProviderOptions object.
		/// </summary>
		public PaytronixLoyaltyProviderOptions()
			: base(LoyaltyProvider.Paytronix)
		{
			// SearchableFields starts non-null so that a newly built object can be written without
			// setting it first. Read replaces it with whatever the stream holds.
			SearchableFields = new AccountSearchableFields();
		}

		/// <summary>
		/// Read the contents of this object from the specified reader.
		/// </summary>
		/// <param name="reader">The IReader to read from.</param>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// The binary order here (all rewards perk before stored value perk) differs from the
			// property order. It must match Write exactly, field for field, or every later field
			// will be read from the wrong bytes.
			_applyAllRewardsPerk = reader.ReadInt32Null();
			_applyStoredValuePerk = reader.ReadInt32Null();
			_defaultLoyaltyItemId = reader.ReadInt32Null();
			// MerchantId is a plain int and has no null form: it is always written, and it
			// defaults to 0.
			_merchantId = reader.ReadInt32();
			// The nullable string reads keep null distinct from an empty string, which agrees with
			// the SerializeNull marks on these fields.
			_password = reader.ReadStringNull();
			_printMemberSummaryOnReceipt = reader.ReadBoolean();
			_showBalanceInquiryWhenAssigned = reader.ReadBoolean();
			_showCheckinsQueryButton = reader.ReadBoolean();
			_storeCode = reader.ReadStringNull();
			_url = reader.ReadStringNull();
			_username = reader.ReadStringNull();
			// SearchableFields goes last, after the flat fields, in the same place Write puts it.
			SearchableFields = reader.ReadObject<AccountSearchableFields>();
		}

		/// <summary>
		/// Writes the contents of this object to the specified writer.
		/// </summary>
		/// <param name="writer">The IWriter to write to.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32Null(_applyAllRewardsPerk);
			writer.WriteInt32Null(_applyStoredValuePerk);
			writer.WriteInt32Null(_defaultLoyaltyItemId);
			writer.WriteInt32(_merchantId);
			writer.WriteStringNull(_password);
			writer.WriteBoolean(_printMemberSummaryOnReceipt);
			writer.WriteBoolean(_showBalanceInquiryWhenAssigned);
			writer.WriteBoolean(_showCheckinsQueryButton);
			writer.WriteStringNull(_storeCode);
			writer.WriteStringNull(_url);
			writer.WriteStringNull(_username);
			// Every change to this sequence must be made in Read as well, and data already stored
			// in the old layout will no longer load.
			writer.WriteObject(SearchableFields);
		}
	}
}
