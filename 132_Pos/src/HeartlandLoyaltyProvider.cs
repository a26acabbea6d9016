/*
 * Defines the Heartland loyalty settings and the per-discount point values they own, each with
 * binary and XML serialization. In the binary format the discount list sits in the middle of the
 * option fields as a count followed by each entry written through WriteObject. In XML the list is
 * a LoyaltyDiscounts collection of LoyaltyDiscount elements. The binary Read and Write must keep
 * the same field order because values are identified only by position.
 */
using System;
using System.Collections.Generic;
using Syrator.Credit.Core;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// Pairs a DiscountId with a decimal PointValue under its own Id, which is the key exposed
    /// through IUniqueKeyInt32.
    /// </summary>
    [Serializable]
    public class HeartlandLoyaltyDiscount : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int DiscountId { get; set; }
        public int Id { get; set; }
        public decimal PointValue { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // DiscountId, Id, PointValue must match the order in Write; swapping the two Int32
            // reads would silently exchange the values, since both have the same width.
            this.DiscountId = reader.ReadInt32();
            this.Id = reader.ReadInt32();
            this.PointValue = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.DiscountId);
            writer.WriteInt32(this.Id);
            writer.WriteDecimal(this.PointValue);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each element falls back to the current value when absent, so a new object keeps 0
            // for a missing id.
            this.DiscountId = reader.ReadInt32("DiscountId", this.DiscountId);
            this.Id = reader.ReadInt32("Id", this.Id);
            this.PointValue = reader.ReadDecimal("PointValue", this.PointValue);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("DiscountId", this.DiscountId);
            writer.WriteInt32("Id", this.Id);
            writer.WriteDecimal("PointValue", this.PointValue);
        }
    }

    /// <summary>
    /// Credentials and site numbers for the main account and for a separate e-commerce account,
    /// plus the list of discount mappings.
    /// </summary>
    [Serializable]
    public class HeartlandLoyaltyProviderOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Address1 uses the non-null string calls in binary, while Address2 and the e-commerce
        /// credentials, marked SerializeNull, use the Null variants.
        /// </summary>
        public string Address1 { get; set; }
        [SerializeNull]
        public string Address2 { get; set; }
        [TypingIgnore]
        public int DeviceId { get; set; }
        [TypingIgnore]
        public int ECommerceDeviceId { get; set; }
        [TypingIgnore]
        public int ECommerceLicenseId { get; set; }
        [SerializeNull]
        public string ECommercePassword { get; set; }
        [TypingIgnore]
        public int ECommerceSiteId { get; set; }
        [SerializeNull]
        public string ECommerceUsername { get; set; }
        [TypingIgnore]
        public int LicenseId { get; set; }
        public List<HeartlandLoyaltyDiscount> LoyaltyDiscounts { get; set; }
        public string Password { get; set; }
        [XmlSerializeDefault("false")]
        public bool ShowAccountBalanceOnCustomerAssign { get; set; }
        [XmlSerializeDefault("false")]
        public bool ShowRewardsOnCustomerAssign { get; set; }
        [TypingIgnore]
        public int SiteId { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// An empty starting list lets Write take Count and enumerate without a null check, and
        /// gives the XML read a collection to fall back to.
        /// </summary>
        public HeartlandLoyaltyProviderOptions()
        {
            this.LoyaltyDiscounts = new List<HeartlandLoyaltyDiscount>();
        }

        void ISerialize.Read(IReader reader)
        {
            this.Address1 = reader.ReadString ();
			this.Address2 = reader.ReadStringNull ();
			this.DeviceId = reader.ReadInt32 ();
            this.ECommerceDeviceId = reader.ReadInt32();
            this.ECommerceLicenseId = reader.ReadInt32();
            this.ECommercePassword = reader.ReadStringNull();
            this.ECommerceSiteId = reader.ReadInt32();
            this.ECommerceUsername = reader.ReadStringNull();
            this.LicenseId = reader.ReadInt32();

            // This is the count prefix written by Write. A count of 0 gives an empty list, and a
            // negative count makes the List constructor throw ArgumentOutOfRangeException.
            var count = reader.ReadInt32();
            this.LoyaltyDiscounts = new List<HeartlandLoyaltyDiscount>(count);
            for (var i = 0; i < count; i++)
            {
                // Each entry is read through its own ISerialize implementation, in the order Write
                // enumerated them.
                var item = reader.ReadObject<HeartlandLoyaltyDiscount>();
                this.LoyaltyDiscounts.Add(item);
            }

            // The remaining fields follow the list, so the whole list must be consumed first or
            // Password and every later value would be read from the wrong position.
            this.Password = reader.ReadString ();
            this.ShowAccountBalanceOnCustomerAssign = reader.ReadBoolean ();
            this.ShowRewardsOnCustomerAssign = reader.ReadBoolean ();
			this.SiteId = reader.ReadInt32 ();
			this.Username = reader.ReadString ();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(this.Address1);
            writer.WriteStringNull(this.Address2);
            writer.WriteInt32(this.DeviceId);
            writer.WriteInt32(this.ECommerceDeviceId);
            writer.WriteInt32(this.ECommerceLicenseId);
            writer.WriteStringNull(this.ECommercePassword);
            writer.WriteInt32(this.ECommerceSiteId);
            writer.WriteStringNull(this.ECommerceUsername);
            writer.WriteInt32(this.LicenseId);

            // The count goes first so Read knows how many objects to consume; with two discounts
            // the stream holds 2 followed by the two entries.
            writer.WriteInt32(this.LoyaltyDiscounts.Count);
            foreach (var item in this.LoyaltyDiscounts)
                writer.WriteObject(item);

            writer.WriteString(this.Password);
            writer.WriteBoolean(this.ShowAccountBalanceOnCustomerAssign);
            writer.WriteBoolean(this.ShowRewardsOnCustomerAssign);
            writer.WriteInt32(this.SiteId);
            writer.WriteString(this.Username);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.Address1 = reader.ReadString("Address1", this.Address1);
            this.Address2 = reader.ReadString ("Address2", this.Address2);
            this.DeviceId = reader.ReadInt32 ("DeviceId", this.DeviceId);
            this.ECommerceDeviceId = reader.ReadInt32("ECommerceDeviceId", this.ECommerceDeviceId);
            this.ECommerceLicenseId = reader.ReadInt32("ECommerceLicenseId", this.ECommerceLicenseId);
            this.ECommercePassword = reader.ReadString("ECommercePassword", this.ECommercePassword);
            this.ECommerceSiteId = reader.ReadInt32("ECommerceSiteId", this.ECommerceSiteId);
            this.ECommerceUsername = reader.ReadString("ECommerceUsername", this.ECommerceUsername);
            this.LicenseId = reader.ReadInt32("LicenseId", this.LicenseId);
            // Reads the LoyaltyDiscounts collection of LoyaltyDiscount elements, falling back to
            // the list already held, which the constructor makes non-null for a new object.
            this.LoyaltyDiscounts = reader.ReadObjectList<List<HeartlandLoyaltyDiscount>, HeartlandLoyaltyDiscount>
            (
                /* collectionName: */ "LoyaltyDiscounts",
                /* valueName:      */ "LoyaltyDiscount",
                this.LoyaltyDiscounts
            );
            this.Password = reader.ReadString ("Password", this.Password);
            // Both flags fall back to false, matching their attributes, rather than to the current
            // values.
            this.ShowAccountBalanceOnCustomerAssign = reader.ReadBoolean("ShowAccountBalanceOnCustomerAssign", false);
            this.ShowRewardsOnCustomerAssign = reader.ReadBoolean("ShowRewardsOnCustomerAssign", false);
            this.SiteId = reader.ReadInt32("SiteId", this.SiteId);
            this.Username = reader.ReadString("Username", this.Username);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Address1", this.Address1);
            writer.WriteString("Address2", this.Address2);
            writer.WriteInt32("DeviceId", this.DeviceId);
            writer.WriteInt32("ECommerceDeviceId", this.ECommerceDeviceId);
            writer.WriteInt32("ECommerceLicenseId", this.ECommerceLicenseId);
            writer.WriteString("ECommercePassword", this.ECommercePassword);
            writer.WriteInt32("ECommerceSiteId", this.ECommerceSiteId);
            writer.WriteString("ECommerceUsername", this.ECommerceUsername);
            writer.WriteInt32("LicenseId", this.LicenseId);
            // Uses the same collection and element names that the read expects; renaming either on
            // one side only would leave the list unread.
            writer.WriteObjectList<HeartlandLoyaltyDiscount>
            (
                /* collectionName: */ "LoyaltyDiscounts",
                /* valueName: */      "LoyaltyDiscount", 
                this.LoyaltyDiscounts
            );
            writer.WriteString("Password", this.Password);
            writer.WriteBoolean("ShowAccountBalanceOnCustomerAssign", this.ShowAccountBalanceOnCustomerAssign, false);
            writer.WriteBoolean("ShowRewardsOnCustomerAssign", this.ShowRewardsOnCustomerAssign, false);
            writer.WriteInt32("SiteId", this.SiteId);
            writer.WriteString("Username", this.Username);
        }
    }
}
