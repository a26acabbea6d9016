/*
 * Declares one method that takes an order to keep configuration current.
 */
using Pos.State;

namespace Pos.Loyalty.Fenletec
{
    public interface IFenletecConfigurationVerifier
    {
        void EnsureConfigurationIsCurrent(Order order);
    }
}
