using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of the discount charge items of a promotion (nothing reads them).
	/// </summary>
	[XmlRoot(ElementName = "DiscountChargeItems")]
	public class DiscountChargeItems
	{
	}
}
