/*
 * Frames messages for a transport and turns received bytes back into messages for an
 * IMessageConsumer. Outgoing messages are packed into a pooled writer as a four-byte length, a
 * type byte and the serialized message, then sent synchronously or asynchronously. Incoming bytes
 * accumulate in one pooled reader. Each completed receive runs ProcessReceived, which asks for
 * more bytes, reports an invalid message, or hands finished messages to the consumer.
 * _inactiveEvent is signaled while no receive is in flight, and Receive, Reset and Receive(bool)
 * coordinate through it and _lockObject.
 */
#region Using Directives

using System;
using System.Threading;
using Syrator.Foundation.Messages;
using Microsoft.Extensions.Logging;

#endregion

namespace Syrator.Foundation
{
    using Syrator.Foundation.Connections;

    internal class Messenger : IDisposable
    {
        #region State

        /// <summary>
        /// Carries the packed writer and the caller's callback from SendAsync to Transport_Sent,
        /// which releases the writer and reports the outcome.
        /// </summary>
        private class SendState
        {
            internal Action<bool> Callback { get; }

            internal IWriter Writer { get; }

            internal SendState(IWriter writer, Action<bool> callback)
            {
                Writer = writer;
                Callback = callback;
            }
        }

        #endregion

        /// <summary>
        /// Shared by every Messenger instance; MessageSettings.SetConfiguration writes it through
        /// MaximumMessageSize.
        /// </summary>
        private static int _maximumMessageSize = Defines.DefaultMaximumMessageSize;

        /// <summary>
        /// Signaled means no receive is outstanding. Receive resets it before BeginReceive, and
        /// each exit of the receive path sets it again. It starts signaled so the first Receive can
        /// proceed.
        /// </summary>
        private ManualResetEvent _inactiveEvent = new ManualResetEvent(true);
        private readonly object _lockObject = new object();
        /// <summary>
        /// When true, a receive that uses up the buffered data immediately starts the next receive.
        /// </summary>
        private bool _autoContinueReceive;
        private readonly IMessageConsumer _consumer;
        private readonly ILogger _logger;
        private int _maximumMessageSizeExceededOccurrenceCount;
        private IReader _reader;
        /// <summary>
        /// While true, Receive returns false so Reset can swap the reader without a new receive
        /// starting.
        /// </summary>
        private bool _resetting;

        private bool _isDisposed;
        private ITransport _transport;

        internal static int MaximumMessageSize
        {
            get { return _maximumMessageSize; }
            set
            {
                // Zero or negative limits are rejected; ProcessReceived already treats a length of
                // zero or less as a message with no data.
                if (value <= 0)
                {
                    throw new ArgumentException("MaximumMessageSize must be greater than zero.");
                }
                _maximumMessageSize = value;
            }
        }

        internal Messenger(ITransport transport, IMessageConsumer consumer, ILogger logger)
        {
            _transport = transport;
            _consumer = consumer;
            _logger = logger;

            // The reader comes from the pool; Reset releases it and takes a fresh one.
            _reader = BufferManager.AcquireReader();
        }

        #region IDisposable Members

        /// <summary>
        /// Implements the <see cref="IDisposable.Dispose" /> method for the class.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            Dispose(true);
            GC.SuppressFinalize(this);
            _isDisposed = true;
        }

        /// <summary>
        /// Virtual method that is called to allow for cleanup or other necessary steps in addition
        /// to the automatic freeing of any allocated memory.
        /// </summary>
        /// <param name="disposing">
        /// Dispose mechanism should  be performed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_inactiveEvent != null)
                {
                    _inactiveEvent.Close();
                    _inactiveEvent.Dispose();
                    _inactiveEvent = null;
                }
                if (_transport != null)
                {
                    _transport.Dispose();
                    _transport = null;
                }
            }
        }

        #endregion

        private void LogDiagnostic(string message)
        {
            _logger.LogDebug("Connection:  " + message);
        }

        /// <summary>
        /// Writes a zero placeholder for the length, then the type byte and the message. It then
        /// returns to the start and fills in the length of everything after the prefix, so a
        /// 37-byte buffer gets 33. The position is left at 0 for the caller.
        /// </summary>
        private static IWriter PackMessage(Message message)
        {
            var writer = BufferManager.AcquireWriter();
            writer.WriteInt32(0);
            writer.WriteByte((byte) message.Type);
            writer.WriteObject(message);
            writer.Position = 0;
            writer.WriteInt32(writer.Length - 4);
            writer.Position = 0;
            return writer;
        }

        private void ProcessDisconnect()
        {
            // The consumer is notified on a thread-pool thread, so the send or receive path
            // returns without waiting for it.
            ThreadPool.QueueUserWorkItem(i => _consumer.TransportDisconnected());
        }

        private void ProcessReceived()
        {
            // Fewer than four bytes means the length prefix itself is incomplete. The buffer grows
            // by BufferManager.TypicalSize, and the event is set so the next Receive does not
            // throw.
            if (_reader.Available < 4)
            {
                _reader = BufferManager.EnsureCapacity(_reader, BufferManager.TypicalSize);
                LogDiagnostic("Increasing buffer to receive message size and re-receiving.");
                _inactiveEvent.Set();
                Receive();
                return;
            }

            var messageSize = _reader.ReadInt32();

            if (messageSize <= 0)
            {
                _inactiveEvent.Set();
                _consumer.InvalidMessage(InvalidMessageReason.NoData, null);
                return;
            }

            // The length excludes its own four bytes, so the limit applies to the type byte,
            // header and data together.
            if (messageSize > MaximumMessageSize)
            {
                _maximumMessageSizeExceededOccurrenceCount++;

                var logMessage = "Message exceeded maximum message size " +
                                 string.Format("(Max:{0} Actual:{1} ", MaximumMessageSize, messageSize) +
                                 string.Format("Occurrence:{0}).", _maximumMessageSizeExceededOccurrenceCount);
                _logger.LogError(logMessage);
                _inactiveEvent.Set();
                _consumer.InvalidMessage(InvalidMessageReason.MaximumMessageSizeExceeded, null);
                return;
            }

            // The whole message is not buffered yet, so capacity grows by the missing bytes. When
            // more than one byte follows the length, the header is peeked so the consumer learns
            // the pending size. Events report version 0, and other types read the next byte as the
            // version.
            if (_reader.Available < messageSize)
            {
                _reader = BufferManager.EnsureCapacity(_reader, messageSize - _reader.Available);
                var bytesUsedForMessageHeader = 4;
                if (_reader.Available > 1)
                {
                    var messageTypeValue = _reader.ReadByte();
                    if (messageTypeValue != (byte) MessageType.Event &&
                        messageTypeValue != (byte) MessageType.Heartbeat &&
                        messageTypeValue != (byte) MessageType.Request &&
                        messageTypeValue != (byte) MessageType.Reply)
                    {
                        _inactiveEvent.Set();
                        _consumer.InvalidMessage(InvalidMessageReason.UnknownMessageType, messageTypeValue);
                        return;
                    }
                    var messageType = (MessageType) messageTypeValue;
                    bytesUsedForMessageHeader++;

                    if (messageType == MessageType.Event)
                    {
                        _consumer.MessageReceiving(messageSize, _reader.Length, messageType, 0);
                    }
                    else if (_reader.Available > 1)
                    {
                        var messageVersion = _reader.ReadByte();
                        bytesUsedForMessageHeader++;
                        _consumer.MessageReceiving(messageSize, _reader.Length, messageType, messageVersion);
                    }
                }

                // Rewinds past the length, type and any version byte so the next pass starts again
                // at the length prefix. For example, a request whose type and version were read
                // moves back 6 bytes.
                _reader.Position -= bytesUsedForMessageHeader;

                LogDiagnostic(string.Format("Attempting to receive {0} more bytes.", messageSize - _reader.Available));
                _inactiveEvent.Set();
                Receive();
                return;
            }

            var headerIndex = _reader.Position;
            var messageTypeByte = _reader.ReadByte();
            if (messageTypeByte != (byte) MessageType.Event &&
                messageTypeByte != (byte) MessageType.Heartbeat &&
                messageTypeByte != (byte) MessageType.Request &&
                messageTypeByte != (byte) MessageType.Reply)
            {
                _inactiveEvent.Set();
                _consumer.InvalidMessage(InvalidMessageReason.UnknownMessageType, messageTypeByte);
                return;
            }

            var type = (MessageType) messageTypeByte;
            Message message;
            switch (type)
            {
                case MessageType.Event:
                    message = new Event();
                    break;
                case MessageType.Heartbeat:
                    message = new Heartbeat();
                    break;
                case MessageType.Request:
                    message = new Request();
                    break;
                case MessageType.Reply:
                    message = new Reply();
                    break;
                default:
                    // Unreachable code
                    message = null;
                    break;
            }
            try
            {
                ((ISerialize) message).Read(_reader);
            }
            catch (SerializationException exception)
            {
                _inactiveEvent.Set();
                _consumer.InvalidMessage(InvalidMessageReason.SerializationFailed, exception);
                return;
            }

            // Whatever the header did not consume is the message's data. With a length of 50 and
            // 20 bytes read for type and header, dataSize is 30. A negative value means the header
            // read past the declared length.
            var dataSize = messageSize - (_reader.Position - headerIndex);
            if (dataSize < 0)
            {
                _inactiveEvent.Set();
                _consumer.InvalidMessage(InvalidMessageReason.SerializationFailed, null);
                return;
            }
            // More bytes remain than this message's data, so another message follows in the same
            // buffer. The data gets its own reader from BufferManager, and ProcessReceived runs
            // again for the rest.
            if (_reader.Available > dataSize)
            {
                message.DataReader = BufferManager.AcquireReader(_reader, dataSize);
                _consumer.MessageReceived(message);
                ProcessReceived();
            }
            else
            {
                // Otherwise the remaining bytes are exactly this message's data. The message takes
                // over the current reader, and a fresh reader plus a snapshot of the auto-continue
                // flag are taken under the lock.
                message.DataReader = _reader;
                _consumer.MessageReceived(message);

                bool autoContinue;
                lock (_lockObject)
                {
                    _reader = BufferManager.AcquireReader();
                    autoContinue = _autoContinueReceive;
                }

                _inactiveEvent.Set();

                if (autoContinue)
                {
                    Receive();
                }
            }
        }

        /// <summary>
        /// Starts one receive and sets whether completed messages keep receiving. If the mode
        /// changes, it first waits until no receive is in flight before writing the flag. It then
        /// rechecks _resetting, because Reset may have begun during the wait.
        /// </summary>
        internal bool Receive(bool autoContinue)
        {
            bool lockObtained;
            lock (_lockObject)
            {
                if (_resetting)
                {
                    return false;
                }
                lockObtained = _autoContinueReceive != autoContinue;
            }

            if (lockObtained)
            {
                _inactiveEvent.WaitOne();
                lock (_lockObject)
                {
                    if (_resetting)
                    {
                        return false;
                    }
                    _autoContinueReceive = autoContinue;
                }
            }

            return Receive();
        }

        private bool Receive()
        {
            lock (_lockObject)
            {
                if (_resetting)
                {
                    return false;
                }
                // WaitOne(0) tests the event without blocking; an unsignaled event means a receive
                // is already outstanding.
                if (!_inactiveEvent.WaitOne(0))
                {
                    throw new InvalidOperationException("Already receiving");
                }
                // Resetting inside the lock marks the receive as in flight before the lock is
                // released, so two callers cannot both pass the check.
                _inactiveEvent.Reset();
            }

            try
            {
                // Bytes are appended after the reader's current Length, into the remaining
                // capacity. A false return is handled as a lost connection.
                if (!_transport.BeginReceive(_reader.Buffer, _reader.Length, _reader.CapacityAvailable, Transport_Received, null))
                {
                    _inactiveEvent.Set();
                    ProcessDisconnect();
                    return false;
                }
            }
            catch
            {
                // Marks the messenger idle again before rethrowing, so later Receive or Reset
                // calls do not block or throw.
                _inactiveEvent.Set();
                throw;
            }

            return true;
        }

        /// <summary>
        /// Stops auto-continue, waits for any in-flight receive to finish, then replaces the pooled
        /// reader, dropping partially received bytes.
        /// </summary>
        internal void Reset()
        {
            lock (_lockObject)
            {
                _resetting = true;
                _autoContinueReceive = false;
            }
            _inactiveEvent.WaitOne();
            BufferManager.Release(_reader);
            _reader = BufferManager.AcquireReader();
            _resetting = false;
        }

        /// <summary>
        /// Packs and sends on the calling thread. A false transport result triggers the disconnect
        /// notification, and exceptions are logged and returned as false.
        /// </summary>
        internal bool Send(Message message)
        {
            try
            {
                var writer = PackMessage(message);
                if (!_transport.Send(writer.Buffer, 0, writer.Length))
                {
                    ProcessDisconnect();
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Unhandled exception sending data");
                return false;
            }
        }

        /// <summary>
        /// Returns once the send has started, and the callback gets the final outcome from
        /// Transport_Sent. An exception while starting is logged and returns false without calling
        /// the callback here.
        /// </summary>
        internal bool SendAsync(Message message, Action<bool> callback)
        {
            try
            {
                var writer = PackMessage(message);
                var state = new SendState(writer, callback);
                if (!_transport.BeginSend(writer.Buffer, 0, writer.Length, Transport_Sent, state))
                {
                    ProcessDisconnect();
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Unhandled exception sending data");
                return false;
            }
        }

        private void Transport_Received(IAsyncResult result)
        {
            var castResult = (AsyncResult) result;

            // When the callback runs on the thread whose id is recorded in the result, the work is
            // re-queued to the thread pool. The queued copy omits the thread id, so it defaults to
            // 0.
            if (castResult.ThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                castResult = new AsyncResult(castResult.Result, castResult.AsyncState, castResult.Socket,
                                             castResult.Event, castResult.ByteCount);
                ThreadPool.QueueUserWorkItem((i => Transport_Received(castResult)));
                return;
            }

            try
            {
                int bytesReceived;
                if (_transport.EndReceive(result, out bytesReceived))
                {
                    // The new bytes were written past the old Length, so extending Length makes
                    // them readable before parsing.
                    _reader.Length = _reader.Length + bytesReceived;
                    LogDiagnostic(string.Format("Received {0} bytes.", bytesReceived));
                    ProcessReceived();
                }
                else
                {
                    _inactiveEvent.Set();
                    ProcessDisconnect();
                }
            }
            catch (Exception exception)
            {
                const string message = "Unhandled exception receiving data";
                _logger.LogError(exception, message);
                // Copied to a local because Dispose closes and nulls the event. An
                // ObjectDisposedException from a concurrent Dispose is swallowed.
                var inactiveEvent = _inactiveEvent;
                if (!_isDisposed && inactiveEvent != null)
                {
                    try
                    {
                        inactiveEvent.Set();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Completes an asynchronous send. An EndSend exception counts as failure, then the pooled
        /// writer is released and the caller's callback, if any, receives the outcome. Exceptions
        /// from the callback are logged.
        /// </summary>
        private void Transport_Sent(IAsyncResult result)
        {
            var state = (SendState) result.AsyncState;
            try
            {
                int bytesSent;
                bool success;
                try
                {
                    success = _transport.EndSend(result, out bytesSent);
                    if (!success)
                    {
                        ProcessDisconnect();
                    }
                }
                catch (Exception sendException)
                {
                    _logger.LogError(sendException, "Unhandled exception sending data");
                    success = false;
                }
                BufferManager.Release(state.Writer);
                state.Callback?.Invoke(success);
            }
            catch (Exception exception)
            {
                const string message = "Unhandled exception sending data";
                _logger.LogError(exception, message);
            }
        }
    }
}
