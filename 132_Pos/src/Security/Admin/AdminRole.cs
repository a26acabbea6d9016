using System;
using Syrator.Foundation;

#region Class Definition

namespace Pos.Security.Admin
{
	/// <summary>
	/// An admin role row.
	/// </summary>
	[Serializable]
	public class AdminRole : ISerialize
	{
		/// <summary>
		/// The id of the role.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// The name of the role.
		/// </summary>
		[SerializeNull]
		public string Name { get; set; }

		/// <summary>
		/// The list of rights.
		/// </summary>
		public System.Collections.Generic.List<int> Rights { get; set; } = new System.Collections.Generic.List<int>();

		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadInt32();
			Name = reader.ReadStringNull();

			// Rights are stored as a count followed by that many Int32 values, in list order.
			var count = reader.ReadInt32();

			// The list is replaced, not appended to, so reading twice does not duplicate rights; a
			// negative count throws here.
			Rights = new System.Collections.Generic.List<int>(count);

			for (var index = 0; index < count; ++index)
			{
				var value = reader.ReadInt32();

				Rights.Add(value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteStringNull(Name);

			writer.WriteInt32(Rights.Count);
			foreach (var right in Rights)
			{
				writer.WriteInt32(right);
			}
		}
	}
}

#endregion
