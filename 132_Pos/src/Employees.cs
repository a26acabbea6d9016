/*
 * Holds employees in a dictionary keyed by ID, finds one by PIN, gives a report name for an ID,
 * and serializes the set. Binary form is a count followed by key and employee pairs. XML form
 * takes each key from the employee's own Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syrator;
using Syrator.Collections.Generic;
using Syrator.Foundation;
using Pos.Resources;

namespace Pos
{
	/// <summary>
	/// Collection of Employee objects, keyed by employee ID.
	/// </summary>
	[Serializable]
	[XmlSerializeKey("Id")]
	public class Employees : Dictionary<Int32, Employee>,
		ISerialize,
		IXmlSerialize
	{
		#region Constructor

		public Employees()
		{
		}
		
		public Employees(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		#endregion

		#region GetbyPin

		public Employee GetByPin(String pin)
		{
            foreach(var item in Values.Where(i => !i.IsDeleted && !CollectionHelper.IsNullOrEmpty(i.Pin)))
			{
				// Hashes the entered PIN with each candidate's salt and compares the bytes. The
				// first match in dictionary order is returned, or null when none matches.
				Byte[] hash = Encryptor.Hash(pin, item.PinSalt);

				if(CollectionHelper.EqualsArray(hash, item.Pin))
					return item;
			}

			return null;
		}

        #endregion

		#region GetReportNameById

		public string GetReportNameById(int id)
		{
			TryGetValue(id, out var employee);
			// A missing ID or a null FullName gives Names.Unknown, but an empty FullName is
			// returned as is.
			return employee?.FullName ?? Names.Unknown;
		}

		#endregion

		#region ISerialize Members

		void ISerialize.Read(IReader reader)
		{
			// Employee count
			var count = reader.ReadInt32();

			// Entries are added to any already present, and a repeated key makes Dictionary.Add
			// throw.
			for(var i = 0; i < count; i++)
			{
				// employee key
				var key = reader.ReadInt32();

				// employee object
				var value = reader.ReadObject<Employee>();

				// add to dictionary
				Add(key, value);
			}
		}

		void ISerialize.Write(IWriter writer)
		{
			// Employee count
			writer.WriteInt32(Count);

			// write each employee
			foreach(KeyValuePair<Int32, Employee> item in this)
			{
				var key = item.Key;
				writer.WriteInt32(key);

				var value = item.Value;
				writer.WriteObject(value);
			}
		}

        void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems(
				nameof(Employee), 
				k => k.Id, 
				this);
		}

        void IXmlSerialize.Write(IXmlWriter writer)
		{
            writer.WriteObjectDictionaryItems(nameof(Employee), this);
		}

        #endregion
    }
}
