using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of void loyalty messages.
	/// </summary>
	[XmlRoot(ElementName = "LoyaltyMessages")]
	public class VoidLoyaltyMessages : LoyaltyMessagesCore
	{
		/// <summary>
		///     Gets or sets the transaction requests.
		/// </summary>
		/// <value>
		///     The transaction requests.
		/// </value>
		[XmlElement(ElementName = "TransactionRequests")]
		public VoidTransactionRequests TransactionRequests { get; set; }
	}
}
