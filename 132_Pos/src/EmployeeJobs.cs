/*
 * Lists an employee's job assignments and serializes them: in binary as a count followed by each
 * job, and in XML as EmployeeJob items.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
	/// <summary>
    /// Collection of EmployeeJob
	/// </summary>
	[Serializable]
	public class EmployeeJobs : 
		List<EmployeeJob>,
		ISerialize,
		IXmlSerialize
	{
		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Pre-sizes the list to the stored count before items are appended. A count below the
			// list's current size would make this setter throw.
			Capacity = count;

			for(int i = 0; i < count; i++)
			{
				EmployeeJob item = reader.ReadObject<EmployeeJob>();
				Add(item);
			}
		}
		
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach(var item in this) writer.WriteObject(item);
		}
		
		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems(nameof(EmployeeJob), this);
		}
		
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectListItems(nameof(EmployeeJob), this);
		}
		
		#endregion
	}
}
