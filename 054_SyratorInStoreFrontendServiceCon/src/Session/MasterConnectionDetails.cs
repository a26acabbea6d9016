/*
 * IP address and terminal id with a success flag and a message string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    public class MasterConnectionDetails
    {
        public string IPAddress { get; set; }

        public string Message { get; set; }

        public bool Successful { get; set; }

        public int TerminalId { get; set; }
    }
}
