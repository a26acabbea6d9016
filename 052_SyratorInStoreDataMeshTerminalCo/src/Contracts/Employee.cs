using System.Collections.Generic;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// An employee and the shifts of the business day, as sent in an in-store data snapshot.
	/// </summary>
	public class Employee
	{
		public int Id { get; set; }
		public List<Shift> Shifts { get; set; }
		public List<int> TillNumbers { get; set; }
	}
}
