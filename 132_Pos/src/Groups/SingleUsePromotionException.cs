using Syrator.Foundation;
using Pos.Exceptions;

namespace Pos.Groups
{
	/// <summary>
	/// An exception thrown when using a SingleUsePromotion.
	/// </summary>
	[SerializeIgnore]
	[XmlSerializeIgnore]
	public abstract class SingleUsePromotionException : PosException
	{
		/// <summary>
		/// Protected constructor; only concrete subclasses can be thrown.
		/// </summary>
		protected SingleUsePromotionException()
		{
		}
	}
}
