/*
 * Holds the Heartland processor's numeric site, license and device ids and its username and
 * password, each with an ECommerce counterpart, plus two address lines. It converts them to and
 * from the binary and XML forms. CreditCardOptions selects this class with binary tag 1 and the
 * XML name HeartlandOptions. The binary pair mixes Int32 and null-capable string fields, so Read
 * and Write must keep the same order and the same kind of call at every position. XML Read falls
 * back to the current value for any missing element.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class HeartlandOptions : ProcessorOptions, ISerialize, IXmlSerialize
    {
        [SerializeNull]
        public string Address1 { get; set; }

        [SerializeNull]
        public string Address2 { get; set; }

        /// <summary>
        /// The numeric ids are plain ints with no null form; an id that is never set is written and
        /// read as 0.
        /// </summary>
        [Syrator.Settings.Common.TypingIgnore]
        public int DeviceId { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public int ECommerceDeviceId { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public int ECommerceLicenseId { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public int ECommerceSiteId { get; set; }

        [SerializeNull]
        public string ECommerceUsername { get; set; }

        [SerializeNull]
        public string ECommercePassword { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public int LicenseId { get; set; }

        [SerializeNull]
        public string Password { get; set; }

        [Syrator.Settings.Common.TypingIgnore]
        public int SiteId { get; set; }

        [SerializeNull]
        public string Username { get; set; }


        /// <summary>
        /// The order here is alphabetical except that ECommerceUsername comes before
        /// ECommercePassword, and Write must match it exactly. Reading a string where an Int32 was
        /// written misreads that field and every later one.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Address1 = reader.ReadStringNull();
            Address2 = reader.ReadStringNull();
            DeviceId = reader.ReadInt32();
            ECommerceDeviceId = reader.ReadInt32();
            ECommerceLicenseId = reader.ReadInt32();
            ECommerceSiteId = reader.ReadInt32();
            ECommerceUsername = reader.ReadStringNull();
            ECommercePassword = reader.ReadStringNull();
            LicenseId = reader.ReadInt32();
            Password = reader.ReadStringNull();
            SiteId = reader.ReadInt32();
            Username = reader.ReadStringNull();
        }

        /// <summary>
        /// Mirrors Read field for field; a new property has to be inserted at the same position in
        /// both methods.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(Address1);
            writer.WriteStringNull(Address2);
            writer.WriteInt32(DeviceId);
            writer.WriteInt32(ECommerceDeviceId);
            writer.WriteInt32(ECommerceLicenseId);
            writer.WriteInt32(ECommerceSiteId);
            writer.WriteStringNull(ECommerceUsername);
            writer.WriteStringNull(ECommercePassword);
            writer.WriteInt32(LicenseId);
            writer.WriteStringNull(Password);
            writer.WriteInt32(SiteId);
            writer.WriteStringNull(Username);
        }

        /// <summary>
        /// Each element falls back to the current value, so on a new instance a missing numeric id
        /// stays 0 and a missing string stays null.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Address1 = reader.ReadString("Address1", Address1);
            Address2 = reader.ReadString("Address2", Address2);
            DeviceId = reader.ReadInt32("DeviceId", DeviceId);
            ECommerceDeviceId = reader.ReadInt32("ECommerceDeviceId", ECommerceDeviceId);
            ECommerceLicenseId = reader.ReadInt32("ECommerceLicenseId", ECommerceLicenseId);
            ECommerceSiteId = reader.ReadInt32("ECommerceSiteId", ECommerceSiteId);
            ECommerceUsername = reader.ReadString("ECommerceUsername", ECommerceUsername);
            ECommercePassword = reader.ReadString("ECommercePassword", ECommercePassword);
            LicenseId = reader.ReadInt32("LicenseId", LicenseId);
            Password = reader.ReadString("Password", Password);
            SiteId = reader.ReadInt32("SiteId", SiteId);
            Username = reader.ReadString("Username", Username);
        }

        /// <summary>
        /// Element names must equal the ones XML Read looks up.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Address1", Address1);
            writer.WriteString("Address2", Address2);
            writer.WriteInt32("DeviceId", DeviceId);
            writer.WriteInt32("ECommerceDeviceId", ECommerceDeviceId);
            writer.WriteInt32("ECommerceLicenseId", ECommerceLicenseId);
            writer.WriteInt32("ECommerceSiteId", ECommerceSiteId);
            writer.WriteString("ECommerceUsername", ECommerceUsername);
            writer.WriteString("ECommercePassword", ECommercePassword);
            writer.WriteInt32("LicenseId", LicenseId);
            writer.WriteString("Password", Password);
            writer.WriteInt32("SiteId", SiteId);
            writer.WriteString("Username", Username);
        }
    }
}
