using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of total.
	/// </summary>
	[XmlRoot(ElementName = "Total")]
	public class Total
	{
		/// <summary>
		///     Gets or sets the total amount.
		/// </summary>
		/// <value>
		///     The total amount.
		/// </value>
		[XmlAttribute(AttributeName = "TotalAmount")] public decimal TotalAmount { get; set; }

		/// <summary>
		///     Gets or sets the total number of items.
		/// </summary>
		/// <value>
		///     The total number of items.
		/// </value>
		[XmlAttribute(AttributeName = "TotalNumberOfItems")] public int TotalNumberOfItems { get; set; }

		/// <summary>
		///     Gets or sets the total net amount.
		/// </summary>
		/// <value>
		///     The total net amount.
		/// </value>
		[XmlAttribute(AttributeName = "TotalNetAmount")] public string TotalNetAmount { get; set; }
	}
}
