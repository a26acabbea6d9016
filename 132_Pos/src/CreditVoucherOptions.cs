/*
 * Holds the settings for credit card vouchers: how many draft copies to print and up to four copy
 * captions, tip lines and three suggested tip percentages, and whether cardholder and employee
 * names are shown. The constructor sets the copy count to 2 and captions the first two copies.
 * Both serializers carry the same fourteen properties in the same order. The binary pair works by
 * position and writes the captions through the null-aware string methods. The XML pair stores each
 * value under a literal name, and for every non-caption value it passes a literal equal to that
 * property's XmlSerializeDefault attribute.
 */
namespace Pos
{
    [System.Serializable]
    public class CreditVoucherOptions : Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        [Syrator.Foundation.XmlSerializeDefaultAttribute("true")]
        public bool AddTipLine { get; set; }

        /// <summary>
        /// DraftCopies is an sbyte, so it holds -128 to 127 in both formats. The default 2 appears
        /// here, in the constructor and in both XML methods.
        /// </summary>
        [Syrator.Foundation.XmlSerializeDefaultAttribute("2")]
        public sbyte DraftCopies { get; set; }

        /// <summary>
        /// Captions may be null. Copies 3 and 4 start null because the constructor sets only the
        /// first two.
        /// </summary>
        [Syrator.Foundation.SerializeNullAttribute()]
        public string DraftTextCopy1 { get; set; }

        [Syrator.Foundation.SerializeNullAttribute()]
        public string DraftTextCopy2 { get; set; }

        [Syrator.Foundation.SerializeNullAttribute()]
        public string DraftTextCopy3 { get; set; }

        [Syrator.Foundation.SerializeNullAttribute()]
        public string DraftTextCopy4 { get; set; }

        [Syrator.Foundation.XmlSerializeDefaultAttribute("false")]
        public bool PrintVoucherForDeclines { get; set; }

        [Syrator.Foundation.XmlSerializeDefaultAttribute("true")]
        public bool ShowAdditionalTipLine { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the cardholder name is shown after swiping
        /// a card and before the transaction is sent.
        /// </summary>
        [Syrator.Foundation.XmlSerializeDefaultAttribute("false")]
        public bool ShowCardholderName { get; set; }

        [Syrator.Foundation.XmlSerializeDefaultAttribute("true")]
        public bool ShowEmployeeName { get; set; }

        /// <summary>
        /// The three suggested percentages are Int16 values. Each has 0 as its default in the
        /// attribute, in Read and in Write.
        /// </summary>
        [Syrator.Foundation.XmlSerializeDefaultAttribute("0")]
        public short SuggestedTipPercent1 { get; set; }

        [Syrator.Foundation.XmlSerializeDefaultAttribute("0")]
        public short SuggestedTipPercent2 { get; set; }

        [Syrator.Foundation.XmlSerializeDefaultAttribute("0")]
        public short SuggestedTipPercent3 { get; set; }

        [Syrator.Foundation.XmlSerializeDefaultAttribute("false")]
        public bool SuggestTips { get; set; }

        /// <summary>
        /// Of the booleans, only ShowEmployeeName is set to true here. The other assignments
        /// restate false, and AddTipLine, ShowAdditionalTipLine and SuggestTips are left at false.
        /// </summary>
        public CreditVoucherOptions()
        {
            DraftCopies = 2;
            DraftTextCopy1 = "Merchant Copy";
            DraftTextCopy2 = "Customer Copy";
            PrintVoucherForDeclines = false;
            ShowCardholderName = false;
            ShowEmployeeName = true;
        }

        /// <summary>
        /// ReadStringNull pairs with WriteStringNull for the captions, and every other value is
        /// read in the same order Write emits it. Any change to the order in one method must be
        /// made in the other.
        /// </summary>
        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            AddTipLine = reader.ReadBoolean();
            DraftCopies = reader.ReadSByte();
            DraftTextCopy1 = reader.ReadStringNull();
            DraftTextCopy2 = reader.ReadStringNull();
            DraftTextCopy3 = reader.ReadStringNull();
            DraftTextCopy4 = reader.ReadStringNull();
            PrintVoucherForDeclines = reader.ReadBoolean();
            ShowAdditionalTipLine = reader.ReadBoolean();
            ShowCardholderName = reader.ReadBoolean();
            ShowEmployeeName = reader.ReadBoolean();
            SuggestedTipPercent1 = reader.ReadInt16();
            SuggestedTipPercent2 = reader.ReadInt16();
            SuggestedTipPercent3 = reader.ReadInt16();
            SuggestTips = reader.ReadBoolean();
        }

        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteBoolean(AddTipLine);
            writer.WriteSByte(DraftCopies);
            writer.WriteStringNull(DraftTextCopy1);
            writer.WriteStringNull(DraftTextCopy2);
            writer.WriteStringNull(DraftTextCopy3);
            writer.WriteStringNull(DraftTextCopy4);
            writer.WriteBoolean(PrintVoucherForDeclines);
            writer.WriteBoolean(ShowAdditionalTipLine);
            writer.WriteBoolean(ShowCardholderName);
            writer.WriteBoolean(ShowEmployeeName);
            writer.WriteInt16(SuggestedTipPercent1);
            writer.WriteInt16(SuggestedTipPercent2);
            writer.WriteInt16(SuggestedTipPercent3);
            writer.WriteBoolean(SuggestTips);
        }

        /// <summary>
        /// For the flags and numbers, the second argument is a literal equal to the attribute
        /// default. Each caption passes its current value, so the captions set by the constructor
        /// are what these calls receive.
        /// </summary>
        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            AddTipLine = reader.ReadBoolean("AddTipLine", true);
            DraftCopies = reader.ReadSByte("DraftCopies", 2);
            DraftTextCopy1 = reader.ReadString("DraftTextCopy1", DraftTextCopy1);
            DraftTextCopy2 = reader.ReadString("DraftTextCopy2", DraftTextCopy2);
            DraftTextCopy3 = reader.ReadString("DraftTextCopy3", DraftTextCopy3);
            DraftTextCopy4 = reader.ReadString("DraftTextCopy4", DraftTextCopy4);
            PrintVoucherForDeclines = reader.ReadBoolean("PrintVoucherForDeclines", false);
            ShowAdditionalTipLine = reader.ReadBoolean("ShowAdditionalTipLine", true);
            ShowCardholderName = reader.ReadBoolean("ShowCardholderName", false);
            ShowEmployeeName = reader.ReadBoolean("ShowEmployeeName", true);
            SuggestedTipPercent1 = reader.ReadInt16("SuggestedTipPercent1", 0);
            SuggestedTipPercent2 = reader.ReadInt16("SuggestedTipPercent2", 0);
            SuggestedTipPercent3 = reader.ReadInt16("SuggestedTipPercent3", 0);
            SuggestTips = reader.ReadBoolean("SuggestTips", false);
        }

        /// <summary>
        /// The literal names here must match those in Read exactly, because neither method uses
        /// nameof. The flag and number calls pass the same third argument that Read passes as its
        /// second, and the caption calls pass none.
        /// </summary>
        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            writer.WriteBoolean("AddTipLine", AddTipLine, true);
            writer.WriteSByte("DraftCopies", DraftCopies, 2);
            writer.WriteString("DraftTextCopy1", DraftTextCopy1);
            writer.WriteString("DraftTextCopy2", DraftTextCopy2);
            writer.WriteString("DraftTextCopy3", DraftTextCopy3);
            writer.WriteString("DraftTextCopy4", DraftTextCopy4);
            writer.WriteBoolean("PrintVoucherForDeclines", PrintVoucherForDeclines, false);
            writer.WriteBoolean("ShowAdditionalTipLine", ShowAdditionalTipLine, true);
            writer.WriteBoolean("ShowCardholderName", ShowCardholderName, false);
            writer.WriteBoolean("ShowEmployeeName", ShowEmployeeName, true);
            writer.WriteInt16("SuggestedTipPercent1", SuggestedTipPercent1, 0);
            writer.WriteInt16("SuggestedTipPercent2", SuggestedTipPercent2, 0);
            writer.WriteInt16("SuggestedTipPercent3", SuggestedTipPercent3, 0);
            writer.WriteBoolean("SuggestTips", SuggestTips, false);
        }
    }
}
