/*
 * A name/value pair on a changeset item, serialized through DataContract or through ISerialize. In
 * the ISerialize form, Read must take the fields in Write's order, Name then Value, and both may
 * be null.
 */
using Syrator.Foundation;
using System;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts
{
	[Serializable]
	[DataContract]
	public class ChangesetItemProperty : ISerialize
	{
		public ChangesetItemProperty()
		{
		}

		public ChangesetItemProperty(string name, string value)
		{
			Name = name;
			Value = value;
		}

		[DataMember] public string Name { get; set; }
		[DataMember] public string Value { get; set; }

		void ISerialize.Read(IReader reader)
		{
			Name = reader.ReadStringNull();
			Value = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(Name);
			writer.WriteStringNull(Value);
		}
	}
}
