/*
 * Holds the settings for the Heartland gift processor variant: two addresses, device, license and
 * site numbers, and usernames and passwords for both the in-store and e-commerce sides. The base
 * is built with GiftProcessor.Heartland, and the stream overrides write the base data first, then
 * every field in one fixed order that Read repeats exactly. Strings go through the WriteStringNull
 * and ReadStringNull pair, and numbers go through WriteInt32 and ReadInt32.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class HeartlandGiftOptions : GiftProcessorOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeartlandGiftOptions"/> class.
        /// </summary>
        public HeartlandGiftOptions() : base(GiftProcessor.Heartland)
        {
        }

        /// <summary>
        /// Setters pass through SetProperty, but Read assigns the fields directly, so loading from
        /// a stream does not invoke it.
        /// </summary>
        [DataMember]
        public string Address1
        {
            get => _address1;
            set => SetProperty(ref _address1, value);
        }

        [DataMember]
        public string Address2
        {
            get => _address2;
            set => SetProperty(ref _address2, value);
        }

        /// <summary>
        /// Every int property in this class carries TypingIgnore beside DataMember, while the
        /// string properties carry only DataMember.
        /// </summary>
        [DataMember]
        [TypingIgnore]
        public int DeviceId
        {
            get => _deviceId;
            set => SetProperty(ref _deviceId, value);
        }

        [DataMember]
        [TypingIgnore]
        public int ECommerceDeviceId
        {
            get => _eCommerceDeviceId;
            set => SetProperty(ref _eCommerceDeviceId, value);
        }

        [DataMember]
        [TypingIgnore]
        public int ECommerceLicenseId
        {
            get => _eCommerceLicenseId;
            set => SetProperty(ref _eCommerceLicenseId, value);
        }

        [DataMember]
        public string ECommercePassword
        {
            get => _eCommercePassword;
            set => SetProperty(ref _eCommercePassword, value);
        }

        [DataMember]
        [TypingIgnore]
        public int ECommerceSiteId
        {
            get => _eCommerceSiteId;
            set => SetProperty(ref _eCommerceSiteId, value);
        }

        [DataMember]
        public string ECommerceUsername
        {
            get => _eCommerceUsername;
            set => SetProperty(ref _eCommerceUsername, value);
        }

        [DataMember]
        [TypingIgnore]
        public int LicenseId
        {
            get => _licenseId;
            set => SetProperty(ref _licenseId, value);
        }

        [DataMember]
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        [DataMember]
        [TypingIgnore]
        public int SiteId
        {
            get => _siteId;
            set => SetProperty(ref _siteId, value);
        }

        [DataMember]
        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        /// <summary>
        /// Writes this instance to the writer
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        protected override void Write(IWriter writer)
        {
            // Fields are written in alphabetical order of their names, with strings and ints mixed
            // together, so the stream layout depends on that exact sequence rather than on any
            // grouping by type.
            base.Write(writer);
            writer.WriteStringNull(_address1);
            writer.WriteStringNull(_address2);
            writer.WriteInt32(_deviceId);
            writer.WriteInt32(_eCommerceDeviceId);
            writer.WriteInt32(_eCommerceLicenseId);
            writer.WriteStringNull(_eCommercePassword);
            writer.WriteInt32(_eCommerceSiteId);
            writer.WriteStringNull(_eCommerceUsername);
            writer.WriteInt32(_licenseId);
            writer.WriteStringNull(_password);
            writer.WriteInt32(_siteId);
            writer.WriteStringNull(_username);
        }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        protected override void Read(IReader reader)
        {
            // Read must mirror Write step for step. Swapping _deviceId and _eCommerceDeviceId here
            // would silently exchange the two numbers. Swapping _address2 and _deviceId would make
            // ReadInt32 consume data written by WriteStringNull and misalign every later field.
            base.Read(reader);
            _address1 = reader.ReadStringNull();
            _address2 = reader.ReadStringNull();
            _deviceId = reader.ReadInt32();
            _eCommerceDeviceId = reader.ReadInt32();
            _eCommerceLicenseId = reader.ReadInt32();
            _eCommercePassword = reader.ReadStringNull();
            _eCommerceSiteId = reader.ReadInt32();
            _eCommerceUsername = reader.ReadStringNull();
            _licenseId = reader.ReadInt32();
            _password = reader.ReadStringNull();
            _siteId = reader.ReadInt32();
            _username = reader.ReadStringNull();
        }

        /// <summary>
        /// SerializeNull marks exactly the string fields, which are the ones written with
        /// WriteStringNull; the int fields carry no such mark.
        /// </summary>
        [SerializeNull]
        private string _address1;
        [SerializeNull]
        private string _address2;
        private int _deviceId;
        private int _eCommerceDeviceId;
        private int _eCommerceLicenseId;
        [SerializeNull]
        private string _eCommercePassword;
        private int _eCommerceSiteId;
        [SerializeNull]
        private string _eCommerceUsername;
        private int _licenseId;
        [SerializeNull]
        private string _password;
        private int _siteId;
        [SerializeNull]
        private string _username;
    }
}
