/*
 * A user record holding an active flag, email, first and last names, a Guid id, roles text and a
 * user name, persisted in binary form only and excluded from XML. Fields are written and read in
 * the same fixed order. Only Roles uses the null-aware string calls; every other string goes
 * through plain ReadString and WriteString.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
    [Serializable, XmlSerializeIgnore]
    public class UserSummary : ISerialize
    {
        public bool Active { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public Guid Id { get; set; }
        public string LastName { get; set; }
        [SerializeNull]
        public string Roles { get; set; }
        public string UserName { get; set; }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            Active = reader.ReadBoolean();
            EmailAddress = reader.ReadString();
            FirstName = reader.ReadString();
            Id = reader.ReadGuid();
            LastName = reader.ReadString();
            // Must pair with WriteStringNull in Write; switching either side to the plain call
            // alone would misalign the stream.
            Roles = reader.ReadStringNull();
            UserName = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(Active);
            writer.WriteString(EmailAddress);
            writer.WriteString(FirstName);
            writer.WriteGuid(Id);
            writer.WriteString(LastName);
            writer.WriteStringNull(Roles);
            writer.WriteString(UserName);
        }

        #endregion
    }
}
