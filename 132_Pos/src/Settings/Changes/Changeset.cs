/*
 * Holds a named, identified set of Items tied to a Scope and a format Version, and writes and
 * reads them in both a binary and an XML form. Every constructor stamps CurrentVersion, and the
 * JSON constructor then overwrites it with the version it was given. The binary Read and Write
 * must keep the same field order: scope byte, nullable Guid, string, items, then Int32 version.
 * Any mismatch makes every later field misread. Each XML read passes a fallback value, and the XML
 * Read takes Version from an older FormatVersion entry when Version comes back as zero.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.Settings.Changes
{
	[Serializable]
	[SerializeIgnore]
	[XmlSerializeIgnore]
	public class Changeset : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Stamped on changesets built in code, while deserialized changesets keep the version they
		/// were stored with.
		/// </summary>
		public const int CurrentVersion = 28;
		public const XmlWriteOptions XmlWriteOptions = Syrator.Foundation.XmlWriteOptions.WriteDefaultValues;
		public Guid Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public Items Items
		{
			get { return _items; }
			set
			{
				if (_items == null)
				{
					throw new InvalidOperationException();
				}

				_items = value;
			}
		}

		public Scope Scope
		{
			get { return _scope; }
		}

		public int Version { get; set; }

		private Items _items = new Items();
		private string _name;
		private Guid _id;
		private Scope _scope;

		public Changeset()
		{
			Version = CurrentVersion;
		}

        public Changeset(Scope scope)
            : this(scope, Guid.Empty)
        {
        }

        /// <summary>
        /// Sets Version itself because it chains to base() rather than to the parameterless
        /// constructor.
        /// </summary>
        public Changeset(Scope scope, Guid id)
            : base()
        {
            _scope = scope;
            _id = id;
            Version = CurrentVersion;
        }

        [JsonConstructor]
        public Changeset(Scope scope, Guid id, string name, Items items, int version)
            : this(scope, id)
        {
            Name = name;
            Items = items;
            Version = version;
        }

        public Changeset Clone()
        {
            return Syrator.Foundation.Serialization.BinarySerializer.Clone(this);
		}

		#region ISerialize Members

		/// <summary>
		/// Populates an object from a binary stream.
		/// </summary>
		/// <param name="reader">The binary reader to use.</param>
		void ISerialize.Read(IReader reader)
		{
			_scope = (Settings.Changes.Scope)reader.ReadByte();
			_id = reader.ReadGuidNull() ?? Guid.Empty;
			_name = reader.ReadString() ?? String.Empty;
			_items.ReadItems(reader);
			Version = reader.ReadInt32();
		}

		/// <summary>
		/// Converts an object to a binary stream.
		/// </summary>
		/// <param name="writer">The binary writer to use.</param>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteByte((byte)_scope);
			writer.WriteGuidNull(_id);
			writer.WriteString(_name ?? string.Empty);
			_items.WriteItems(writer);
			writer.WriteInt32(Version);
		}

		#endregion ISerialize Members

		#region IXmlSerialize Members

		/// <summary>
		/// Populates an object from an xml document.
		/// </summary>
		/// <param name="reader">The xml reader to use.</param>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			// The current Scope is passed as the fallback, so when no Scope is read the field
			// keeps the value it already held.
			_scope = reader.ReadEnum<Settings.Changes.Scope>("Scope", Scope);
			_id = reader.ReadGuid("Id", Guid.Empty);
			_name = reader.ReadString("Name", String.Empty);
			_items.ReadItems(reader);
			Version = reader.ReadInt32("Version", 0);
			// When Version reads as 0, its fallback, FormatVersion is used instead, and it falls
			// back to 1. For example, FormatVersion 3 gives 3, and neither entry gives 1.
			if (Version == 0)
			{
				Version = reader.ReadInt32("FormatVersion", 1);
			}
		}

		/// <summary>
		/// Converts an object to an xml document.
		/// </summary>
		/// <param name="writer">The xml writer to use.</param>
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteEnum<Settings.Changes.Scope>("Scope", Scope);
			writer.WriteGuid("Id", Id);
			writer.WriteString("Name", Name ?? string.Empty, string.Empty);
			_items.WriteItems(writer);
			writer.WriteInt32("Version", Version, 1);
		}

		#endregion IXmlSerialize Members
	}
}
