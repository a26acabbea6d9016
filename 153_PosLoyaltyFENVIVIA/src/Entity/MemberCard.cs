using System;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of member card
	/// </summary>
	[Serializable]
	public class MemberCard
	{
		/// <summary>
		///     Gets or sets the ID of the card.
		/// </summary>
		/// <value>
		///     The card ID.
		/// </value>
		[XmlAttribute(AttributeName = "CardID")]
		public string CardId { get; set; }

		/// <summary>
		///     Gets or sets the member data type.
		/// </summary>
		/// <value>
		///     The type of the member data.
		/// </value>
		[XmlAttribute]
		public int MemberDataType { get; set; }

		/// <summary>
		///     Initializes a new instance of the <see cref="MemberCard" /> class.
		/// </summary>
		public MemberCard()
		{
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="MemberCard" /> class.
		/// </summary>
		/// <param name="cardId">The card Id.</param>
		/// <param name="memberDataType">The member data type.</param>
		public MemberCard(string cardId, int memberDataType)
		{
			// Values are stored as given, with no checks; a null card ID leaves out the CardID
			// attribute when this card is serialized to XML.
			CardId = cardId;
			MemberDataType = memberDataType;
		}
	}
}
