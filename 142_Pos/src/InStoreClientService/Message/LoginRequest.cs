/*
 * Carries a login, or a credential check alone when AuthenticateOnly is set, for one login type
 * and its credential bytes, and writes them after the base request fields in the order Read
 * expects.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Data;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Logs an employee in on the terminal with the credentials of a login type, or only checks them
    /// when AuthenticateOnly is set.
    /// </summary>
    [XmlSerializeIgnore]
    public class LoginRequest : RequestBase
    {
        public LoginType Type { get; private set; }

        public byte[] Credentials { get; private set; }

        public bool AuthenticateOnly { get; private set; }

        public LoginRequest()
        {
        }

        /// <summary>
        /// Json.NET builds the request through this constructor, since the properties have private
        /// setters.
        /// </summary>
        [JsonConstructor]
        public LoginRequest(LoginType type, byte[] credentials, bool authenticateOnly)
        {
            Type = type;
            Credentials = credentials;
            AuthenticateOnly = authenticateOnly;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The type travels as a single byte, so its value must lie in 0 to 255 to come back
            // unchanged.
            Type = (LoginType)reader.ReadByte();
            Credentials = reader.ReadByteArray();
            AuthenticateOnly = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            // Base fields go first because Read takes them first; the two orders must stay the
            // same.
            base.Write(writer);
            writer.WriteByte((byte)Type);
            writer.WriteByteArray(Credentials);
            writer.WriteBoolean(AuthenticateOnly);
        }
    }
}
