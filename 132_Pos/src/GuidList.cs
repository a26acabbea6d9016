/*
 * A list of Guids that can be written to a binary stream as a count followed by each Guid. It can
 * also be read and written in XML as repeated "GuidListItem" elements through the reader and
 * writer helpers.
 */
using System;
using System.Collections.Generic;
using Syrator.Settings.Common;
using Syrator.Credit.Core;
using Syrator.Foundation;
using Syrator.SecurityAuditing.Persistence;

namespace Pos
{
	[Serializable]
	public class GuidList: List<Guid>, ISerialize, IXmlSerialize
	{

		#region Constructors

		public GuidList(){}
		/// <summary>
		/// The single Guid is wrapped in a one-element array so it goes through the collection
		/// constructor.
		/// </summary>
		public GuidList(Guid guid) : this(new[]{guid}) { }

        public GuidList(IEnumerable<Guid> collection):base(collection)
		{
		}

		#endregion

		#region ISerialize implementation

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Items are appended after any existing ones. As in the other lists, setting Capacity
			// below the current Count throws.
			Capacity = count;
			for(int i = 0; i < count; i++)
			{
				var item = reader.ReadGuid();
				this.Add(item);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach(var item in this)
			{
				writer.WriteGuid(item);
			}
		}

		#endregion

		#region IXmlSerialize implementation

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadGuidListItems("GuidListItem", this);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteGuidListItems("GuidListItem", this);
		}

		#endregion
	}
}
