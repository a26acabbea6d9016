using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Entity
{
	/// <summary>
	///     Entity class of the items attached to a promotion (nothing reads them).
	/// </summary>
	[XmlRoot(ElementName = "AttachedItems")]
	public class AttachedItems
	{
	}
}
