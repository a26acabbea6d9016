/*
 * Abstract base for gift-card requests that adds only a protected constructor over RequestBase.
 */
using Syrator.Payment.Vantiv;

namespace Syrator.Gift.Vantiv
{
    public abstract class GiftCardRequest : RequestBase
    {
        #region Constructors

        protected GiftCardRequest() : base()
        {
        }

        #endregion
    }
}
