/*
 * Checks, for a given order, that the Fenletec configuration is current.
 */
using Pos.State;

namespace Pos.Loyalty.Fenletec2
{
    public interface IFenletec2ConfigurationVerifier
    {
        void EnsureConfigurationIsCurrent(Order order);
    }
}
