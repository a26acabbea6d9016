using System.Collections.Generic;
using System.Xml.Serialization;
using Pos.Loyalty.FENVIVIA.Constants;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of the member found by the card of a request.
	/// </summary>
	[XmlRoot(ElementName = "Loyalty")]
	public class Loyalty
	{
		/// <summary>
		///     Gets or sets the status: a failure when the card is not known.
		/// </summary>
		[XmlAttribute(AttributeName = "Status")]
		public FenviviaLoyaltyStatus Status { get; set; }

		/// <summary>
		///     Gets or sets the first name.
		/// </summary>
		[XmlAttribute(AttributeName = "FirstName")]
		public string FirstName { get; set; }

		/// <summary>
		///     Gets or sets the last name.
		/// </summary>
		[XmlAttribute(AttributeName = "LastName")]
		public string LastName { get; set; }

		/// <summary>
		///     Gets or sets the segments (the loyalty status levels) the member is in.
		/// </summary>
		[XmlArrayItem("Segment")]
		public List<Segment> Segments { get; set; }

		/// <summary>
		///     Gets or sets the member accounts.
		/// </summary>
		[XmlElement(ElementName = "Accounts")]
		public Accounts Accounts { get; set; }
	}
}
