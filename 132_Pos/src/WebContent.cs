/*
 * Holds a piece of named web content identified by a Guid and serializes it in binary and XML in
 * the order Id, Name, Content.
 */
#region Using directives

using System;
using Syrator.Foundation;

#endregion

namespace Pos
{
	[Serializable]
	public class WebContent : ISerialize, IXmlSerialize
	{
		#region Public Properties

		public Guid Id { get; set; }
		[SerializeNull]
		public string Name { get; set; }
		[SerializeNull]
		public string Content { get; set; }
		#endregion
		#region Private Properties
		#endregion
		#region Public Methods

		#region ISerialize Members (Public)

		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadGuid();
			// Name and Content use the null-aware string calls, so a null string round-trips as
			// null in binary.
			Name = reader.ReadStringNull();
			Content = reader.ReadStringNull();
		}
		#endregion
		#region ISerialize Members (Public)

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteGuid(Id);
			writer.WriteStringNull(Name);
			writer.WriteStringNull(Content);
		}
		#endregion
		#region IXmlSerialize Members (Public)

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each read passes the current value as its fallback, so absent elements leave the
			// existing values in place.
			Id = reader.ReadGuid("Id", Id);
			Name = reader.ReadString("Name", Name);
			Content = reader.ReadString("Content", Content);
		}
		#endregion
		#region IXmlSerialize Members (Public)

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteGuid("Id", Id);
			writer.WriteString("Name", Name);
			writer.WriteString("Content", Content);
		}
		#endregion
		#endregion
		#region Private Methods
		#endregion
	}
}
