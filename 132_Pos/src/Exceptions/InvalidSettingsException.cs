/*
 * Exception, not a PosException, that keeps an error text in its Error property and writes or
 * reads that text as one string in the binary format.
 */
using System;
using Syrator.Foundation;

namespace Pos.Exceptions
{
    public class InvalidSettingsException : Exception, ISerialize
    {
        #region Properties

        public String Error { get; set; }

        #endregion

        #region Construction

        public InvalidSettingsException() {}

        /// <summary>
        /// The text goes to Error only; the base Message is not built from it.
        /// </summary>
        public InvalidSettingsException(string error)
        {
            Error = error;
        }

        #endregion

        #region Methods

        void ISerialize.Read(IReader reader)
        {
            Error = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Error);
        }

        #endregion
    }
}
