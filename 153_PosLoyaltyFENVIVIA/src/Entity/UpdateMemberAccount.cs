using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of update member account.
	/// </summary>
	[XmlRoot(ElementName = "UpdateMemberAccount")]
	public class UpdateMemberAccount
	{
		/// <summary>
		///     Gets or sets the member id.
		/// </summary>
		/// <value>
		///     The member Id.
		/// </value>
		[XmlAttribute(AttributeName = "ID")]
		public int Id { get; set; }

		/// <summary>
		///     Gets or sets the redeem value.
		/// </summary>
		/// <value>
		///     The redeem value.
		/// </value>
		[XmlAttribute(AttributeName = "RdmValue")]
		public int RedeemValue { get; set; }

		/// <summary>
		///     Gets or sets the update reason.
		/// </summary>
		/// <value>
		///     The update reason.
		/// </value>
		[XmlAttribute(AttributeName = "UpdateReason")]
		public int UpdateReason { get; set; }
	}
}
