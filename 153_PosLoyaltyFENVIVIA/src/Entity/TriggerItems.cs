using System.Collections.Generic;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of trigger items.
	/// </summary>
	[XmlRoot(ElementName = "TriggerItems")]
	public class TriggerItems
	{
		/// <summary>
		///     Gets or sets the trigger item.
		/// </summary>
		/// <value>
		///     The trigger item.
		/// </value>
		[XmlElement(ElementName = "TriggerItem")]
		public List<TriggerItem> TriggerItem { get; set; }

		/// <summary>
		///     Gets or sets the total items qty.
		/// </summary>
		/// <value>
		///     The total items qty.
		/// </value>
		[XmlAttribute(AttributeName = "TotalItemsQty")]
		public string TotalItemsQty { get; set; }

		/// <summary>
		///     Gets or sets the total items amount.
		/// </summary>
		/// <value>
		///     The total items amount.
		/// </value>
		[XmlAttribute(AttributeName = "TotalItemsAmount")]
		public string TotalItemsAmount { get; set; }
	}
}
