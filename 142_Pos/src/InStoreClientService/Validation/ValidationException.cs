/*
 * Exception carrying only a ValidationErrorCode, with Message returning the code's enum name. The
 * ISerialize members send the code as a single byte, so a code round-trips only if its value fits
 * in a byte. The parameterless constructor leaves the code at its default value.
 */
using System;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Validation
{
    public class ValidationException : Exception, ISerialize
    {
        private ValidationErrorCode _errorCode;

        public ValidationErrorCode ErrorCode
        {
            get { return _errorCode; }
        }

        public override string Message
        {
            get { return _errorCode.ToString(); }
        }

        public ValidationException()
        {
        }

        public ValidationException(ValidationErrorCode errorCode)
        {
            _errorCode = errorCode;
        }

        void ISerialize.Read(IReader reader)
        {
            _errorCode = (ValidationErrorCode)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte((byte)_errorCode);
        }
    }
}
