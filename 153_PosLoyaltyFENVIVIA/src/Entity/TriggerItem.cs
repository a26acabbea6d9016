using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of trigger item.
	/// </summary>
	[XmlRoot(ElementName = "TriggerItem")]
	public class TriggerItem
	{
		/// <summary>
		///     Gets or sets the item code.
		/// </summary>
		/// <value>
		///     The item code.
		/// </value>
		[XmlAttribute(AttributeName = "ItemCode")]
		public string ItemCode { get; set; }

		/// <summary>
		///     Gets or sets the dep code.
		/// </summary>
		/// <value>
		///     The dep code.
		/// </value>
		[XmlAttribute(AttributeName = "DepCode")]
		public string DepCode { get; set; }

		/// <summary>
		///     Gets or sets the retail price.
		/// </summary>
		/// <value>
		///     The retail price.
		/// </value>
		[XmlAttribute(AttributeName = "RetailPrice")]
		public string RetailPrice { get; set; }

		/// <summary>
		///     Gets or sets the type of the qty.
		/// </summary>
		/// <value>
		///     The type of the qty.
		/// </value>
		[XmlAttribute(AttributeName = "QtyType")]
		public string QtyType { get; set; }

		/// <summary>
		///     Gets or sets the sequence identifier.
		/// </summary>
		/// <value>
		///     The seq identifier.
		/// </value>
		[XmlAttribute(AttributeName = "SeqID")]
		public string SeqId { get; set; }

		/// <summary>
		///     Gets or sets the qty.
		/// </summary>
		/// <value>
		///     The qty.
		/// </value>
		[XmlAttribute(AttributeName = "Qty")]
		public string Qty { get; set; }

		/// <summary>
		///     Gets or sets the amount.
		/// </summary>
		/// <value>
		///     The amount.
		/// </value>
		[XmlAttribute(AttributeName = "Amount")]
		public string Amount { get; set; }

		/// <summary>
		///     Gets or sets the item sequence.
		/// </summary>
		/// <value>
		///     The item sequence.
		/// </value>
		[XmlAttribute(AttributeName = "ItemSeq")]
		public string ItemSeq { get; set; }

		/// <summary>
		///     Gets or sets the net price.
		/// </summary>
		/// <value>
		///     The net price.
		/// </value>
		[XmlAttribute(AttributeName = "NetPrice")]
		public string NetPrice { get; set; }

		/// <summary>
		///     Gets or sets the redemption qty.
		/// </summary>
		/// <value>
		///     The redemption qty.
		/// </value>
		[XmlAttribute(AttributeName = "RedemptionQty")]
		public string RedemptionQty { get; set; }
	}
}
