using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Which account fields a loyalty account lookup may search by.
    /// </summary>
    [Serializable]
    public class AccountSearchableFields : ISerialize, IXmlSerialize
    {
        public bool CardNumber { get; set; }

        public bool EmailAddress { get; set; }

        public bool FirstName { get; set; }

        public bool LastName { get; set; }

        public bool PhoneNumber { get; set; }

        public bool PostalCode { get; set; }

        public bool Username { get; set; }

        public AccountSearchableFields()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            CardNumber = reader.ReadBoolean();
            EmailAddress = reader.ReadBoolean();
            FirstName = reader.ReadBoolean();
            LastName = reader.ReadBoolean();
            PhoneNumber = reader.ReadBoolean();
            PostalCode = reader.ReadBoolean();
            Username = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(CardNumber);
            writer.WriteBoolean(EmailAddress);
            writer.WriteBoolean(FirstName);
            writer.WriteBoolean(LastName);
            writer.WriteBoolean(PhoneNumber);
            writer.WriteBoolean(PostalCode);
            writer.WriteBoolean(Username);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            CardNumber = reader.ReadBoolean("CardNumber", CardNumber);
            EmailAddress = reader.ReadBoolean("EmailAddress", EmailAddress);
            FirstName = reader.ReadBoolean("FirstName", FirstName);
            LastName = reader.ReadBoolean("LastName", LastName);
            PhoneNumber = reader.ReadBoolean("PhoneNumber", PhoneNumber);
            PostalCode = reader.ReadBoolean("PostalCode", PostalCode);
            Username = reader.ReadBoolean("Username", Username);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("CardNumber", CardNumber);
            writer.WriteBoolean("EmailAddress", EmailAddress);
            writer.WriteBoolean("FirstName", FirstName);
            writer.WriteBoolean("LastName", LastName);
            writer.WriteBoolean("PhoneNumber", PhoneNumber);
            writer.WriteBoolean("PostalCode", PostalCode);
            writer.WriteBoolean("Username", Username);
        }
    }
}
