using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of request for void transaction.
	/// </summary>
	[XmlRoot(ElementName = "TransactionRequest")]
	public class VoidTransactionRequest
	{
		/// <summary>
		///     Gets or sets the transaction core response.
		/// </summary>
		/// <value>
		///     The transaction core response.
		/// </value>
		[XmlElement(ElementName = "Response")]
		public TransactionCoreResponse Response { get; set; }

		/// <summary>
		///     Gets or sets the void transaction core request.
		/// </summary>
		/// <value>
		///     The void transaction core request.
		/// </value>
		[XmlElement(ElementName = "Request")]
		public VoidTransactionCoreRequest Request { get; set; }

		/// <summary>
		///     Gets or sets the type.
		/// </summary>
		/// <value>
		///     The type.
		/// </value>
		[XmlAttribute(AttributeName = "Type")]
		public int Type { get; set; }
	}
}
