using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Credit.Core;
using Syrator.Foundation;
using Pos;

namespace Pos
{
    /// <summary>
    /// Ordered list of overtime rules whose ids are handed out by GetNextId, so ids only grow while
    /// the highest rule stays in the list.
    /// </summary>
    [Serializable]
    public class OvertimeRules : List<OvertimeRule>, ISerialize, IXmlSerialize
    {
        #region Public Functions
        /// <summary>
        /// Gets the next available overtime rule id.
        /// </summary>
        /// <returns>The next available overtime rule id.</returns>
        public int GetNextId() => (Count == 0 ? 0 : this.Max(i => i.Id)) + 1;

        #endregion




        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(IReader reader)
        {
            // The binary form is a count followed by that many rules, the same layout Write
            // produces.
            var count = reader.ReadInt32();
            // Presizing the list avoids growth copies while reading; a count of zero leaves an
            // empty list.
            Capacity = count;
            for(var i = 0; i < count; i++)
            {
                // Rules are appended in stored order, so list order survives a round trip.
                var value = reader.ReadObject<OvertimeRule>();
                Add(value);
            }

        }

        /// <summary>
        /// ISerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of an 'OvertimeRules' object.</param>
        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many rules follow; changing this order breaks
            // existing saved data.
            writer.WriteInt32(Count);
            foreach(var obj in this)
            {
                writer.WriteObject(obj);
            }

        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each rule is read from an element named OvertimeRule, which must match the name
            // Write uses.
            reader.ReadObjectListItems("OvertimeRule", this);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // The element name here must stay equal to the one Read expects, or saved XML will
            // load as an empty list.
            writer.WriteObjectListItems("OvertimeRule", this);
        }
    }
}
