using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	/// Entity class of requests for a standard transaction.
	/// </summary>
	[XmlRoot(ElementName = "TransactionRequests")]
	public class StandardTransactionRequests
	{
		/// <summary>
		/// Gets or sets the transaction request.
		/// </summary>
		/// <value>
		/// The transaction request.
		/// </value>
		[XmlElement(ElementName = "TransactionRequest")]
		public StandardTransactionRequest TransactionRequest { get; set; }
	}
}
