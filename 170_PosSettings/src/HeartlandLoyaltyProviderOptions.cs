/*
 * Holds the Heartland loyalty provider settings: site, license and device ids with a username and
 * password, an eCommerce-prefixed counterpart of each, two addresses, two display flags and a list
 * of HeartlandLoyaltyDiscount entries. Read and Write serialise all of it after the base
 * LoyaltyProviderOptions fields in alphabetical field order, ending with the discount list as a
 * count followed by that many objects. Scalar properties go through SetProperty, while the list is
 * a plain auto-property.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
    [DataContract]
    public class HeartlandLoyaltyProviderOptions : LoyaltyProviderOptions
    {
        private string _address1;
        /// <summary>
        /// Only the three fields marked SerializeNull (this one, _eCommercePassword and
        /// _eCommerceUsername) are read and written with the Null string variants. The other
        /// strings use plain ReadString and WriteString, so the attribute and the call choice must
        /// be kept in step whenever a field changes.
        /// </summary>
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
        private string _password;
        private bool _showAccountBalanceOnCustomerAssign;
        private bool _showRewardsOnCustomerAssign;
        private int _siteId;
        private string _username;

        [DataMember]
        public string Address1
        {
            get { return _address1; }
            set { SetProperty(ref _address1, value); }
        }

        [DataMember]
        public string Address2
        {
            get { return _address2; }
            set { SetProperty(ref _address2, value); }
        }

        /// <summary>
        /// TypingIgnore marks each of the six int id properties and none of the string or bool
        /// ones.
        /// </summary>
        [DataMember] [TypingIgnore]
        public int DeviceId
        {
            get { return _deviceId; }
            set { SetProperty(ref _deviceId, value); }
        }

        [DataMember] [TypingIgnore]
        public int ECommerceDeviceId
        {
            get { return _eCommerceDeviceId; }
            set { SetProperty(ref _eCommerceDeviceId, value); }
        }

        [DataMember] [TypingIgnore]
        public int ECommerceLicenseId
        {
            get { return _eCommerceLicenseId; }
            set { SetProperty(ref _eCommerceLicenseId, value); }
        }

        [DataMember]
        public string ECommercePassword
        {
            get { return _eCommercePassword; }
            set { SetProperty(ref _eCommercePassword, value); }
        }

        [DataMember] [TypingIgnore]
        public int ECommerceSiteId
        {
            get { return _eCommerceSiteId; }
            set { SetProperty(ref _eCommerceSiteId, value); }
        }

        [DataMember]
        public string ECommerceUsername
        {
            get { return _eCommerceUsername; }
            set { SetProperty(ref _eCommerceUsername, value); }
        }

        [DataMember] [TypingIgnore]
        public int LicenseId
        {
            get { return _licenseId; }
            set { SetProperty(ref _licenseId, value); }
        }

        /// <summary>
        /// Write reads LoyaltyDiscounts.Count, so this list must be non-null when saving. The
        /// constructor starts it empty and Read replaces it with a fresh list.
        /// </summary>
        [DataMember]
        public List<HeartlandLoyaltyDiscount> LoyaltyDiscounts { get; set; }

        [DataMember]
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        [DataMember]
        public bool ShowAccountBalanceOnCustomerAssign
        {
            get { return _showAccountBalanceOnCustomerAssign; }
            set { SetProperty(ref _showAccountBalanceOnCustomerAssign, value); }
        }

        [DataMember]
        public bool ShowRewardsOnCustomerAssign
        {
            get { return _showRewardsOnCustomerAssign; }
            set { SetProperty(ref _showRewardsOnCustomerAssign, value); }
        }

        [DataMember] [TypingIgnore]
        public int SiteId
        {
            get { return _siteId; }
            set { SetProperty(ref _siteId, value); }
        }

        [DataMember]
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }
        public HeartlandLoyaltyProviderOptions()
            : base(LoyaltyProvider.Heartland)
        {
            LoyaltyDiscounts = new List<HeartlandLoyaltyDiscount>();
        }

        /// <summary>
        /// Consumes values in exactly the order Write produced them, base fields first. The stream
        /// has no field names, so a reordered or added call here without the matching change in
        /// Write shifts every later value, for example reading the Int32 meant for _deviceId into
        /// _eCommerceDeviceId.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _address1 = reader.ReadString();
            _address2 = reader.ReadStringNull();
            _deviceId = reader.ReadInt32();
            _eCommerceDeviceId = reader.ReadInt32();
            _eCommerceLicenseId = reader.ReadInt32();
            _eCommercePassword = reader.ReadStringNull();
            _eCommerceSiteId = reader.ReadInt32();
            _eCommerceUsername = reader.ReadStringNull();
            _licenseId = reader.ReadInt32();
            _password = reader.ReadString();
            _showAccountBalanceOnCustomerAssign = reader.ReadBoolean();
            _showRewardsOnCustomerAssign = reader.ReadBoolean();
            _siteId = reader.ReadInt32();
            _username = reader.ReadString();

            // The count sizes the rebuilt list. A count of 2 leads to two ReadObject calls and a
            // list of two discounts, and a count of 0 leaves the list empty rather than null.
            var count = reader.ReadInt32();
            LoyaltyDiscounts = new List<HeartlandLoyaltyDiscount>(count);
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<HeartlandLoyaltyDiscount>();
                LoyaltyDiscounts.Add(item);
            }
        }

        /// <summary>
        /// Writes the scalars in alphabetical field order, then the discount count and each
        /// discount. Read relies on exactly this sequence.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(_address1);
            writer.WriteStringNull(_address2);
            writer.WriteInt32(_deviceId);
            writer.WriteInt32(_eCommerceDeviceId);
            writer.WriteInt32(_eCommerceLicenseId);
            writer.WriteStringNull(_eCommercePassword);
            writer.WriteInt32(_eCommerceSiteId);
            writer.WriteStringNull(_eCommerceUsername);
            writer.WriteInt32(_licenseId);
            writer.WriteString(_password);
            writer.WriteBoolean(_showAccountBalanceOnCustomerAssign);
            writer.WriteBoolean(_showRewardsOnCustomerAssign);
            writer.WriteInt32(_siteId);
            writer.WriteString(_username);

            // The count goes first so Read knows how many objects follow.
            writer.WriteInt32(LoyaltyDiscounts.Count);
            foreach (var item in LoyaltyDiscounts)
                writer.WriteObject(item);
        }
    }
}
