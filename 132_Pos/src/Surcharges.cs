/*
 * Defines settings collections and their items: a dictionary of surcharges by integer key, an item
 * linking a survey question id to a position, a list of those items, a tare weight, and a
 * dictionary of tares. Every type offers a positional binary form through ISerialize and a named
 * XML form through IXmlSerialize. Both dictionaries write a count followed by key and value pairs
 * and rebuild themselves with Add; in XML they take each item's key from its Id. The
 * SerializationInfo constructors let runtime serialization recreate the dictionaries, because
 * Dictionary restores its entries through ISerializable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Surcharges : Dictionary<int, Surcharge>, ISerialize, IXmlSerialize
    {
        #region Constructor

        public Surcharges()
        {            
        }
        /// <summary>
        /// Hands deserialization state straight to Dictionary, which restores the entries itself.
        /// </summary>
        public Surcharges(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // Reads the count that Write stored, then that many key and value pairs. Add throws on
            // a repeated key, so a stream holding the same key twice fails partway through with
            // the earlier entries already added. For example, count 2 with keys 5 and 5 adds the
            // first entry and throws on the second.
            int count = reader.ReadInt32();
            for (int index = 0; index < count; index++)
            {
                int key = reader.ReadInt32();
                Surcharge value = reader.ReadObject<Surcharge>();
                Add(key, value);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            // Pairs are written in the dictionary's enumeration order; reading depends only on the
            // count and on each key being followed by its value.
            foreach (var item in this)
            {
                var key = item.Key;
                writer.WriteInt32(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each key comes from the Surcharge's own Id, so the XML form stores no key apart from
            // the item.
            reader.ReadObjectDictionaryItems("Surcharge", k => k.Id, this);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Surcharge", this);
        }

        #endregion
    }

    /// <summary>
    /// Holds an Id, a Position and a SurveyQuestionId. The binary form stores them as Int32, Int16
    /// and Int32, in that order, and Read must match it.
    /// </summary>
    [Serializable]
    public class SurveySurveyQuestion : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }
        public short Position { get; set; }
        public int SurveyQuestionId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            Position = reader.ReadInt16();
            SurveyQuestionId = reader.ReadInt32();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt16(Position);
            writer.WriteInt32(SurveyQuestionId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Current values are the fallbacks, so missing elements leave this instance's values
            // unchanged.
            Id = reader.ReadInt32("Id", Id);
            Position = reader.ReadInt16("Position", Position);
            SurveyQuestionId = reader.ReadInt32("SurveyQuestionId", SurveyQuestionId);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt16("Position", Position);
            writer.WriteInt32("SurveyQuestionId", SurveyQuestionId);
        }
    }

    [Serializable]
    public class SurveySurveyQuestions : List<SurveySurveyQuestion>, ISerialize, IXmlSerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizing to the stored count avoids regrowth while adding; a negative count makes
            // the Capacity setter throw ArgumentOutOfRangeException before any item is read.
            Capacity = count;
            for (int index = 0; index < count; index++)
            {
                var item = reader.ReadObject<SurveySurveyQuestion>();
                Add(item);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("SurveySurveyQuestion", this);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("SurveySurveyQuestion", this);
        }

        #endregion
    }

    [Serializable]

    public class Tare : SettingsObjectBase
    {
        #region Properties

        public decimal Weight { get; set; }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Weight follows the base settings fields and is stored as a decimal, so it keeps its
            // exact value.
            Weight = reader.ReadDecimal();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal(Weight);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // The current weight is kept when the element is absent.
            Weight = reader.ReadDecimal("Weight", Weight);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteDecimal("Weight", Weight);
        }

        #endregion
    }

    [Serializable]
    [XmlSerializeKey("Id")]
    public class Tares : Dictionary<int, Tare>, ISerialize, IXmlSerialize
    {
        #region Constructor

        public Tares()
        {            
        }
        public Tares(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Uses the same count-then-pairs layout as Surcharges, with Add rejecting a repeated key.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int index = 0; index < count; index++)
            {
                int key = reader.ReadInt32();
                Tare value = reader.ReadObject<Tare>();
                Add(key, value);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                var key = item.Key;
                writer.WriteInt32(key);
                var value = item.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The key selector reads Tare.Id, which comes from SettingsObjectBase because Tare
            // itself declares only Weight.
            reader.ReadObjectDictionaryItems("Tare", k => k.Id, this);
        }
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Tare", this);
        }

        #endregion
    }
}
