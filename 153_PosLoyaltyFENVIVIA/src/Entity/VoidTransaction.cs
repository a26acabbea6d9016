using System;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of void transaction.
	/// </summary>
	[XmlRoot(ElementName = "VoidTransaction")]
	public class VoidTransaction
	{
		/// <summary>
		///     Gets or sets the original store Id.
		/// </summary>
		/// <value>
		///     The original store Id.
		/// </value>
		[XmlAttribute(AttributeName = "OriginalStoreID")]
		public int OriginalStoreId { get; set; }

		/// <summary>
		///     Gets or sets the original date time.
		/// </summary>
		/// <value>
		///     The original date time.
		/// </value>
		[XmlAttribute(AttributeName = "OriginalDateTime")]
		public DateTime OriginalDateTime { get; set; }

		/// <summary>
		///     Gets or sets the original transaction Id.
		/// </summary>
		/// <value>
		///     The original transaction Id.
		/// </value>
		[XmlAttribute(AttributeName = "OriginalTransactionID")]
		public int OriginalTransactionId { get; set; }

		/// <summary>
		///     Gets or sets the original pos id.
		/// </summary>
		/// <value>
		///     The original pos id.
		/// </value>
		[XmlAttribute(AttributeName = "OriginalPosID")]
		public int OriginalPosId { get; set; }

		/// <summary>
		///     Initializes a new instance of the <see cref="VoidTransaction" /> class.
		/// </summary>
		public VoidTransaction()
		{
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="VoidTransaction" /> class.
		/// </summary>
		/// <param name="originalStoreId">The original store id.</param>
		/// <param name="originalDateTime">The original date time.</param>
		/// <param name="originalTransactionId">The original transaction id.</param>
		/// <param name="originalPosId">The original pos id.</param>
		public VoidTransaction(int originalStoreId, DateTime originalDateTime, int originalTransactionId,
			int originalPosId)
		{
			// Each argument is copied as given, with no checks. Together these identify the
			// earlier sale this void refers to, so all four must match that sale as it was sent.
			OriginalStoreId = originalStoreId;
			// XmlSerializer writes this DateTime attribute in xs:dateTime form, and the value's
			// Kind decides whether an offset is added. Passing a Local, Utc or Unspecified value
			// changes the text sent for the same moment.
			OriginalDateTime = originalDateTime;
			OriginalTransactionId = originalTransactionId;
			OriginalPosId = originalPosId;
		}
	}
}
