using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of promotions level.
	/// </summary>
	[XmlRoot(ElementName = "PromotionsLevel")]
	public class PromotionsLevel
	{
		/// <summary>
		///     Gets or sets the level number.
		/// </summary>
		/// <value>
		///     The level number.
		/// </value>
		[XmlAttribute(AttributeName = "LevelNumber")]
		public string LevelNumber { get; set; }

		/// <summary>
		///     Gets or sets the level triggered.
		/// </summary>
		/// <value>
		///     The level triggered.
		/// </value>
		[XmlAttribute(AttributeName = "LevelTriggered")]
		public string LevelTriggered { get; set; }
	}
}
