using Syrator.Settings.Common;

namespace Pos
{
    /// <summary> Gift processor options for Heartland. </summary>
    [System.Serializable()]
    public class HeartlandGiftOptions : GiftProcessorOptions, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        /// <summary>
        /// Gets and sets the Address1 property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address1 { get; set; }

        /// <summary>
        /// Gets and sets the Address2 property
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Address2 { get; set; }

        /// <summary>
        /// Gets and sets the device ID for card present (CP) transactions.
        /// </summary>
        [TypingIgnore()]
        public int DeviceId { get; set; }

        /// <summary>
        /// Gets and sets the eCommerce device ID for card not present (CNP) transactions.
        /// </summary>
        [TypingIgnore()]
        public int ECommerceDeviceId { get; set; }

        /// <summary>
        /// Gets and sets the eCommerce license ID for envoy authentication.
        /// </summary>
        [TypingIgnore()]
        public int ECommerceLicenseId { get; set; }

        /// <summary>
        /// Gets and sets the eCommerce site ID for card not present (CNP) transactions.
        /// </summary>
        [TypingIgnore()]
        public int ECommerceSiteId { get; set; }

        /// <summary>
        /// Gets and sets the eCommerce username for use with the secure computing device (SCD).
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommerceUsername { get; set; }

        /// <summary>
        /// Gets and sets the eCommerce password for use with the secure computing device (SCD).
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string ECommercePassword { get; set; }

        /// <summary>
        /// Gets and sets the license ID for envoy authentication.
        /// </summary>
        [TypingIgnore()]
        public int LicenseId { get; set; }

        /// <summary>
        /// Gets and sets the password for use with the secure computing device (SCD).
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Password { get; set; }

        /// <summary>
        /// Gets and sets the site ID for card present (CP) transactions.
        /// </summary>
        [TypingIgnore()]
        public int SiteId { get; set; }

        /// <summary>
        /// Gets and sets the username for use with the secure computing device (SCD).
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        public string Username { get; set; }

        /// <summary>
        /// Reads in the options for Heartland
        /// </summary>
        /// <param name="reader"></param>
		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // The binary layout is positional and interleaves strings and integers. The order must
            // match ISerialize.Write exactly, or the integer reads land on string data.
            this.Address1 = reader.ReadStringNull();
            this.Address2 = reader.ReadStringNull();
            this.DeviceId = reader.ReadInt32();
            this.ECommerceDeviceId = reader.ReadInt32();
            this.ECommerceLicenseId = reader.ReadInt32();
            this.ECommerceSiteId = reader.ReadInt32();
            this.ECommerceUsername = reader.ReadStringNull();
            this.ECommercePassword = reader.ReadStringNull();
            this.LicenseId = reader.ReadInt32();
            this.Password = reader.ReadStringNull();
            this.SiteId = reader.ReadInt32();
            this.Username = reader.ReadStringNull();
        }

        /// <summary>
        /// Writes out the options for Heartland
        /// </summary>
        /// <param name="writer"></param>
		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            // This must stay in the same order, and use the same Null or plain variants, as
            // ISerialize.Read.
            writer.WriteStringNull(this.Address1);
            writer.WriteStringNull(this.Address2);
            writer.WriteInt32(this.DeviceId);
            writer.WriteInt32(this.ECommerceDeviceId);
            writer.WriteInt32(this.ECommerceLicenseId);
            writer.WriteInt32(this.ECommerceSiteId);
            writer.WriteStringNull(this.ECommerceUsername);
            writer.WriteStringNull(this.ECommercePassword);
            writer.WriteInt32(this.LicenseId);
            writer.WriteStringNull(this.Password);
            writer.WriteInt32(this.SiteId);
            writer.WriteStringNull(this.Username);
        }

        /// <summary>
        /// Reads the HeartlandGiftOptions from xml
        /// </summary>
        /// <param name="reader"></param>
        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            // A missing key keeps the current value, including 0 for the integer ids on a new
            // instance.
            this.Address1 = reader.ReadString("Address1", this.Address1);
            this.Address2 = reader.ReadString("Address2", this.Address2);
            this.DeviceId  = reader.ReadInt32("DeviceId", this.DeviceId);
            this.ECommerceDeviceId  = reader.ReadInt32("ECommerceDeviceId", this.ECommerceDeviceId);
            this.ECommerceLicenseId  = reader.ReadInt32("ECommerceLicenseId", this.ECommerceLicenseId);
            this.ECommerceSiteId  = reader.ReadInt32("ECommerceSiteId", this.ECommerceSiteId);
            this.ECommerceUsername = reader.ReadString("ECommerceUsername", this.ECommerceUsername);
            this.ECommercePassword = reader.ReadString("ECommercePassword", this.ECommercePassword);
            this.LicenseId  = reader.ReadInt32("LicenseId", this.LicenseId);
            this.Password = reader.ReadString("Password", this.Password);
            this.SiteId  = reader.ReadInt32("SiteId", this.SiteId);
            this.Username = reader.ReadString("Username", this.Username);
        }

        /// <summary>
        /// Writes the HeartlandGiftOptions to xml
        /// </summary>
        /// <param name="writer"></param>
        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            writer.WriteString("Address1", this.Address1);
            writer.WriteString("Address2", this.Address2);
            writer.WriteInt32("DeviceId", this.DeviceId);
            writer.WriteInt32("ECommerceDeviceId", this.ECommerceDeviceId);
            writer.WriteInt32("ECommerceLicenseId", this.ECommerceLicenseId);
            writer.WriteInt32("ECommerceSiteId", this.ECommerceSiteId);
            writer.WriteString("ECommerceUsername", this.ECommerceUsername);
            writer.WriteString("ECommercePassword", this.ECommercePassword);
            writer.WriteInt32("LicenseId", this.LicenseId);
            writer.WriteString("Password", this.Password);
            writer.WriteInt32("SiteId", this.SiteId);
            writer.WriteString("Username", this.Username);
        }
    }
}
