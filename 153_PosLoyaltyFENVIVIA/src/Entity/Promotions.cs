using System.Collections.Generic;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of promotions
	/// </summary>
	[XmlRoot(ElementName = "Promotions")]
	public class Promotions
	{
		/// <summary>
		///     Gets or sets the promotions.
		/// </summary>
		/// <value>
		///     The promotions.
		/// </value>
		[XmlArrayItem(ElementName = "Promotion")]
		public List<Promotion> Promotion { get; set; }

		/// <summary>
		///     Gets or sets the count.
		/// </summary>
		/// <value>
		///     The count.
		/// </value>
		[XmlAttribute(AttributeName = "Count")]
		public string Count { get; set; }

		/// <summary>
		///     Gets or sets the total immediate rewards.
		/// </summary>
		/// <value>
		///     The total immediate rewards.
		/// </value>
		[XmlAttribute(AttributeName = "TotalImmediateRewards")]
		public string TotalImmediateRewards { get; set; }

		/// <summary>
		///     Gets or sets the total deferred rewards.
		/// </summary>
		/// <value>
		///     The total deferred rewards.
		/// </value>
		[XmlAttribute(AttributeName = "TotalDeferredRewards")]
		public string TotalDeferredRewards { get; set; }
	}
}
