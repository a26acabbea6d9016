/*
 * Holds the settings for one loyalty card definition as a named settings object that can be marked
 * active. Scalar options live in private fields behind SetProperty setters, and three child lists
 * hold the card's discounts, number ranges and plan links. Read and Write carry the object over a
 * positional binary stream: the base object's data first, then the scalar fields in one fixed
 * order, then each list as a count followed by its elements. Nothing in the stream names a field,
 * so the two methods must always change together.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// The loyalty card.
	/// </summary>
	[DataContractAttribute]
	public class LoyaltyCard : NamedSettingsObject, IActiveStatus
	{
		/// <summary>
		/// Backing fields for the properties below; Read assigns them directly, so loading from a
		/// stream does not pass through SetProperty.
		/// </summary>
		private bool _approvalNeeded;
		[SerializeNull]
		private string _description;
		private short _discountExpirationDays;
		private bool _discountsRequireRegistration;
		private int? _enrollCardItemId;
		private short _expirationDays;
		private int? _imageId;
		private bool _isActive;
		/// <summary>
		/// Kept and serialized as a single byte, so the digit count can only range from 0 to 255.
		/// </summary>
		private byte _numberLength;
		[SerializeNull]
		private string _prefix;
		private int? _renewCardItemId;
		private bool _requireSwipeToAssociateAccount;
		private GuestCheckMessage _welcomeMessage;
		private int? _welcomeSurveyId;
		
		[DataMemberAttribute]
		public bool ApprovalNeeded
		{
			get { return _approvalNeeded; }
			set { SetProperty(ref _approvalNeeded, value, "ApprovalNeeded"); }
		}
		
		[DataMemberAttribute]
		public string Description
		{
			get { return _description; }
			set { SetProperty(ref _description, value, "Description"); }
		}
		
		[DataMemberAttribute]
		public short DiscountExpirationDays
		{
			get { return _discountExpirationDays; }
			set { SetProperty(ref _discountExpirationDays, value, "DiscountExpirationDays"); }
		}
		
		/// <summary>
		/// The three list properties are plain auto-properties with no SetProperty call, so
		/// replacing or editing them goes straight to the list; Write reads Count on each, so they
		/// must be non-null when it runs.
		/// </summary>
		[DataMemberAttribute]
		public List<LoyaltyCardDiscount> Discounts { get; set; }
		
		[DataMemberAttribute]
		public bool DiscountsRequireRegistration
		{
			get { return _discountsRequireRegistration; }
			set { SetProperty(ref _discountsRequireRegistration, value, "DiscountsRequireRegistration"); }
		}
		
		[DataMemberAttribute]
		public int? EnrollCardItemId
		{
			get { return _enrollCardItemId; }
			set { SetProperty(ref _enrollCardItemId, value, "EnrollCardItemId"); }
		}
		
		/// <summary>
		/// The number of days that the loyalty card can be used.
		/// </summary>
		[DataMemberAttribute]
		public short ExpirationDays
		{
			get { return _expirationDays; }
			set { SetProperty(ref _expirationDays, value, "ExpirationDays"); }
		}
		
		[DataMemberAttribute]
		public int? ImageId
		{
			get { return _imageId; }
			set { SetProperty(ref _imageId, value, "ImageId"); }
		}
		
		[DataMemberAttribute]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value, "IsActive"); }
		}
		
		/// <summary>
		/// The number of digits in the loyalty card number.
		/// </summary>
		[DataMemberAttribute]
		public byte NumberLength
		{
			get { return _numberLength; }
			set { SetProperty(ref _numberLength, value, "NumberLength"); }
		}
		
		[DataMemberAttribute]
		public List<LoyaltyCardNumberRange> NumberRanges { get; set; }
		
		[DataMemberAttribute]
		public List<LoyaltyCardPlan> Plans { get; set; }
		
		[DataMemberAttribute]
		public string Prefix
		{
			get { return _prefix; }
			set { SetProperty(ref _prefix, value, "Prefix"); }
		}
		
		[DataMemberAttribute]
		public int? RenewCardItemId
		{
			get { return _renewCardItemId; }
			set { SetProperty(ref _renewCardItemId, value, "RenewCardItemId"); }
		}
		
		[DataMemberAttribute]
		public bool RequireSwipeToAssociateAccount
		{
			get { return _requireSwipeToAssociateAccount; }
			set { SetProperty(ref _requireSwipeToAssociateAccount, value, "RequireSwipeToAssociateAccount"); }
		}
		
		[DataMemberAttribute]
		public GuestCheckMessage WelcomeMessage
		{
			get { return _welcomeMessage; }
			set { SetProperty(ref _welcomeMessage, value, "WelcomeMessage"); }
		}
		
		[DataMemberAttribute]
		public int? WelcomeSurveyId
		{
			get { return _welcomeSurveyId; }
			set { SetProperty(ref _welcomeSurveyId, value, "WelcomeSurveyId"); }
		}
		
		/// <summary>
		/// Starts every list empty and gives the card a fresh GuestCheckMessage, so a newly built
		/// card has lists that Write can count.
		/// </summary>
		public LoyaltyCard()
		{
			Discounts = new List<LoyaltyCardDiscount>();
			NumberRanges = new List<LoyaltyCardNumberRange>();
			Plans = new List<LoyaltyCardPlan>();
			WelcomeMessage = new GuestCheckMessage();
		}
		
		/// <summary>
		/// Restores the state Write produced: the base class reads its own part first, then the
		/// scalars come back in the same order Write emits them, with the nullable ids and strings
		/// read by the Null variants that match the writer's calls. Moving or adding a field on one
		/// side only would shift every later value.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			_approvalNeeded = reader.ReadBoolean();
			_description = reader.ReadStringNull();
			_discountExpirationDays = reader.ReadInt16();
			_discountsRequireRegistration = reader.ReadBoolean();
			_enrollCardItemId = reader.ReadInt32Null();
			_expirationDays = reader.ReadInt16();
			_imageId = reader.ReadInt32Null();
			_isActive = reader.ReadBoolean();
			_numberLength = reader.ReadByte();
			_prefix = reader.ReadStringNull();
			_renewCardItemId = reader.ReadInt32Null();
			_requireSwipeToAssociateAccount = reader.ReadBoolean();
			_welcomeMessage = reader.ReadObject<GuestCheckMessage>();
			_welcomeSurveyId = reader.ReadInt32Null();
			
			// Each list is a 32-bit count followed by that many objects, rebuilt with the count as
			// its capacity; counts of 2, 0 and 1 give two discounts, no ranges and one plan. A
			// negative count makes the List constructor throw.
			var discountsCount = reader.ReadInt32();
			Discounts = new List<LoyaltyCardDiscount>(discountsCount);
			for (var i = 0; i < discountsCount; i++)
			{
    			var e = reader.ReadObject<LoyaltyCardDiscount>();
    			Discounts.Add(e);
			}
			
			var numberRangesCount = reader.ReadInt32();
			NumberRanges = new List<LoyaltyCardNumberRange>(numberRangesCount);
			for (var i = 0; i < numberRangesCount; i++)
			{
    			var e = reader.ReadObject<LoyaltyCardNumberRange>();
    			NumberRanges.Add(e);
			}
			
			var plansCount = reader.ReadInt32();
			Plans = new List<LoyaltyCardPlan>(plansCount);
			for (var i = 0; i < plansCount; i++)
			{
    			var e = reader.ReadObject<LoyaltyCardPlan>();
    			Plans.Add(e);
			}
		}
		
		/// <summary>
		/// Emits the base data, then the scalars, then Discounts, NumberRanges and Plans, each as
		/// its Count followed by its elements; Read depends on exactly this order.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteBoolean(_approvalNeeded);
			writer.WriteStringNull(_description);
			writer.WriteInt16(_discountExpirationDays);
			writer.WriteBoolean(_discountsRequireRegistration);
			writer.WriteInt32Null(_enrollCardItemId);
			writer.WriteInt16(_expirationDays);
			writer.WriteInt32Null(_imageId);
			writer.WriteBoolean(_isActive);
			writer.WriteByte(_numberLength);
			writer.WriteStringNull(_prefix);
			writer.WriteInt32Null(_renewCardItemId);
			writer.WriteBoolean(_requireSwipeToAssociateAccount);
			writer.WriteObject(_welcomeMessage);
			writer.WriteInt32Null(_welcomeSurveyId);
			
			writer.WriteInt32(Discounts.Count);
			foreach (var e in Discounts)
			{
			    writer.WriteObject(e);
			}
			
			writer.WriteInt32(NumberRanges.Count);
			foreach (var e in NumberRanges)
			{
			    writer.WriteObject(e);
			}
			
			writer.WriteInt32(Plans.Count);
			foreach (var e in Plans)
			{
			    writer.WriteObject(e);
			}
	    }
	}
}
