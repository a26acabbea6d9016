/*
 * Contract with two parameterless calls that switch the primary connection type and start pinging
 * the primary register.
 */
namespace Pos.Register.Hosting
{
    public interface IPrimaryConnectionTypeSwitchingService
    {
        void SwitchToVirtualWhileWaitingForPrimaryConnection();
        void StartPingingPrimaryRegisterConnection();
    }
}
