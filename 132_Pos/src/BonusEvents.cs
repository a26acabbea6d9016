/*
 * Holds an ordered list of BonusEvent objects and saves it in two forms. The binary form writes
 * the count followed by each event, and Read uses that count to know how many events to pull back.
 * The XML form has one BonusEvent element per item, handled by the library's list helpers.
 */
using System.Collections.Generic;

namespace Pos
{
    [System.Serializable]
    public class BonusEvents
        : List<BonusEvent>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
    {
        #region ISerialize Members

        /// <summary>
        /// Items are appended without clearing the list first. Setting Capacity below the current
        /// Count throws ArgumentOutOfRangeException, so this expects to run on an empty or small
        /// list, and a negative count also throws.
        /// </summary>
        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
            {
            var count = reader.ReadInt32();
            this.Capacity = count;
            for (int i = 0; i < count; i++)
                {
                var item = reader.ReadObject<BonusEvent>();
                this.Add(item);
                }
            }

        /// <summary>
        /// The count goes first because Read needs it before the loop.
        /// </summary>
        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
            {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
                {
                writer.WriteObject(item);
                }
            }

        #endregion

        #region IXmlSerialize Members

        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
            {
            reader.ReadObjectListItems("BonusEvent", this);
            }

        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
            {
            writer.WriteObjectListItems("BonusEvent", this);
            }

        #endregion
        }
    }
