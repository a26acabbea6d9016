using System;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Represents a location in POS that a user has access to.
	/// </summary>
	[Serializable]
	[XmlSerializeIgnore]
	public class UserLocation : ISerialize
	{
		/// <summary>
		/// The Id of the location.
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// The name of the location.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The employee id assigned to the location.
		/// </summary>
		public int EmployeeId { get; set; }

		#region Constructors
		public UserLocation()
		{
		}

		public UserLocation(Guid id, string name, int employeeId)
		{
			Id = id;
			Name = name;
			EmployeeId = employeeId;
		}
		#endregion Constructors

		#region ISerialize
		/// <summary>
		/// Binary order is Id, Name, EmployeeId.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Id = reader.ReadGuid();
			Name = reader.ReadString();
			EmployeeId = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteGuid(Id);
			writer.WriteString(Name);
			writer.WriteInt32(EmployeeId);
		}
		#endregion
	}
}
