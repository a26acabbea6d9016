/*
 * Label adds size, margin, orientation, type, template and paper settings to SettingsObjectBase
 * and serializes them after the base fields. Labels is an Int32-keyed dictionary of Label. Its
 * binary form is a count followed by key and label pairs, and its XML form files each Label
 * element under the label's Id. In both forms the base data must be handled before the Label
 * fields, in the same order on read and write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	/// <summary>
	/// Label.
	/// </summary>
	[Serializable]
	public class Label : SettingsObjectBase
	{
		#region Properties:Public


		[XmlSerializeDefault("0")]
		public Decimal Height { get; set; }

		[XmlSerializeDefault("0")]
		public Decimal Margin { get; set; }

		[XmlSerializeDefault("LabelOrientation.None")]
		public LabelOrientation Orientation { get; set; }

		/// <summary>
		/// Template is the only field that may be null. Both binary methods use the null-aware
		/// string calls for it, and its XML default is null.
		/// </summary>
		[SerializeNull]
		[XmlSerializeDefault("null")]
		public String Template { get; set; }

		[XmlSerializeDefault("LabelType.None")]
		public LabelType Type { get; set; }

		[XmlSerializeDefault("0")]
		public Decimal Width { get; set; }

		[XmlSerializeDefault("false")]
		public Boolean UseStickyBackPaper { get; set; }

		#endregion Properties:Public

		#region Methods: Protected

		/// <summary>
		/// Reads bytes from <paramref name="reader" />.
		/// </summary>
		/// <param name="reader">The data reader.</param>
		protected override void Read(IReader reader)
		{
			// The base fields come first in the stream. Write also calls base.Write first, and the
			// two orders must stay aligned.
			base.Read(reader);
			this.Height = reader.ReadDecimal();
			this.Margin = reader.ReadDecimal();
			this.Orientation = (LabelOrientation)reader.ReadByte();
			this.Template = reader.ReadStringNull();
			this.Type = (LabelType)reader.ReadByte();
			this.Width = reader.ReadDecimal();
			this.UseStickyBackPaper = reader.ReadBoolean();
		}

		/// <summary>
		/// Writes bytes to <paramref name="writer" />.
		/// </summary>
		/// <param name="writer">The data writer.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(this.Height);
			writer.WriteDecimal(this.Margin);
			writer.WriteByte((Byte)this.Orientation);
			writer.WriteStringNull(this.Template);
			writer.WriteByte((Byte)this.Type);
			writer.WriteDecimal(this.Width);
			writer.WriteBoolean(this.UseStickyBackPaper);
		}

		#region IXmlSerialize

		/// <summary>
		/// Missing elements fall back to fixed defaults (zero, None, null or false), not to the
		/// current values.
		/// </summary>
		protected override void Read(IXmlReader xmlReader)
		{
			base.Read(xmlReader);

			this.Height = xmlReader.ReadDecimal("Height", Decimal.Zero);
			this.Margin = xmlReader.ReadDecimal("Margin", Decimal.Zero);
			this.Orientation = xmlReader.ReadEnum("Orientation", LabelOrientation.None);
			this.Template = xmlReader.ReadString("Template", null);
			this.Type = xmlReader.ReadEnum("Type", LabelType.None);
			this.Width = xmlReader.ReadDecimal("Width", Decimal.Zero);

			this.UseStickyBackPaper = xmlReader.ReadBoolean("UseStickyBackPaper", false);
		}

		protected override void Write(IXmlWriter xmlWriter)
		{
			base.Write(xmlWriter);
			xmlWriter.WriteDecimal("Height", this.Height, Decimal.Zero);
			xmlWriter.WriteDecimal("Margin", this.Margin, Decimal.Zero);
			xmlWriter.WriteEnum("Orientation", this.Orientation, LabelOrientation.None);
			xmlWriter.WriteString("Template", this.Template, null);
			xmlWriter.WriteEnum("Type", this.Type, LabelType.None);
			xmlWriter.WriteDecimal("Width", this.Width, Decimal.Zero);

			xmlWriter.WriteBoolean("UseStickyBackPaper", this.UseStickyBackPaper, false);
		}
		#endregion

		#endregion Methods: Protected
	}

	/// <summary>
	/// Labels.
	/// </summary>
	[Serializable]
	[XmlSerializeKey("Id")]
	public class Labels : Dictionary<Int32, Label>, ISerialize, IXmlSerialize
	{
		#region Constructors

		public Labels()
			: base()
		{
		}

        /// <summary>
        /// This serialization constructor lets runtime serialization rebuild the dictionary through
        /// Dictionary's ISerializable support. It only forwards to the base.
        /// </summary>
        public Labels(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #region ISerialize Members

        /// <summary>
        /// Reads a count and then that many key and label pairs, adding them to any entries already
        /// present. For example, a count of 2 with keys 5 and 9 yields two entries. Dictionary.Add
        /// throws ArgumentException if a key repeats or already exists.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Int32 count = reader.ReadInt32();

            for (Int32 x = 0; x < count; x++)
            {
                Int32 kvpKey = reader.ReadInt32();
                Label kvpValue = reader.ReadObject<Label>();

                base.Add(Convert.ToInt32(kvpKey), kvpValue);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many pairs follow. Each pair is the Int32
            // key, then the label object.
            writer.WriteInt32(this.Count);

            foreach (KeyValuePair<Int32, Label> kvp in this)
            {
                Int32 kvpKey = kvp.Key;
                writer.WriteInt32(kvpKey);

                Label kvpValue = kvp.Value;
                writer.WriteObject(kvpValue);
            }
        }

		#endregion ISerialize Members

        #endregion Constructors

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each Label element is read and filed under its own Id, which Label inherits from
			// SettingsObjectBase. The XmlSerializeKey attribute on the class also names Id.
			reader.ReadObjectDictionaryItems<Int32, Label>("Label", ((k) => k.Id), (IDictionary<Int32, Label>)this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			// Writes each entry as a Label element, the name Read looks for.
			writer.WriteObjectDictionaryItems("Label", this);
		}

		#endregion IXmlSerialize Members
	}
}
