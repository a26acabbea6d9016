/*
 * Holds the settings for a Givex loyalty provider: two address/port pairs, login details, the
 * accepted card-number ranges, point-valued discounts, the redemption mode and two display flags.
 * Binary serialization is strictly positional, and the discount list is framed as a count followed
 * by its items. XML serialization wraps each collection in a named container element. It gives the
 * enum and both flags fixed defaults that match their XmlSerializeDefault attributes.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
	public class GivexLoyaltyProviderOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
	{
		#region Constructors

		/// <summary>
		/// Both collections start empty because Write reads LoyaltyDiscounts.Count and writes
		/// CardNumberRanges with no null check.
		/// </summary>
		public GivexLoyaltyProviderOptions()
		{
            this.CardNumberRanges = new GivexCardNumberRanges();
            this.LoyaltyDiscounts = new List<GivexLoyaltyDiscount>();
        }

        #endregion

        #region Properties

        public string Address1 { get; set; }
		public string Address2 { get; set; }
		public GivexCardNumberRanges CardNumberRanges { get; set; }
		public List<GivexLoyaltyDiscount> LoyaltyDiscounts { get; set; }
		public string Password { get; set; }
		public int Port1 { get; set; }
		public int Port2 { get; set; }
		/// <summary>
		/// This attribute default matches the fallback passed to ReadEnum and WriteEnum below, so
		/// the two should change together.
		/// </summary>
		[XmlSerializeDefault("GivexRedemptionType.CashbackRedemption")]
		public GivexRedemptionType RedemptionType { get; set; }
		[XmlSerializeDefault("false")]
		public bool ShowAccountBalanceOnCustomerAssign { get; set; }
		[XmlSerializeDefault("false")]
		public bool ShowRewardsOnCustomerAssign { get; set; }
		public string Username { get; set; }

        #endregion

        #region ISerialize Members

        /// <summary>
        /// The order here mirrors Write field for field. The ranges come back as one nested object,
        /// while the discounts come as a count and then that many items, read into a list pre-sized
        /// to that count.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Address1 = reader.ReadString();
            Address2 = reader.ReadString();
            this.CardNumberRanges = reader.ReadObject<GivexCardNumberRanges>();
            int loyaltyDiscountsCount = reader.ReadInt32();
            this.LoyaltyDiscounts = new List<GivexLoyaltyDiscount>(loyaltyDiscountsCount);
            for (int i = 0; i < loyaltyDiscountsCount; i++)
            {
                GivexLoyaltyDiscount loyaltyDiscount = reader.ReadObject<GivexLoyaltyDiscount>();
                this.LoyaltyDiscounts.Add(loyaltyDiscount);
            }
            Password = reader.ReadString();
            Port1 = reader.ReadInt32();
            Port2 = reader.ReadInt32();
            // The enum is stored as a single byte, so it only round-trips while its underlying
            // values stay within 0 to 255.
            RedemptionType = (GivexRedemptionType)reader.ReadByte();
            ShowAccountBalanceOnCustomerAssign = reader.ReadBoolean();
            ShowRewardsOnCustomerAssign = reader.ReadBoolean();
            Username = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Address1);
            writer.WriteString(Address2);
            writer.WriteObject(this.CardNumberRanges);
            // The count goes first so Read knows how many discounts follow. For example, two
            // discounts are written as 2 and then two objects.
            writer.WriteInt32(this.LoyaltyDiscounts.Count);
            foreach (GivexLoyaltyDiscount loyaltyDiscount in this.LoyaltyDiscounts)
            {
                writer.WriteObject(loyaltyDiscount);
            }
            writer.WriteString(Password);
            writer.WriteInt32(Port1);
            writer.WriteInt32(Port2);
            writer.WriteByte((byte)RedemptionType);
            writer.WriteBoolean(ShowAccountBalanceOnCustomerAssign);
            writer.WriteBoolean(ShowRewardsOnCustomerAssign);
			writer.WriteString(Username);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Address1 = reader.ReadString("Address1", Address1);
			Address2 = reader.ReadString("Address2", Address2);
            // XML reads discounts before ranges while the binary form does the reverse. Each form
            // only has to agree with its own Write.
            this.LoyaltyDiscounts = reader.ReadObjectList<List<GivexLoyaltyDiscount>, GivexLoyaltyDiscount>("LoyaltyDiscounts", "LoyaltyDiscount", this.LoyaltyDiscounts);
            this.CardNumberRanges = reader.ReadObjectList<GivexCardNumberRanges, GivexCardNumberRange>("CardNumberRanges", "CardNumberRange", this.CardNumberRanges);
            Password = reader.ReadString("Password", Password);
            Port1 = reader.ReadInt32("Port1", Port1);
            Port2 = reader.ReadInt32("Port2", Port2);
            // Unlike the string and port fields, the enum and flags fall back to fixed values
            // rather than their current ones. A missing element therefore resets them to
            // CashbackRedemption or false.
            RedemptionType = reader.ReadEnum("RedemptionType", GivexRedemptionType.CashbackRedemption);
            ShowAccountBalanceOnCustomerAssign = reader.ReadBoolean("ShowAccountBalanceOnCustomerAssign", false);
            ShowRewardsOnCustomerAssign = reader.ReadBoolean("ShowRewardsOnCustomerAssign", false);
			Username = reader.ReadString("Username", Username);
		}

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Address1", Address1);
			writer.WriteString("Address2", Address2);
            writer.WriteObjectList("LoyaltyDiscounts", "LoyaltyDiscount", this.LoyaltyDiscounts);
            writer.WriteObjectList("CardNumberRanges", "CardNumberRange", this.CardNumberRanges);
            writer.WriteString("Password", Password);
            writer.WriteInt32("Port1", Port1);
            writer.WriteInt32("Port2", Port2);
            writer.WriteEnum("RedemptionType", RedemptionType, GivexRedemptionType.CashbackRedemption);
            writer.WriteBoolean("ShowAccountBalanceOnCustomerAssign", ShowAccountBalanceOnCustomerAssign, false);
            writer.WriteBoolean("ShowRewardsOnCustomerAssign", ShowRewardsOnCustomerAssign, false);
			writer.WriteString("Username", Username);
		}

        #endregion
    }
}
