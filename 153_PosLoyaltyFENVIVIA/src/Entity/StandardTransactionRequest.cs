using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of the request for a standard transaction.
	/// </summary>
	[XmlRoot(ElementName = "TransactionRequest")]
	public class StandardTransactionRequest
	{
		/// <summary>
		///     Gets or sets the response.
		/// </summary>
		/// <value>
		///     The response.
		/// </value>
		[XmlElement(ElementName = "Response")]
		public TransactionCoreResponse Response { get; set; }

		/// <summary>
		///     Gets or sets the transaction core request.
		/// </summary>
		/// <value>
		///     The request.
		/// </value>
		[XmlElement(ElementName = "Request")]
		public StandardTransactionCoreRequest Request { get; set; }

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
