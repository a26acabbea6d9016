using System;
using System.Linq;
using Syrator.Foundation;

namespace Pos.Settings.Changes.Apply
{
	/// <summary>
	/// An error that may occur when applying a changeset.
	/// </summary>
	public class ChangesetApplyError : ISerialize
	{
		/// <summary>
		/// The error code.
		/// </summary>
		public ChangesetApplyErrorCode Code => _code;

		/// <summary>
		/// The item where the error occurred.
		/// </summary>
		public Item Item => _item;

		/// <summary>
		/// Property name where the error occurred.
		/// </summary>
		public string Name => _name;

		/// <summary>
		/// The code is stored as a byte, so its values must fit in 0 to 255.
		/// </summary>
		private ChangesetApplyErrorCode _code;
		
		/// <summary>
		/// Item has no SerializeNull here, so WriteItem reads item.Type and throws if it is null.
		/// </summary>
		private Item _item;
		
		[SerializeNull]
		private string _name;

		public ChangesetApplyError()
		{
		}

		public ChangesetApplyError(ChangesetApplyErrorCode code, Item item, string name = null)
		{
			_code = code;
			_item = item;
			_name = name;
		}

		/// <summary>
		/// Binary layout: code byte, type-prefixed item, nullable name; Write keeps the same order.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			_code = (ChangesetApplyErrorCode)reader.ReadByte();
			_item = Item.ReadItem(reader);
			_name = reader.ReadStringNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteByte((byte)_code);
			Item.WriteItem(writer, _item);
			writer.WriteStringNull(_name);
		}
	}

	/// <summary>
	/// List of <see cref="ChangesetApplyError"/>.
	/// </summary>
	public class ChangesetApplyErrors : System.Collections.Generic.List<ChangesetApplyError>, ISerialize
	{
		/// <summary>
		/// Same layout as the other lists: a count, then that many errors.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();

			// ReSharper disable once RedundantAssignment
			this.Capacity = count;

			for (int i = 0; i < count; i++)
			{
				var error = reader.ReadObject<ChangesetApplyError>();

				this.Add(error);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(this.Count);

			foreach (var error in this)
			{
				writer.WriteObject(error);

			}
		}
	}
}
