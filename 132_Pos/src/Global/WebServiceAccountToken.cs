using System;
using Syrator.Foundation;

namespace Pos.Global
{
    /// <summary>
    /// An account token to be used by clients connecting
    /// to third-party web services with
    /// HQ as the server.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class WebServiceAccountToken : ISerialize
    {
        /// <summary>
        /// The actual token string.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
        public string Token { get; set; }

        /// <summary>
        /// The token name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Id of the parent Brand or Location.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceAccountToken"/> class.
        /// </summary>
        public WebServiceAccountToken()
        {
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Field order is Id, Name, Token. It differs from the property order, and Read and
            // Write must keep matching each other.
            Id = reader.ReadGuid();
            Name = reader.ReadString();
            Token = reader.ReadString();
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(Id);
            writer.WriteString(Name);
            writer.WriteString(Token);
        }
    }
}
