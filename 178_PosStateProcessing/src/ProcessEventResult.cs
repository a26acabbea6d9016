/*
 * Holds the status of processing an event and, optionally, two event ids; nothing can be changed
 * after construction.
 */
namespace Pos.State.Processing
{
	public class ProcessEventResult
    {
        private ProcessEventStatus _status;
        private int _eventId;
        private int _expectedEventId;

		public int EventId
        {
            get { return _eventId; }
        }

		public int ExpectedEventId
        {
            get { return _expectedEventId; }
        }

		public ProcessEventStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Both ids stay at zero here, so callers reading them cannot tell this case from real zero
        /// ids.
        /// </summary>
        public ProcessEventResult(ProcessEventStatus status)
        {
            _status = status;
        }

        /// <summary>
        /// Values are stored as given, without checks.
        /// </summary>
        public ProcessEventResult(ProcessEventStatus status, int eventId, int expectedEventId)
        {
            _status = status;
            _eventId = eventId;
            _expectedEventId = expectedEventId;
        }
    }
}
