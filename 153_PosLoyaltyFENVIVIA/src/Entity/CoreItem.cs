using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of an item of the order sent in a request.
	/// </summary>
	[XmlRoot(ElementName = "Item")]
	public class CoreItem
	{
		/// <summary>
		///     Gets or sets the item code.
		/// </summary>
		[XmlAttribute(AttributeName = "ItemCode")]
		public string ItemCode { get; set; }

		/// <summary>
		///     Gets or sets the retail price, modifiers included.
		/// </summary>
		[XmlAttribute(AttributeName = "RetailPrice")]
		public double RetailPrice { get; set; }
	}
}
