/*
 * Base named-pipe address shared by ClientProxy and InterprocessServiceHost endpoints.
 */
namespace Pos.InterprocessCommunication
{
    public static class Constants
    {
        public const string Uri = "net.pipe://localhost/InterprocessCommunication";
    }
}
