/*
 * Maps integer ids to EmailTemplate objects and serializes the whole dictionary. Binary form is a
 * count followed by key/value pairs; XML form is EmailTemplate elements whose keys come from each
 * template's Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	[XmlSerializeKey("Id")]
	public class EmailTemplates : Dictionary<int, EmailTemplate>, ISerialize, IXmlSerialize
	{
		#region Constructors

		public EmailTemplates() { }

		/// <summary>
		/// Deserialization constructor passed on to Dictionary, so the type keeps the standard
		/// runtime serialization pattern of its base.
		/// </summary>
		public EmailTemplates(SerializationInfo info, StreamingContext context) : base(info, context) { }

		#endregion Constructors

		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int employeeId = reader.ReadInt32();
				EmailTemplate employee = reader.ReadObject<EmailTemplate>();

				// Add throws if the stream holds the same key twice.
				this.Add(employeeId, employee);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (KeyValuePair<int, EmailTemplate> kvp in this)
			{
				int key = kvp.Key;
				writer.WriteInt32(key);

				EmailTemplate value = kvp.Value;
				writer.WriteObject(value);
			}
		}

		#endregion ISerialize Members

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems<int, EmailTemplate>("EmailTemplate", k => k.Id, this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems("EmailTemplate", this);
		}

		#endregion IXmlSerialize Members
	}
}
