using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of a message the engine asks to print on the receipt.
	/// </summary>
	[XmlRoot(ElementName = "PrintMessage")]
	public class PrintMessage
	{
		/// <summary>
		///     Gets or sets the number of the promotion the message belongs to.
		/// </summary>
		[XmlAttribute(AttributeName = "PromNumber")]
		public string PromNumber { get; set; }

		/// <summary>
		///     Gets or sets the text.
		/// </summary>
		[XmlText]
		public string Text { get; set; }
	}
}
