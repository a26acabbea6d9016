/*
 * Defines petty account settings, a dictionary of them keyed by integer, and a record of the count
 * and total for one account type. PettyAccount stores its type and three flags after the
 * SettingsObjectBase fields, and its XML Read also accepts an older AccountType entry for the
 * type. PettyAccounts stores a count and key and account pairs in binary, and in XML it keys each
 * account by its Id. PettyAccountTotals is stored only in binary, as the type byte, then the
 * count, then the total.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    [System.Serializable]
    public class PettyAccount : SettingsObjectBase
    {
        public PettyAccountType Type { get; set; }

        [XmlSerializeDefault("false")]
        public bool AffectsDeposit { get; set; }

        [XmlSerializeDefault("false")]
        public bool RequireDescription { get; set; }

        /// <summary>
        /// Although marked obsolete, SkimExcessCash is still read and written in both formats.
        /// Removing it from one binary method and not the other would shift the layout.
        /// </summary>
        [Obsolete]
        [XmlSerializeDefault("false")]
        public bool SkimExcessCash { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The type travels as one byte, and this cast back does not check the range.
            Type = (PettyAccountType)reader.ReadByte();
            AffectsDeposit = reader.ReadBoolean();
            RequireDescription = reader.ReadBoolean();
            SkimExcessCash = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)Type);
            writer.WriteBoolean(AffectsDeposit);
            writer.WriteBoolean(RequireDescription);
            writer.WriteBoolean(SkimExcessCash);
        }

        /// <summary>
        /// Type is read under its own name first. The legacy block below runs after it, so when
        /// AccountType is present its value replaces the one just read.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Type = reader.ReadEnum(nameof(Type), Type);
            AffectsDeposit = reader.ReadBoolean(nameof(AffectsDeposit), false);
            RequireDescription = reader.ReadBoolean(nameof(RequireDescription), false);
            SkimExcessCash = reader.ReadBoolean(nameof(SkimExcessCash), false);

            // Clean up old structure. Only use this to read and then it gets written to new XML structure
            if (reader.ReadString("AccountType", null) != null)
            {
                #pragma warning disable CS0618 // Type or member is obsolete
                // Passes the Type value read above as the second argument. When both names are
                // present, AccountType decides the final value because it is read last.
                Type = reader.ReadEnum("AccountType", Type);
                #pragma warning restore CS0618 // Type or member is obsolete
            }
        }

        /// <summary>
        /// Writes the type under Type only, never under AccountType. The flags pass false as the
        /// third argument, matching their attributes and Read.
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum(nameof(Type), Type);
            writer.WriteBoolean(nameof(AffectsDeposit), AffectsDeposit, false);
            writer.WriteBoolean(nameof(RequireDescription), RequireDescription, false);
            writer.WriteBoolean(nameof(SkimExcessCash), SkimExcessCash, false);
        }
    }

    [System.Serializable]
    [XmlSerializeKey("Id")]
    public class PettyAccounts : Dictionary<int, PettyAccount>, ISerialize, IXmlSerialize
    {
        public PettyAccounts()
        {
        }

        public PettyAccounts(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Fills the dictionary from the given accounts through FromIEnumerable.
        /// </summary>
        public PettyAccounts(IEnumerable<PettyAccount> values)
        {
            this.FromIEnumerable(values);
        }

        /// <summary>
        /// Reads maxP key and account pairs written by Write. Each key comes from the stream, not
        /// from the account, and a repeated key makes Dictionary.Add throw.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int maxP = reader.ReadInt32();

            for (int i = 0; i < maxP; i++)
            {
                int key = reader.ReadInt32();
                PettyAccount setting = reader.ReadObject<PettyAccount>();
                this.Add(key, setting);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<int, PettyAccount> pair in this)
            {
                int key = pair.Key;
                writer.WriteInt32(key);
                PettyAccount setting = pair.Value;
                writer.WriteObject(setting);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // XML keys come from each account's Id rather than a separately stored key.
            reader.ReadObjectDictionaryItems<int, PettyAccount>("PettyAccount", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("PettyAccount", this);
        }
    }

    /// <summary>
    /// Holds the value and count of a certain type of petty account.
    /// </summary>
    [System.Serializable]
    [XmlSerializeIgnore]
    public class PettyAccountTotals : ISerialize
    {
        public PettyAccountTotals()
        {
        }

        public PettyAccountTotals(PettyAccountType pettyAccountType)
        {
            PettyAccountType = pettyAccountType;
        }

        public PettyAccountType PettyAccountType { get; set; }

        /// <summary>
        /// Count is an Int32 and Total a decimal. Both are stored in that order after the one-byte
        /// type.
        /// </summary>
        public int Count { get; set; }

        public decimal Total { get; set; }

        void ISerialize.Read(IReader reader)
        {
            PettyAccountType = (PettyAccountType)reader.ReadByte();
            Count = reader.ReadInt32();
            Total = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte((byte)PettyAccountType);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Total);
        }
    }
}
