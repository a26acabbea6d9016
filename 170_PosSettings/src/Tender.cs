/*
 * Holds the settings of one tender as a named settings object that also reports an active status.
 * Each public property reads its own private field and writes it through SetProperty from the base
 * class. Read and Write turn the same fields into a binary record, after the base class's own
 * data. The two methods must list the fields in exactly the same order and with the same sizes, or
 * every value after the first mismatch is read from the wrong bytes.
 */
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContract]
	public class Tender : NamedSettingsObject, IActiveStatus
	{
		/// <summary>
		/// These fields hold the property values. Read assigns them directly rather than going
		/// through the setters and SetProperty.
		/// </summary>
		bool _allowChange;
		bool _allowTips;
		bool _allowTipAdjustOnRegister;
		bool _canBeUsedForDeposit;
		CardType _cardType;
		decimal _defaultAmount;
		bool _isActive;
		/// <summary>
		/// The minimum and maximum account digits are separate bytes, each in the range 0 to 255.
		/// Nothing in this class checks one against the other.
		/// </summary>
		byte _maximumAccountDigits;
		decimal _maximumTipPercent;
		byte _minimumAccountDigits;
		bool _openDrawer;
		bool _printCreditVouchers;
		/// <summary>
		/// This is the only enum here that is stored as a signed byte, so its values may be
		/// negative.
		/// </summary>
		ReconciliationMethod _reconciliationMethod;
		bool _requiresAuthorization;
		bool _signatureCapture;
		TenderType _type;
		decimal _varianceAmount;

		[DataMember]
		public bool AllowChange
		{
			get { return _allowChange; }

			set { SetProperty(ref _allowChange, value); }
		}

		[DataMember]
		public bool AllowTips
		{
			get { return _allowTips; }

			set { SetProperty(ref _allowTips, value); }
		}

		[DataMember]
		public bool AllowTipAdjustOnRegister
		{
			get { return _allowTipAdjustOnRegister; }

			set { SetProperty(ref _allowTipAdjustOnRegister, value); }
		}

		[DataMember]
		public bool CanBeUsedForDeposit
		{
			get { return _canBeUsedForDeposit; }

			set { SetProperty(ref _canBeUsedForDeposit, value); }
		}

		[DataMember]
		public CardType CardType
		{
			get { return _cardType; }

			set { SetProperty(ref _cardType, value); }
		}

		[DataMember]
		public decimal DefaultAmount
		{
			get { return _defaultAmount; }

			set { SetProperty(ref _defaultAmount, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public byte MaximumAccountDigits
		{
			get
			{
				return _maximumAccountDigits;
			}

			set
			{
				SetProperty(ref _maximumAccountDigits, value);
			}
		}

		[DataMember]
		public decimal MaximumTipPercent
		{
			get { return _maximumTipPercent; }

			set { SetProperty(ref _maximumTipPercent, value); }
		}

		[DataMember]
		public byte MinimumAccountDigits
		{
			get
			{
				return _minimumAccountDigits;
			}

			set
			{
				SetProperty(ref _minimumAccountDigits, value);
			}
		}

		[DataMember]
		public bool OpenDrawer
		{
			get { return _openDrawer; }

			set { SetProperty(ref _openDrawer, value); }
		}

		[DataMember]
		public bool PrintCreditVouchers
		{
			get { return _printCreditVouchers; }

			set { SetProperty(ref _printCreditVouchers, value); }
		}

		[DataMember]
		public ReconciliationMethod ReconciliationMethod
		{
			get { return _reconciliationMethod; }

			set { SetProperty(ref _reconciliationMethod, value); }
		}

		[DataMember]
		public bool RequiresAuthorization
		{
			get { return _requiresAuthorization; }

			set { SetProperty(ref _requiresAuthorization, value); }
		}

		[DataMember]
		public bool SignatureCapture
		{
			get { return _signatureCapture; }

			set { SetProperty(ref _signatureCapture, value); }
		}

		[DataMember]
		public TenderType Type
		{
			get { return _type; }

			set { SetProperty(ref _type, value); }
		}

		[DataMember]
		public decimal VarianceAmount
		{
			get { return _varianceAmount; }

			set { SetProperty(ref _varianceAmount, value); }
		}

		/// <summary>
		/// The base class is read first, then the fields in the order that Write emits them. A new
		/// field must go at the same position in both methods.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			_allowChange = reader.ReadBoolean();
			_allowTips = reader.ReadBoolean();
			_allowTipAdjustOnRegister = reader.ReadBoolean();
			_canBeUsedForDeposit = reader.ReadBoolean();
			// The enum casts do not check the byte they read. An undefined value such as 200
			// becomes an enum value with no named member.
			_cardType = (CardType)reader.ReadByte();
			_defaultAmount = reader.ReadDecimal();
			_isActive = reader.ReadBoolean();
			_maximumAccountDigits = reader.ReadByte();
			_maximumTipPercent = reader.ReadDecimal();
			_minimumAccountDigits = reader.ReadByte();
			_openDrawer = reader.ReadBoolean();
			_printCreditVouchers = reader.ReadBoolean();
			// ReadSByte pairs with WriteSByte in Write. Reading this field with ReadByte would
			// turn -1 into 255.
			_reconciliationMethod = (ReconciliationMethod)reader.ReadSByte();
			_requiresAuthorization = reader.ReadBoolean();
			_signatureCapture = reader.ReadBoolean();
			_type = (TenderType)reader.ReadByte();
			_varianceAmount = reader.ReadDecimal();
		}

		/// <summary>
		/// Writes the base class first, then one value per field: a single byte for each bool and
		/// enum, and a full decimal for each of the three amounts.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteBoolean(_allowChange);
			writer.WriteBoolean(_allowTips);
			writer.WriteBoolean(_allowTipAdjustOnRegister);
			writer.WriteBoolean(_canBeUsedForDeposit);
			writer.WriteByte((byte)_cardType);
			writer.WriteDecimal(_defaultAmount);
			writer.WriteBoolean(_isActive);
			writer.WriteByte(_maximumAccountDigits);
			writer.WriteDecimal(_maximumTipPercent);
			writer.WriteByte(_minimumAccountDigits);
			writer.WriteBoolean(_openDrawer);
			writer.WriteBoolean(_printCreditVouchers);
			// The method's value must lie between -128 and 127 to fit in the signed byte.
			writer.WriteSByte((sbyte)_reconciliationMethod);
			writer.WriteBoolean(_requiresAuthorization);
			writer.WriteBoolean(_signatureCapture);
			writer.WriteByte((byte)_type);
			writer.WriteDecimal(_varianceAmount);
		}
	}
}
