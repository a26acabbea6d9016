using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of a member account (points, drink refills, showers, tire passes) in a
	///     response.
	/// </summary>
	[XmlRoot(ElementName = "Account")]
	public class Account
	{
		/// <summary>
		///     Gets or sets the member account id (see the BalanceInquiry*MemberId constants).
		/// </summary>
		[XmlAttribute(AttributeName = "ID")]
		public int Id { get; set; }

		/// <summary>
		///     Gets or sets the balance.
		/// </summary>
		[XmlAttribute(AttributeName = "Balance")]
		public decimal Balance { get; set; }

		/// <summary>
		///     Gets or sets the value earned by the transaction.
		/// </summary>
		[XmlAttribute(AttributeName = "EarnValue")]
		public decimal EarnValue { get; set; }

		/// <summary>
		///     Gets or sets the value redeemed by the transaction.
		/// </summary>
		[XmlAttribute(AttributeName = "RdmValue")]
		public decimal RedeemValue { get; set; }

		/// <summary>
		///     Gets or sets the most the transaction may redeem.
		/// </summary>
		[XmlAttribute(AttributeName = "MaxRdmValue")]
		public decimal MaximumRedeemValue { get; set; }
	}
}
