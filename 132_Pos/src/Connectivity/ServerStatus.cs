/*
 * Carries one online flag for a server and stores it as a single Boolean in the binary
 * serialization format.
 */
namespace Pos.Connectivity
{
    using System;

    using Syrator.Foundation;

    /// <summary>
    /// Defines the status of a server.
    /// </summary>
    [Serializable]
    public class ServerStatus : ISerialize
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of the ServerStatus class.
        /// </summary>
        public ServerStatus()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the server is online.
        /// </summary>
        public bool Online { get; set; }

        #endregion

        #region ISerialize Members

        /// <summary>
        /// Read consumes exactly what Write produces, one Boolean, so any new property must be
        /// added to both methods in the same position.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.Online = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(this.Online);
        }

        #endregion
    }
}
