/*
 * Read-only pairing of a pager number and its message text, set once at construction.
 */
namespace Syrator.Hardware.Pager
{
    internal class SendPageData
    {
        public string Message { get; private set; }
        public string PagerNumber { get; private set; }

        public SendPageData(string pager, string message)
        {
            Message = message;
            PagerNumber = pager;
        }
    }
}
