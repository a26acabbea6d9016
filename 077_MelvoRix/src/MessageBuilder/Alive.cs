/*
 * Plain data holders: AliveJson wraps a single Alive object, whose four string fields carry a
 * ticket number, status code, status text and packet type.
 */
namespace MelvoRix.MessageBuilder
{
    public class Alive
    {
        public string TicketNumber { get; set; }
        public string StatusCode { get; set; }
        public string StatusText { get; set; }
        public string PacketType { get; set; }
    }

    public class AliveJson
    {
        public Alive Alive { get; set; }
    }
}
