using System.Collections.Generic;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of promotion.
	/// </summary>
	[XmlRoot(ElementName = "Promotion")]
	public class Promotion
	{
		/// <summary>
		///     Gets or sets the discount charge items.
		/// </summary>
		/// <value>
		///     The discount charge items.
		/// </value>
		[XmlElement(ElementName = "DiscountChargeItems")]
		public DiscountChargeItems DiscountChargeItems { get; set; }

		/// <summary>
		///     Gets or sets the attached items.
		/// </summary>
		/// <value>
		///     The attached items.
		/// </value>
		[XmlElement(ElementName = "AttachedItems")]
		public AttachedItems AttachedItems { get; set; }

		/// <summary>
		///     Gets or sets the trigger items.
		/// </summary>
		/// <value>
		///     The trigger items.
		/// </value>
		[XmlElement(ElementName = "TriggerItems")]
		public TriggerItems TriggerItems { get; set; }

		/// <summary>
		///     Gets or sets the promotions levels.
		/// </summary>
		/// <value>
		///     The promotions levels.
		/// </value>
		[XmlArrayItem("PromotionsLevel")]
		public List<PromotionsLevel> PromotionsLevels { get; set; }

		/// <summary>
		///     Gets or sets the type of the prom.
		/// </summary>
		/// <value>
		///     The type of the prom.
		/// </value>
		[XmlAttribute(AttributeName = "PromType")]
		public string PromType { get; set; }

		/// <summary>
		///     Gets or sets the promotion triggered
		/// </summary>
		[XmlAttribute(AttributeName = "PromotionTriggered")]
		public string PromotionTriggered { get; set; }

		/// <summary>
		///     Gets or sets the reward destination
		/// </summary>
		[XmlAttribute(AttributeName = "RewardDest")]
		public string RewardDest { get; set; }

		/// <summary>
		///     Gets or sets the type of the reward execution
		/// </summary>
		[XmlAttribute(AttributeName = "RewardExecutionType")]
		public string RewardExecutionType { get; set; }

		/// <summary>
		///     Gets or sets the prom number
		/// </summary>
		[XmlAttribute(AttributeName = "PromNumber")]
		public string PromNumber { get; set; }

		/// <summary>
		///     Gets or sets the description
		/// </summary>
		[XmlAttribute(AttributeName = "Description")]
		public string Description { get; set; }

		/// <summary>
		///     Gets or sets the type of the reward
		/// </summary>
		[XmlAttribute(AttributeName = "RewardType")]
		public int RewardType { get; set; }

		/// <summary>
		///     Gets or sets the original reward field
		/// </summary>
		[XmlAttribute(AttributeName = "OriginalRewardField")]
		public string OriginalRewardField { get; set; }

		/// <summary>
		///     Gets or sets the number of new savers
		/// </summary>
		[XmlAttribute(AttributeName = "NumberOfNewSavers")]
		public string NumberOfNewSavers { get; set; }

		/// <summary>
		///     Gets or sets the total number of savers
		/// </summary>
		[XmlAttribute(AttributeName = "NumberOfTotalSavers")]
		public string NumberOfTotalSavers { get; set; }

		/// <summary>
		///     Gets or sets the typeof apportionment
		/// </summary>
		[XmlAttribute(AttributeName = "ApportionmentType")]
		public string ApportionmentType { get; set; }

		/// <summary>
		///     Gets or sets a value indicating whether triggered by coupon
		/// </summary>
		[XmlAttribute(AttributeName = "TriggeredByCoupon")]
		public string TriggeredByCoupon { get; set; }

		/// <summary>
		///     Gets or sets the reward amount
		/// </summary>
		[XmlAttribute(AttributeName = "RewardAmount")]
		public int RewardAmount { get; set; }

		/// <summary>
		///     Gets or sets the decimal reward amount
		/// </summary>
		[XmlAttribute(AttributeName = "DecimalRewardAmount")]
		public string DecimalRewardAmount { get; set; }

		/// <summary>
		///     Gets or sets the qualify spend
		/// </summary>
		[XmlAttribute(AttributeName = "QualifySpend")]
		public string QualifySpend { get; set; }

		/// <summary>
		///     Gets or sets the reward received
		/// </summary>
		[XmlAttribute(AttributeName = "RewardReceived")]
		public string RewardReceived { get; set; }

		/// <summary>
		///     Gets or sets the group type
		/// </summary>
		[XmlAttribute(AttributeName = "GroupType")]
		public string GroupType { get; set; }

		/// <summary>
		///     Gets or sets the member card required
		/// </summary>
		[XmlAttribute(AttributeName = "MemberCardRequired")]
		public string MemberCardRequired { get; set; }

		/// <summary>
		///     Gets or sets the accounts
		/// </summary>
		[XmlElement(ElementName = "Accounts")]
		public Accounts Accounts { get; set; }

		/// <summary>
		///     Gets or sets the number of decimal places
		/// </summary>
		[XmlAttribute(AttributeName = "NumberOfDecimalPlaces")]
		public string NumberOfDecimalPlaces { get; set; }

		/// <summary>
		///     Gets or sets the reward member account
		/// </summary>
		[XmlAttribute(AttributeName = "RewardMemberAccount")]
		public string RewardMemberAccount { get; set; }

		/// <summary>
		///     Gets or sets the qualify ma
		/// </summary>
		[XmlAttribute(AttributeName = "QualifyMA")]
		public string QualifyMa { get; set; }

		/// <summary>
		///     Gets or sets the reward tender
		/// </summary>
		[XmlAttribute(AttributeName = "RewardTender")]
		public string RewardTender { get; set; }

		/// <summary>
		///     Gets or sets the container order value bucket
		/// </summary>
		[XmlAttribute(AttributeName = "ContainOrderValueBucket")]
		public string ContainOrderValueBucket { get; set; }
	}
}
