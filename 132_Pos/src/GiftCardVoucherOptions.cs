/*
 * Holds the printing options for gift card vouchers: up to four draft-copy texts, a draft copy
 * count, signature and tip lines, and three suggested tip percentages. They are copied to a
 * positional binary stream and to named XML values. The binary pair must read and write all
 * thirteen fields in the same order, which here follows the property names alphabetically. In XML
 * the value-type fields fall back to fixed defaults that match their XmlSerializeDefault
 * attributes instead of to the object's current values.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class GiftCardVoucherOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Marked as allowed to be null; the binary pair uses the Null variants of the string calls
        /// for each of the four texts.
        /// </summary>
        [SerializeNull]
        public string Copy1DraftText { get; set; }

        [SerializeNull]
        public string Copy2DraftText { get; set; }

        [SerializeNull]
        public string Copy3DraftText { get; set; }

        [SerializeNull]
        public string Copy4DraftText { get; set; }

        /// <summary>
        /// A byte, so at most 255 copies; both the XML read and the XML write use 0 as the default,
        /// as the attribute states.
        /// </summary>
        [XmlSerializeDefault("0")]
        public byte DraftCopies { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintSignatureLine { get; set; }

        [XmlSerializeDefault("false")]
        public bool PrintVoucherForDeclines { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowAdditionalTipLine { get; set; }

        [XmlSerializeDefault("false")]
        public bool ShowEmployeeName { get; set; }

        /// <summary>
        /// Each slot may be null and is stored as a nullable 16-bit value in both formats, so an
        /// unset slot stays distinct from 0.
        /// </summary>
        [XmlSerializeDefault("null")]
        public short? SuggestedTipPercent1 { get; set; }

        [XmlSerializeDefault("null")]
        public short? SuggestedTipPercent2 { get; set; }

        [XmlSerializeDefault("null")]
        public short? SuggestedTipPercent3 { get; set; }

        [XmlSerializeDefault("false")]
        public bool SuggestTips { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Null-aware string reads match WriteStringNull in Write, so a null text comes back
            // null.
            this.Copy1DraftText = reader.ReadStringNull();
            this.Copy2DraftText = reader.ReadStringNull();
            this.Copy3DraftText = reader.ReadStringNull();
            this.Copy4DraftText = reader.ReadStringNull();
            // From here on the fields are plain values read in the order Write emits them; adding
            // a field to one method but not the other misaligns every later field.
            this.DraftCopies = reader.ReadByte();
            this.PrintSignatureLine = reader.ReadBoolean();
            this.PrintVoucherForDeclines = reader.ReadBoolean();
            this.ShowAdditionalTipLine = reader.ReadBoolean();
            this.ShowEmployeeName = reader.ReadBoolean();
            this.SuggestedTipPercent1 = reader.ReadInt16Null();
            this.SuggestedTipPercent2 = reader.ReadInt16Null();
            this.SuggestedTipPercent3 = reader.ReadInt16Null();
            this.SuggestTips = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(this.Copy1DraftText);
            writer.WriteStringNull(this.Copy2DraftText);
            writer.WriteStringNull(this.Copy3DraftText);
            writer.WriteStringNull(this.Copy4DraftText);
            writer.WriteByte(this.DraftCopies);
            writer.WriteBoolean(this.PrintSignatureLine);
            writer.WriteBoolean(this.PrintVoucherForDeclines);
            writer.WriteBoolean(this.ShowAdditionalTipLine);
            writer.WriteBoolean(this.ShowEmployeeName);
            writer.WriteInt16Null(this.SuggestedTipPercent1);
            writer.WriteInt16Null(this.SuggestedTipPercent2);
            writer.WriteInt16Null(this.SuggestedTipPercent3);
            writer.WriteBoolean(this.SuggestTips);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The texts fall back to their current values when an element is absent, while the
            // fields below fall back to fixed defaults.
            this.Copy1DraftText = reader.ReadString("Copy1DraftText", this.Copy1DraftText);
            this.Copy2DraftText = reader.ReadString("Copy2DraftText", this.Copy2DraftText);
            this.Copy3DraftText = reader.ReadString("Copy3DraftText", this.Copy3DraftText);
            this.Copy4DraftText = reader.ReadString("Copy4DraftText", this.Copy4DraftText);
            // Because the defaults are fixed, a missing element resets the field to 0 or false
            // even if the object held another value before the read.
            this.DraftCopies = reader.ReadByte("DraftCopies", 0);
            this.PrintSignatureLine = reader.ReadBoolean("PrintSignatureLine", false);
            this.PrintVoucherForDeclines = reader.ReadBoolean("PrintVoucherForDeclines", false);
            this.ShowAdditionalTipLine = reader.ReadBoolean("ShowAdditionalTipLine", false);
            this.ShowEmployeeName = reader.ReadBoolean("ShowEmployeeName", false);
            // No fallback is passed for the nullable percentages; the attribute on each property
            // names null as its default.
            this.SuggestedTipPercent1 = reader.ReadInt16Null("SuggestedTipPercent1");
            this.SuggestedTipPercent2 = reader.ReadInt16Null("SuggestedTipPercent2");
            this.SuggestedTipPercent3 = reader.ReadInt16Null("SuggestedTipPercent3");
            this.SuggestTips = reader.ReadBoolean("SuggestTips", false);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Copy1DraftText", this.Copy1DraftText);
            writer.WriteString("Copy2DraftText", this.Copy2DraftText);
            writer.WriteString("Copy3DraftText", this.Copy3DraftText);
            writer.WriteString("Copy4DraftText", this.Copy4DraftText);
            // The third argument repeats the default used by the matching read, so both directions
            // agree on 0 and false.
            writer.WriteByte("DraftCopies", this.DraftCopies, 0);
            writer.WriteBoolean("PrintSignatureLine", this.PrintSignatureLine, false);
            writer.WriteBoolean("PrintVoucherForDeclines", this.PrintVoucherForDeclines, false);
            writer.WriteBoolean("ShowAdditionalTipLine", this.ShowAdditionalTipLine, false);
            writer.WriteBoolean("ShowEmployeeName", this.ShowEmployeeName, false);
            writer.WriteInt16Null("SuggestedTipPercent1", this.SuggestedTipPercent1);
            writer.WriteInt16Null("SuggestedTipPercent2", this.SuggestedTipPercent2);
            writer.WriteInt16Null("SuggestedTipPercent3", this.SuggestedTipPercent3);
            writer.WriteBoolean("SuggestTips", this.SuggestTips, false);
        }
    }
}
