/*
 * Pairs a record Id with a location Guid and serializes the two, Id first in binary and by element
 * name in XML.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class EmployeeLocation : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		#region Properties

		#region Id

		public Int32 Id
		{
			get; set;
		}

		#endregion
		#region LocationId

		public Guid LocationId
		{
			get; set;
		}
		
		#endregion
		
		#endregion

		#region Serialize Methods

		void ISerialize.Read(IReader reader)
		{
			// Order must match the binary Write: Int32, then Guid.
			Id = reader.ReadInt32();
			LocationId = reader.ReadGuid();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Id);
			writer.WriteGuid(LocationId);
		}

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Missing elements leave Id and LocationId at their current values, so a fresh object
            // keeps 0 and Guid.Empty.
            Id = reader.ReadInt32(nameof(Id), Id);
            LocationId = reader.ReadGuid(nameof(LocationId), LocationId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32(nameof(Id), Id);
            writer.WriteGuid(nameof(LocationId), LocationId);
        }

		#endregion
	}
}
