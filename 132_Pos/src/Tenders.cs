using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The <see cref="Tender"/> settings of a location, keyed by id.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Tenders : Dictionary<int, Tender>, ISerialize, IXmlSerialize
    {
        public Tenders() { }

        public Tenders(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// The cash tender: the first active one, else the first of any state; null when there is none.
        /// </summary>
        public Tender GetCashTender()
        {
            Tender cash = null;
            foreach (Tender tender in Values)
            {
                if (tender.Type == TenderType.Cash && (cash == null || (!cash.Active && tender.Active)))
                    cash = tender;
            }
            return cash;
        }

        public int GetCashTenderId()
        {
            return GetCashTender()?.Id ?? 0;
        }

        /// <summary>
        /// The first active, not deleted tender of the card type; null when there is none.
        /// </summary>
        public Tender GetByCardType(Syrator.Credit.CardType cardType)
        {
            foreach (Tender tender in Values)
            {
                if (tender.CardType == cardType && tender.Active && !tender.IsDeleted)
                    return tender;
            }
            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int id = reader.ReadInt32();
                Add(id, reader.ReadObject<Tender>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, Tender> kvp in this)
            {
                writer.WriteInt32(kvp.Key);
                writer.WriteObject(kvp.Value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("Tender", i => i.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Tender", this);
        }
    }
}
