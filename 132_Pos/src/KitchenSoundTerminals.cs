#region Using Directives

using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

#endregion

namespace Pos
{
    /// <summary>
    ///     Represents a kitchen sound terminal
    /// </summary>
    [Serializable]
    public class KitchenSoundTerminal : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        ///     Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        ///     Gets or sets the kitchen terminalId to play sound on
        /// </summary>
        public int? TerminalId { get; set; }

        #region ISerialize methods

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // Binary order is Id then the nullable TerminalId, as written by Write.
            Id = reader.ReadInt32();
            TerminalId = reader.ReadInt32Null();
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32Null(TerminalId);
        }

        #endregion

        #region IXml Methods

        /// <summary>
        ///     Read method for xml serializable
        /// </summary>
        /// <param name="reader">the xml reader</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // A positive "Value" element, read before the current fields, sets both Id and
            // TerminalId.
            int value = reader.ReadInt32("Value", 0);
            if (value > 0)
            {
                Id = value;
                TerminalId = value;
            }

            // An "Id" or "TerminalId" element, when present, overrides what "Value" set.
            Id = reader.ReadInt32("Id", Id);
            TerminalId = reader.ReadInt32Null("TerminalId", TerminalId);
        }

        /// <summary>
        ///     Write method for xml serializable
        /// </summary>
        /// <param name="writer">the xml writer</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // Only Id and TerminalId are written, so "Value" is read but never written.
            writer.WriteInt32("Id", Id);
            writer.WriteInt32Null("TerminalId", TerminalId);
        }

        #endregion
    }

    /// <summary>
    ///     Represents a list of kitchen sound terminal configuration
    /// </summary>
    [Serializable]
    public class KitchenSoundTerminals : List<KitchenSoundTerminal>, ISerialize, IXmlSerialize
    {
        #region ISerialize, IXmlSerialize methods

        /// <summary>
        ///     Read implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // The count is read first and sets the capacity; items are added after any already
            // present.
            int count = reader.ReadInt32();
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var terminal = reader.ReadObject<KitchenSoundTerminal>();
                Add(terminal);
            }
        }

        /// <summary>
        ///     Write implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many items follow.
            writer.WriteInt32(Count);

            foreach (var terminal in this)
            {
                writer.WriteObject(terminal);
            }
        }

        /// <summary>
        ///     Read method for xml serializable
        /// </summary>
        /// <param name="reader">the xml reader</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Items use the element name "ValidTerminalId", and Write must keep the same name.
            reader.ReadObjectListItems("ValidTerminalId", this);
        }

        /// <summary>
        ///     Write method for xml serializable
        /// </summary>
        /// <param name="writer">the xml writer</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("ValidTerminalId", this);
        }

        #endregion
    }
}
