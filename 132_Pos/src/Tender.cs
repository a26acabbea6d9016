/*
 * Holds a payment tender's settings and moves them through two serializers. In the positional
 * binary stream the base class fields come first, and each property follows in a fixed order and
 * width. The XML form uses named elements. Booleans switch tender behaviour on or off, and
 * decimals hold amounts and a percent. The three enums are stored as their int values in binary,
 * and through ReadEnum and WriteEnum in XML.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A means of payment the location accepts (cash, card, gift card...).
    /// </summary>
    [Serializable]
    public class Tender : SettingsObjectBase
    {
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        [XmlSerializeDefault("false")]
        public bool AllowChange { get; set; }

        [XmlSerializeDefault("false")]
        public bool AllowTips { get; set; }

        [XmlSerializeDefault("false")]
        public bool AllowTipAdjustOnRegister { get; set; }

        [XmlSerializeDefault("false")]
        public bool CanBeUsedForDeposit { get; set; }

        /// <summary>
        /// CardType is an enum from the Syrator.Credit namespace and is written to the binary
        /// stream as its int value.
        /// </summary>
        public Syrator.Credit.CardType CardType { get; set; }

        /// <summary>
        /// DefaultAmount and VarianceAmount are decimals, so a value such as 0.10 round-trips
        /// exactly, without binary floating-point error.
        /// </summary>
        [XmlSerializeDefault("0")]
        public decimal DefaultAmount { get; set; }

        /// <summary>
        /// The account digit limits are signed bytes, so each lies between -128 and 127.
        /// </summary>
        [XmlSerializeDefault("0")]
        public sbyte MaximumAccountDigits { get; set; }

        [XmlSerializeDefault("0")]
        public decimal MaximumTipPercent { get; set; }

        [XmlSerializeDefault("0")]
        public sbyte MinimumAccountDigits { get; set; }

        [XmlSerializeDefault("false")]
        public bool OpenDrawer { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintCreditVouchers { get; set; }

        public ReconciliationMethod ReconciliationMethod { get; set; }

        [XmlSerializeDefault("false")]
        public bool RequiresAuthorization { get; set; }

        [XmlSerializeDefault("false")]
        public bool SignatureCapture { get; set; }

        /// <summary>
        /// Type, ReconciliationMethod and CardType are stored in binary as int values, so
        /// renumbering an enum member changes what already saved data means.
        /// </summary>
        public TenderType Type { get; set; }

        [XmlSerializeDefault("0")]
        public decimal VarianceAmount { get; set; }

        public Tender()
        {
        }

        /// <summary>
        /// The binary read must match Write field by field: seventeen values after the base, in the
        /// same order and with the same widths. Adding a property to one method only would shift
        /// every value after it.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean();
            AllowChange = reader.ReadBoolean();
            AllowTips = reader.ReadBoolean();
            AllowTipAdjustOnRegister = reader.ReadBoolean();
            CanBeUsedForDeposit = reader.ReadBoolean();
            // Casting from int does no validation, so a number outside the enum's members is kept
            // unchanged.
            CardType = (Syrator.Credit.CardType)reader.ReadInt32();
            DefaultAmount = reader.ReadDecimal();
            MaximumAccountDigits = reader.ReadSByte();
            MaximumTipPercent = reader.ReadDecimal();
            MinimumAccountDigits = reader.ReadSByte();
            OpenDrawer = reader.ReadBoolean();
            PrintCreditVouchers = reader.ReadBoolean();
            ReconciliationMethod = (ReconciliationMethod)reader.ReadInt32();
            RequiresAuthorization = reader.ReadBoolean();
            SignatureCapture = reader.ReadBoolean();
            Type = (TenderType)reader.ReadInt32();
            VarianceAmount = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(Active);
            writer.WriteBoolean(AllowChange);
            writer.WriteBoolean(AllowTips);
            writer.WriteBoolean(AllowTipAdjustOnRegister);
            writer.WriteBoolean(CanBeUsedForDeposit);
            writer.WriteInt32((int)CardType);
            writer.WriteDecimal(DefaultAmount);
            writer.WriteSByte(MaximumAccountDigits);
            writer.WriteDecimal(MaximumTipPercent);
            writer.WriteSByte(MinimumAccountDigits);
            writer.WriteBoolean(OpenDrawer);
            writer.WriteBoolean(PrintCreditVouchers);
            writer.WriteInt32((int)ReconciliationMethod);
            writer.WriteBoolean(RequiresAuthorization);
            writer.WriteBoolean(SignatureCapture);
            writer.WriteInt32((int)Type);
            writer.WriteDecimal(VarianceAmount);
        }

        /// <summary>
        /// Each XML read passes the element name and the property's current value, so these names
        /// must stay in step with those in the XML Write below for a tender to read back.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean("Active", Active);
            AllowChange = reader.ReadBoolean("AllowChange", AllowChange);
            AllowTips = reader.ReadBoolean("AllowTips", AllowTips);
            AllowTipAdjustOnRegister = reader.ReadBoolean("AllowTipAdjustOnRegister", AllowTipAdjustOnRegister);
            CanBeUsedForDeposit = reader.ReadBoolean("CanBeUsedForDeposit", CanBeUsedForDeposit);
            // The enums are read by element name with ReadEnum rather than as ints, matching
            // WriteEnum in the XML write.
            CardType = reader.ReadEnum("CardType", CardType);
            DefaultAmount = reader.ReadDecimal("DefaultAmount", DefaultAmount);
            MaximumAccountDigits = reader.ReadSByte("MaximumAccountDigits", MaximumAccountDigits);
            MaximumTipPercent = reader.ReadDecimal("MaximumTipPercent", MaximumTipPercent);
            MinimumAccountDigits = reader.ReadSByte("MinimumAccountDigits", MinimumAccountDigits);
            OpenDrawer = reader.ReadBoolean("OpenDrawer", OpenDrawer);
            PrintCreditVouchers = reader.ReadBoolean("PrintCreditVouchers", PrintCreditVouchers);
            ReconciliationMethod = reader.ReadEnum("ReconciliationMethod", ReconciliationMethod);
            RequiresAuthorization = reader.ReadBoolean("RequiresAuthorization", RequiresAuthorization);
            SignatureCapture = reader.ReadBoolean("SignatureCapture", SignatureCapture);
            Type = reader.ReadEnum("Type", Type);
            VarianceAmount = reader.ReadDecimal("VarianceAmount", VarianceAmount);
        }

        /// <summary>
        /// Writes the same seventeen elements, in the same order, as the XML read above.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("Active", Active);
            writer.WriteBoolean("AllowChange", AllowChange);
            writer.WriteBoolean("AllowTips", AllowTips);
            writer.WriteBoolean("AllowTipAdjustOnRegister", AllowTipAdjustOnRegister);
            writer.WriteBoolean("CanBeUsedForDeposit", CanBeUsedForDeposit);
            writer.WriteEnum("CardType", CardType);
            writer.WriteDecimal("DefaultAmount", DefaultAmount);
            writer.WriteSByte("MaximumAccountDigits", MaximumAccountDigits);
            writer.WriteDecimal("MaximumTipPercent", MaximumTipPercent);
            writer.WriteSByte("MinimumAccountDigits", MinimumAccountDigits);
            writer.WriteBoolean("OpenDrawer", OpenDrawer);
            writer.WriteBoolean("PrintCreditVouchers", PrintCreditVouchers);
            writer.WriteEnum("ReconciliationMethod", ReconciliationMethod);
            writer.WriteBoolean("RequiresAuthorization", RequiresAuthorization);
            writer.WriteBoolean("SignatureCapture", SignatureCapture);
            writer.WriteEnum("Type", Type);
            writer.WriteDecimal("VarianceAmount", VarianceAmount);
        }
    }
}
