using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Clients
{
    /// <summary>
    /// Represents a collection of <see cref="Terminal"/> objects.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Terminals : Dictionary<int, Terminal>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Terminals"/> class.
        /// </summary>
        public Terminals()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Terminals"/> class.
        /// This constructor is required by .Net Serialization
        /// </summary>
        /// <param name="info">The SerializationInfo</param>
        /// <param name="context">The StreamingContext</param>
        public Terminals(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Resolves a <see cref="Terminal"/> instance by it's terminal number.
        /// </summary>
        /// <param name="terminalNumber">The terminal number to find.</param>
        /// <returns>The terminal matching the supplied terminal number.</returns>
        public Terminal GetByNumber(short terminalNumber)
        {
            // Deleted terminals are skipped, so a number may be reused after deletion;
            // SingleOrDefault throws if two live terminals share a number.
            return this.Values.Where(i => !i.IsDeleted).SingleOrDefault(i => i.Number == terminalNumber);
        }

        /// <summary>
        /// Gets the name of the terminal.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The name of the terminal. </returns>
        public string GetTerminalName(int id)
        {
            // System terminal names take priority over any stored terminal with the same id.
            var systemTerminalName = TerminalId.GetSystemTerminalName(id);
            if (systemTerminalName != null)
            {
                return systemTerminalName;
            }

            var terminal = this.GetById(id);
            // An unknown id yields an empty string rather than null.
            return terminal == null ? string.Empty : terminal.Name;
        }

        /// <summary>
        /// Gets the next number to be used for a terminal.
        /// </summary>
        /// <returns>
        /// The next number to be used for a terminal.
        /// </returns>
        public short GetNextNumber()
        {
            // Deleted terminals still count toward the maximum, so their numbers are not handed
            // out again. With numbers 1, 2 and 5 this returns 6; an empty collection returns 1.
            return this.Values.Count == 0 ? (short)1 : (short)(this.Values.Max(i => i.Number) + 1);
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                Terminal value;
                var key = reader.ReadInt32();
                // The tag byte pairs with the one Write emits: 0 is KitchenTerminal, 1 is
                // RegisterTerminal; any other value aborts the read.
                var type = reader.ReadByte();
                if (type == 0)
                {
                    value = reader.ReadObject<KitchenTerminal>();
                }
                else if (type == 1)
                {
                    value = reader.ReadObject<RegisterTerminal>();
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }

                // Add throws on a duplicate key, so a stream repeating a key fails the read.
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                var key = item.Key;
                writer.WriteInt32(key);
                var value = item.Value;
                // Only these two derived types can be written; the tag must stay in step with Read
                // or saved data will load as the wrong type.
                if (value is KitchenTerminal)
                {
                    writer.WriteByte((byte)0);
                }
                else if (value is RegisterTerminal)
                {
                    writer.WriteByte((byte)1);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }

                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectTypedDictionaryItems("Terminal", k => k.Id, Terminal.XmlNameTypeMap, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectTypedDictionaryItems("Terminal", Terminal.XmlTypeNameMap, this);
        }
    }
}
