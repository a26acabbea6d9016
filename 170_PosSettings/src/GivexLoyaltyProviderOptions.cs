/*
 * Holds the Givex loyalty provider settings: two address and port pairs, credentials, a redemption
 * type, two display flags, and lists of GivexLoyaltyDiscount and GivexCardNumberRange objects.
 * Read and Write move these through a binary stream after the base LoyaltyProviderOptions fields,
 * scalars first and then each list as an Int32 count followed by that many objects. The scalar
 * properties route through SetProperty, while the two lists are auto-properties and do not.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class GivexLoyaltyProviderOptions : LoyaltyProviderOptions
    {
        private string _address1;
        private string _address2;
        private string _password;
        private int _port1;
        private int _port2;
        private GivexRedemptionType _redemptionType;
        private bool _showAccountBalanceOnCustomerAssign;
        private bool _showRewardsOnCustomerAssign;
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
        /// LoyaltyDiscounts and CardNumberRanges are plain auto-properties, so replacing or editing
        /// them bypasses SetProperty. Write reads their Count, so they must not be null when
        /// saving.
        /// </summary>
        [DataMember]
        public List<GivexLoyaltyDiscount> LoyaltyDiscounts { get; set; }

        [DataMember]
        public List<GivexCardNumberRange> CardNumberRanges { get; set; }

        [DataMember]
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        [DataMember]
        public int Port1
        {
            get { return _port1; }
            set { SetProperty(ref _port1, value); }
        }

        [DataMember]
        public int Port2
        {
            get { return _port2; }
            set { SetProperty(ref _port2, value); }
        }

        [DataMember]
        public GivexRedemptionType RedemptionType
        {
            get { return _redemptionType; }
            set { SetProperty(ref _redemptionType, value); }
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

        [DataMember]
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }

        public GivexLoyaltyProviderOptions()
            : base(LoyaltyProvider.Givex)
        {
            // Both lists start empty, so a freshly built object can be written straight away with
            // two zero counts.
            CardNumberRanges = new List<GivexCardNumberRange>();
            LoyaltyDiscounts = new List<GivexLoyaltyDiscount>();
        }

        /// <summary>
        /// Reads the base fields first, then the scalars in the same order Write emits them.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _address1 = reader.ReadString();
            _address2 = reader.ReadString();
            _password = reader.ReadString();
            _port1 = reader.ReadInt32();
            _port2 = reader.ReadInt32();
            // The redemption type travels as a single byte, so every GivexRedemptionType value
            // must fit in 0 to 255 to round-trip through Write and this cast.
            _redemptionType = (GivexRedemptionType)reader.ReadByte();
            _showAccountBalanceOnCustomerAssign = reader.ReadBoolean();
            _showRewardsOnCustomerAssign = reader.ReadBoolean();
            _username = reader.ReadString();

            // Each list is rebuilt from scratch: the Int32 count sizes the new list, then that
            // many objects are read in sequence. A stored count of 0 gives an empty list rather
            // than null.
            var count = reader.ReadInt32();
            LoyaltyDiscounts = new List<GivexLoyaltyDiscount>(count);
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<GivexLoyaltyDiscount>();
                LoyaltyDiscounts.Add(item);
            }

            var count2 = reader.ReadInt32();
            CardNumberRanges = new List<GivexCardNumberRange>(count2);
            for (var i = 0; i < count2; i++)
            {
                var item = reader.ReadObject<GivexCardNumberRange>();
                CardNumberRanges.Add(item);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(_address1);
            writer.WriteString(_address2);
            writer.WriteString(_password);
            writer.WriteInt32(_port1);
            writer.WriteInt32(_port2);
            writer.WriteByte((byte)_redemptionType);
            writer.WriteBoolean(_showAccountBalanceOnCustomerAssign);
            writer.WriteBoolean(_showRewardsOnCustomerAssign);
            writer.WriteString(_username);

            // Counts are written before items so Read knows how many ReadObject calls to make.
            // Discounts must come before card ranges, mirroring Read.
            writer.WriteInt32(LoyaltyDiscounts.Count);
            foreach (var item in LoyaltyDiscounts)
                writer.WriteObject(item);

            writer.WriteInt32(CardNumberRanges.Count);
            foreach (var item in CardNumberRanges)
                writer.WriteObject(item);
        }
    }
}
