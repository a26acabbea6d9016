/*
 * Wraps a StateValidationErrorCode in an exception whose Message is the code's name, and
 * serializes it as one byte; the parameterless constructor leaves the default code for Read to
 * fill in.
 */
using Syrator.Foundation;
using System;

namespace Pos.State.Validation
{
    public class StateValidationException
        : Exception, ISerialize
    {
        StateValidationErrorCode _errorCode;

        public StateValidationErrorCode ErrorCode { get { return _errorCode; } }

        public override string Message { get { return _errorCode.ToString(); } }

        public StateValidationException() { }
        public StateValidationException(StateValidationErrorCode errorCode) { _errorCode = errorCode; }
        void ISerialize.Read(IReader reader) { _errorCode = (StateValidationErrorCode)reader.ReadByte(); }
        void ISerialize.Write(IWriter writer) { writer.WriteByte((byte)_errorCode); }
    }
}
