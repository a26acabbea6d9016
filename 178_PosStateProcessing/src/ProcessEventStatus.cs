/*
 * Lists the two outcomes of processing an event: success, or out of sequence.
 */
using Pos.State.Events;

namespace Pos.State.Processing
{
    public enum ProcessEventStatus
    {
        Success,
        OutOfSequence
    }
}
