using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of the request of void transaction core.
	/// </summary>
	[XmlRoot(ElementName = "Request")]
	public class VoidTransactionCoreRequest
	{
		/// <summary>
		///     Gets or sets the void transaction.
		/// </summary>
		/// <value>
		///     The void transaction.
		/// </value>
		public VoidTransaction VoidTransaction { get; set; }
	}
}
