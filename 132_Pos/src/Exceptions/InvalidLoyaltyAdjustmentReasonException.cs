/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InvalidLoyaltyAdjustmentReasonException : PosException
    {
        #region Construction

        public InvalidLoyaltyAdjustmentReasonException() { }

        #endregion
    }
}
