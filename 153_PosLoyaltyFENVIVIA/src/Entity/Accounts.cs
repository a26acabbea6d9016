using System.Collections.Generic;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of accounts.
	/// </summary>
	[XmlRoot(ElementName = "Accounts")]
	public class Accounts
	{
		/// <summary>
		///     Gets or sets the accounts.
		/// </summary>
		[XmlElement(ElementName = "Account")]
		public List<Account> Account { get; set; }
	}
}
