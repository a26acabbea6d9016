/*
 * Holds a processor's in-store and ECommerce usernames and passwords plus two address lines, all
 * null-capable strings, and converts them to and from the binary and XML forms. The binary pair
 * handles the six strings in one fixed order. XML Read also accepts the spellings UserName and
 * ECommerceUserName when the primary elements yield nothing, while Write only produces the primary
 * names.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class GlobalPaymentsOptions : ProcessorOptions, ISerialize, IXmlSerialize
    {
        [SerializeNull]
        public string Username { get; set; }

        [SerializeNull]
        public string Password { get; set; }

        [SerializeNull]
        public string ECommerceUsername { get; set; }

        [SerializeNull]
        public string ECommercePassword { get; set; }

        [SerializeNull] public string Address1 { get; set; }

        [SerializeNull] public string Address2 { get; set; }


        void ISerialize.Read(IReader reader)
        {
            Username = reader.ReadStringNull();
            Password = reader.ReadStringNull();
            ECommerceUsername = reader.ReadStringNull();
            ECommercePassword = reader.ReadStringNull();
            Address1 = reader.ReadStringNull();
            Address2 = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(Username);
            writer.WriteStringNull(Password);
            writer.WriteStringNull(ECommerceUsername);
            writer.WriteStringNull(ECommercePassword);
            writer.WriteStringNull(Address1);
            writer.WriteStringNull(Address2);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Username = reader.ReadString("Username", Username);
            Password = reader.ReadString("Password", Password);
            ECommerceUsername = reader.ReadString("ECommerceUsername", ECommerceUsername);
            ECommercePassword = reader.ReadString("ECommercePassword", ECommercePassword);
            Address1 = reader.ReadString("Address1", Address1);
            Address2 = reader.ReadString("Address2", Address2);

            // Runs after the main reads, so the alternate spelling only fills a value that is
            // still null or empty. If that element is also absent, the property ends up null
            // rather than keeping an empty string.
            if (string.IsNullOrEmpty(Username))
                Username = reader.ReadString("UserName", null);
            if (string.IsNullOrEmpty(ECommerceUsername))
                ECommerceUsername = reader.ReadString("ECommerceUserName", null);
        }

        /// <summary>
        /// Writes only the Username spellings, so a document read through the fallback is saved
        /// back under the primary names.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Username", Username);
            writer.WriteString("Password", Password);
            writer.WriteString("ECommerceUsername", ECommerceUsername);
            writer.WriteString("ECommercePassword", ECommercePassword);
            writer.WriteString("Address1", Address1);
            writer.WriteString("Address2", Address2);
        }
    }
}
