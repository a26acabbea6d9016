/*
 * A dictionary of web-service accounts keyed by Guid. Its binary form is an Int32 count followed
 * by key and account pairs. The SerializationInfo constructor forwards to Dictionary's
 * runtime-serialization constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos.Global
{
	[Serializable]
	[XmlSerializeIgnore]
	public class WebServiceAccounts : Dictionary<Guid, WebServiceAccount>, ISerialize
	{
		public WebServiceAccounts()
		{
		}

		public WebServiceAccounts(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		void ISerialize.Read(IReader reader)
		{
			// The count is read once, then that many pairs follow. Read does not clear the
			// dictionary first.
			for (int count = reader.ReadInt32(), i = 0; i < count; ++i)
			{
				Guid key = reader.ReadGuid();
				WebServiceAccount value = reader.ReadObject<WebServiceAccount>();
				// Dictionary.Add throws ArgumentException on a key already present, whether
				// duplicated in the stream or already in the dictionary.
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Each entry is written as its key followed by the account as a nested object,
			// matching the order Read expects.
			writer.WriteInt32(Count);
			foreach (KeyValuePair<Guid, WebServiceAccount> item in this)
			{
				Guid key = item.Key;
				writer.WriteGuid(key);
				WebServiceAccount value = item.Value;
				writer.WriteObject(value);
			}
		}
	}
}
