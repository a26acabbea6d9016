/*
 * Carries one received event to EventReceived handlers: the source id, the event id and a reader
 * over its payload. All three are fixed at construction and are visible only inside the assembly.
 */
using System;

namespace Syrator.Foundation.Connections
{
    public sealed class EventReceivedEventArgs : EventArgs
    {
        #region Private Fields

        private readonly IReader _dataReader;
        private readonly byte _eventId;
        private readonly byte _sourceId;

        #endregion

        #region Internal Properties

        internal IReader DataReader { get { return _dataReader; } }

        internal byte EventId { get { return _eventId; } }

        internal byte SourceId { get { return _sourceId; } }

        #endregion

        #region Construction

        internal EventReceivedEventArgs(byte sourceId, byte eventId, IReader dataReader)
        {
            _sourceId = sourceId;
            _eventId = eventId;
            _dataReader = dataReader;
        }

        #endregion//Construction
    }
}
