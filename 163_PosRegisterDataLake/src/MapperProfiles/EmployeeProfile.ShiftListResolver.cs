using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Contracts = Syrator.InStoreDataMesh.Contracts;
using Pos.State;

namespace Pos.Register.DataLake.MapperProfiles
{
	public partial class EmployeeProfile
	{
		internal partial class ShiftListResolver
		{
			/// <summary>
			/// Maps every shift of the employee (the state keys them by shift id).
			/// </summary>
			public List<Contracts.Shift> Resolve(EmployeeState source, Contracts.Employee destination, List<Contracts.Shift> destMember, ResolutionContext context)
			{
				return source.Shifts.Values.Select(i => context.Mapper.Map<Contracts.Shift>(i)).ToList();
			}
		}
	}
}
