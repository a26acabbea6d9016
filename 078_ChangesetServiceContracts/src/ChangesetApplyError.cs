using Syrator.Foundation;
using System;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts
{
	/// <summary>
	/// A change the location could not apply: why, the item and its name.
	/// </summary>
	[Serializable]
	[DataContract]
	public class ChangesetApplyError : ISerialize
	{
		[DataMember] public ChangesetApplyErrorCode ErrorCode { get; set; }
		[DataMember] public ChangesetItem Item { get; set; }
		[DataMember] public string Name { get; set; }

		void ISerialize.Read(IReader reader)
		{
			ErrorCode = (ChangesetApplyErrorCode)reader.ReadByte();
			Item = reader.ReadObjectNull<ChangesetItem>();
			Name = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteByte((byte)ErrorCode);
			writer.WriteObjectNull(Item);
			writer.WriteStringNull(Name);
		}
	}
}
