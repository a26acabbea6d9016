using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of a tender of the order sent in a request.
	/// </summary>
	[XmlRoot(ElementName = "Tender")]
	public class CoreTender
	{
		/// <summary>
		///     Gets or sets the tender id (see FenviviaTenderTypes).
		/// </summary>
		[XmlAttribute(AttributeName = "TenderID")]
		public int TenderId { get; set; }

		/// <summary>
		///     Gets or sets the amount, in cents.
		/// </summary>
		[XmlAttribute(AttributeName = "Amount")]
		public int Amount { get; set; }
	}
}
