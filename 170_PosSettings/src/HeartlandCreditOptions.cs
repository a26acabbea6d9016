/*
 * Holds the Heartland processor settings, a mix of nullable strings and integer IDs, and streams
 * them through Read and Write after the base class's data in one fixed order. Every string field
 * is marked [SerializeNull] and goes through the Null-suffixed string calls, while the six integer
 * fields use ReadInt32 and WriteInt32. Property setters pass changes through SetProperty, but Read
 * writes the backing fields directly.
 */
namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    [DataContract]
    public class HeartlandCreditOptions : CreditProcessorOptions
    {
        [SerializeNull]
        private string _address1;
        [SerializeNull]
        private string _address2;
        /// <summary>
        /// The integer IDs are value types, so a new instance holds 0 in each until it is set, and
        /// 0 is what Write streams for an unset ID.
        /// </summary>
        private int _deviceId;
        private int _ecommerceDeviceId;
        private int _ecommerceLicenseId;
        [SerializeNull]
        private string _ecommercePassword;
        private int _ecommerceSiteId;
        [SerializeNull]
        private string _ecommerceUsername;
        private int _licenseId;
        [SerializeNull]
        private string _password;
        private int _siteId;
        [SerializeNull]
        private string _username;

        [DataMember]
        public string Address1 { get => this._address1; set => this.SetProperty(ref this._address1, value, nameof(this.Address1)); }
        [DataMember]
        public string Address2 { get => this._address2; set => this.SetProperty(ref this._address2, value, nameof(this.Address2)); }
        /// <summary>
        /// DeviceId and the other five integer IDs carry TypingIgnoreAttribute alongside
        /// [DataMember]; none of the string properties here do.
        /// </summary>
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public int DeviceId { get => this._deviceId; set => this.SetProperty(ref this._deviceId, value, nameof(this.DeviceId)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public int ECommerceDeviceId { get => this._ecommerceDeviceId; set => this.SetProperty(ref this._ecommerceDeviceId, value, nameof(this.ECommerceDeviceId)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public int ECommerceLicenseId { get => this._ecommerceLicenseId; set => this.SetProperty(ref this._ecommerceLicenseId, value, nameof(this.ECommerceLicenseId)); }
        [DataMember]
        public string ECommercePassword { get => this._ecommercePassword; set => this.SetProperty(ref this._ecommercePassword, value, nameof(this.ECommercePassword)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public int ECommerceSiteId { get => this._ecommerceSiteId; set => this.SetProperty(ref this._ecommerceSiteId, value, nameof(this.ECommerceSiteId)); }
        [DataMember]
        public string ECommerceUsername { get => this._ecommerceUsername; set => this.SetProperty(ref this._ecommerceUsername, value, nameof(this.ECommerceUsername)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public int LicenseId { get => this._licenseId; set => this.SetProperty(ref this._licenseId, value, nameof(this.LicenseId)); }
        [DataMember]
        public string Password { get => this._password; set => this.SetProperty(ref this._password, value, nameof(this.Password)); }
        [DataMember]
        [Syrator.Settings.Common.TypingIgnoreAttribute]
        public int SiteId { get => this._siteId; set => this.SetProperty(ref this._siteId, value, nameof(this.SiteId)); }
        [DataMember]
        public string Username { get => this._username; set => this.SetProperty(ref this._username, value, nameof(this.Username)); }

        /// <summary>
        /// Passes CreditProcessor.Heartland to the base constructor and sets nothing else, so
        /// strings start as null and integers as 0.
        /// </summary>
        public HeartlandCreditOptions()
            : base(CreditProcessor.Heartland)
        {
        }

        /// <summary>
        /// Reads the base data first, then the twelve fields in declaration order, switching
        /// between ReadStringNull and ReadInt32 at exactly the points where Write switches between
        /// the matching calls.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._address1 = reader.ReadStringNull();
            this._address2 = reader.ReadStringNull();
            // Types must line up position by position. If Write put _ecommercePassword before
            // _ecommerceLicenseId while this order stayed the same, ReadInt32 would consume the
            // start of the string data and every later field would be misread.
            this._deviceId = reader.ReadInt32();
            this._ecommerceDeviceId = reader.ReadInt32();
            this._ecommerceLicenseId = reader.ReadInt32();
            this._ecommercePassword = reader.ReadStringNull();
            this._ecommerceSiteId = reader.ReadInt32();
            this._ecommerceUsername = reader.ReadStringNull();
            this._licenseId = reader.ReadInt32();
            this._password = reader.ReadStringNull();
            this._siteId = reader.ReadInt32();
            this._username = reader.ReadStringNull();
        }

        /// <summary>
        /// Mirrors Read: base.Write comes first, then each field with the call that matches its
        /// type. The stream therefore holds the base data, two strings, three integers, a string,
        /// and so on in declaration order.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(this._address1);
            writer.WriteStringNull(this._address2);
            writer.WriteInt32(this._deviceId);
            writer.WriteInt32(this._ecommerceDeviceId);
            writer.WriteInt32(this._ecommerceLicenseId);
            writer.WriteStringNull(this._ecommercePassword);
            writer.WriteInt32(this._ecommerceSiteId);
            writer.WriteStringNull(this._ecommerceUsername);
            writer.WriteInt32(this._licenseId);
            writer.WriteStringNull(this._password);
            writer.WriteInt32(this._siteId);
            writer.WriteStringNull(this._username);
        }
    }
}
