/*
 * Lists the locations tied to an employee and serializes them as a count plus items in binary, or
 * as EmployeeLocation elements in XML.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class EmployeeLocations :
	    List<EmployeeLocation>,
	    ISerialize,
		IXmlSerialize

    {
	    #region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			int count = reader.ReadInt32();
			// Sizes the list to the count before appending each item read. Read adds to any
			// existing items rather than replacing them.
			Capacity = count;

			for(int i = 0; i < count; i++)
			{
				EmployeeLocation item = reader.ReadObject<EmployeeLocation>();
				Add(item);
			}
		}
		
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(Count);
			foreach(var item in this) 
				writer.WriteObject(item);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectListItems(nameof(EmployeeLocation), this);
		}

        void IXmlSerialize.Write(IXmlWriter writer)
		{
            writer.WriteObjectListItems(nameof(EmployeeLocation), this);
		}

		#endregion
    }
}
