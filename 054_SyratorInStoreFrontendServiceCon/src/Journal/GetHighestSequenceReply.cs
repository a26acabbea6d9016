/*
 * Read-only reply carrying one sequence number that is set only by the constructor; the empty
 * constructor leaves it at 0, indistinguishable from a real 0.
 */
namespace Syrator.InStoreFrontendService.Contracts.Journal
{
    public class GetHighestSequenceReply
    {
        private int _highestSequenceNumber;

        public GetHighestSequenceReply()
        {
        }

        public GetHighestSequenceReply(int highestSequenceNumber)
        {
            _highestSequenceNumber = highestSequenceNumber;
        }

        public int HighestSequenceNumber
        {
            get { return _highestSequenceNumber; }
        }
    }
}
