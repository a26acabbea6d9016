/*
 * Validates order discounts for a terminal; the location state may be omitted and then defaults to
 * null.
 */
namespace Pos.State.Validation
{
    public interface IOrderDiscountValidator
    {
        void Validate(int terminalId, bool isSystem, bool isPreValidation, decimal stateVersion, ILocationState state = null);
    }
}
