/*
 * Common contract: Initialize prepares the link, SendPage delivers one page.
 */
namespace Syrator.Hardware.Pager
{
    public interface IPagerTransmitter
    {
        void Initialize();

        void SendPage(string pager, string message);
    }
}
