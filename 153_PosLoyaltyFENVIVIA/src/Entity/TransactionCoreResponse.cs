using System.Collections.Generic;
using System.Xml.Serialization;
using Pos.Loyalty.FENVIVIA.Constants;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of transaction core response.
	/// </summary>
	[XmlRoot(ElementName = "Response")]
	public class TransactionCoreResponse
	{
		/// <summary>
		///     Gets or sets the loyalty.
		/// </summary>
		/// <value>
		///     The loyalty.
		/// </value>
		[XmlElement(ElementName = "Loyalty")]
		public Loyalty Loyalty { get; set; }

		/// <summary>
		///     Gets or sets the promotions.
		/// </summary>
		/// <value>
		///     The promotions.
		/// </value>
		[XmlArrayItem(ElementName = "Promotion")]
		public List<Promotion> Promotions { get; set; }

		/// <summary>
		///     Gets or sets the total.
		/// </summary>
		/// <value>
		///     The total.
		/// </value>
		[XmlElement(ElementName = "Total")]
		public Total Total { get; set; }

		/// <summary>
		///     Gets or sets the code.
		/// </summary>
		/// <value>
		///     The code.
		/// </value>
		[XmlAttribute(AttributeName = "Code")]
		public string Code { get; set; }

		/// <summary>
		///     Gets or sets the flag of offline
		/// </summary>
		/// <value>
		///     The offline flag.
		/// </value>
		[XmlAttribute(AttributeName = "OfflineFlag")]
		public FenviviaOfflineFlag OfflineFlag { get; set; }

		/// <summary>
		///     Gets or sets the print messages.
		/// </summary>
		/// <value>
		///     The print messages.
		/// </value>
		[XmlArrayItem("PrintMessage")]
		public List<PrintMessage> PrintMessages { get; set; }
	}
}
