using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of requests for void transaction.
	/// </summary>
	[XmlRoot(ElementName = "TransactionRequests")]
	public class VoidTransactionRequests
	{
		/// <summary>
		///     Gets or sets the void transaction request.
		/// </summary>
		/// <value>
		///     The void transaction request.
		/// </value>
		[XmlElement(ElementName = "TransactionRequest")]
		public VoidTransactionRequest TransactionRequest { get; set; }
	}
}
