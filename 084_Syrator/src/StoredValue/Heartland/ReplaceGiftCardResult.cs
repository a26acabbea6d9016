/*
 * Declares no members, so an instance carries no data about a gift card replacement.
 */
namespace Syrator.StoredValue.Heartland
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class ReplaceGiftCardResult
    {
        #region Declarations
        #endregion Declarations
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
