using System.Collections.Generic;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of the request for a standard transaction.
	/// </summary>
	[XmlRoot(ElementName = "Request")]
	public class StandardTransactionCoreRequest
	{
		/// <summary>
		///     Gets or sets the items.
		/// </summary>
		/// <value>
		///     The items.
		/// </value>
		[XmlArrayItem("Item")]
		public List<CoreItem> Items { get; set; }

		/// <summary>
		///     Gets or sets the tenders.
		/// </summary>
		/// <value>
		///     The tenders.
		/// </value>
		[XmlArrayItem("Tender")]
		public List<CoreTender> Tenders { get; set; }

		/// <summary>
		///     Gets or sets the update member account.
		/// </summary>
		/// <value>
		///     The update member account.
		/// </value>
		[XmlArrayItem("UpdateMemberAccount")]
		public List<UpdateMemberAccount> UpdateMemberAccounts { get; set; }

		/// <summary>
		///     Gets or sets the member card.
		/// </summary>
		/// <value>
		///     The member card.
		/// </value>
		public MemberCard MemberCard { get; set; }

		/// <summary>
		///     Gets or sets the total.
		/// </summary>
		/// <value>
		///     The total.
		/// </value>
		public Total Total { get; set; }

		/// <summary>
		///     Gets or sets the discount aggregated by.
		/// </summary>
		/// <value>
		///     The discount aggregated by.
		/// </value>
		[XmlAttribute(AttributeName = "DiscountAggregatedBy")]
		public int DiscountAggregatedBy { get; set; }

		/// <summary>
		///     Gets or sets the get member accounts movements.
		/// </summary>
		/// <value>
		///     The get member accounts movements.
		/// </value>
		[XmlAttribute(AttributeName = "GetMemberAccountsMovments")]
		public int GetMemberAccountsMovements { get; set; }
	}
}
