using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of segment.
	/// </summary>
	[XmlRoot(ElementName = "Segment")]
	public class Segment
	{
		/// <summary>
		///     Gets or sets the identifier.
		/// </summary>
		/// <value>
		///     The ID.
		/// </value>
		[XmlAttribute(AttributeName = "ID")]
		public int Id { get; set; }

		/// <summary>
		///     Gets or sets the description.
		/// </summary>
		/// <value>
		///     The description.
		/// </value>
		[XmlAttribute(AttributeName = "Description")]
		public string Description { get; set; }
	}
}
