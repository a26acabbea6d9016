/*
 * Builds a StateValidator from location settings and state. ApplyPaymentRequestValidator gets its
 * validator this way.
 */
using Pos.Settings;

namespace Pos.State.Validation
{
    public static class StateValidatorFactory
    {
        public static StateValidator Create(ILocationSettings settings, ILocationState state)
        {
            return new StateValidator(settings, state);
        }
    }
}
