/*
 * Defines AutoMapper maps from register labor state (breaks, employees, shifts) to data-mesh
 * contract types. Times become DateTimeOffset through MapperUtilities, and default timestamps,
 * dates and ids become null. An employee's Shifts list is built by ShiftListResolver rather than
 * by name matching.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Contracts = Syrator.InStoreDataMesh.Contracts;
using Pos.State;
using Pos.State.Labor;

namespace Pos.Register.DataLake.MapperProfiles
{
	public partial class EmployeeProfile : Profile
	{
		public EmployeeProfile()
		{
			// An unset EndTime (DateTime.MinValue, Unspecified) is treated as UTC, equals
			// default(DateTimeOffset) and so maps to null. StartTime is not wrapped and is never
			// null.
			CreateMap<Break, Contracts.Break>()
				.ForMember(dst => dst.EndTime, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(MapperUtilities.ConvertDateTime(src.EndTime))))
				.ForMember(dst => dst.IsPaid, opt => opt.MapFrom(src => src.Paid))
				.ForMember(dst => dst.StartTime, opt => opt.MapFrom(src => MapperUtilities.ConvertDateTime(src.StartTime)));

			// Id is ignored, so it is not filled from the state object.
			CreateMap<EmployeeState, Contracts.Employee>()
				.ForMember(dst => dst.Id, opt => opt.Ignore())
				.ForMember(dst => dst.Shifts, opt => opt.ResolveUsing(new ShiftListResolver()));

			// A default ClockOutBusinessDate or an empty PayPeriodId Guid maps to null.
			CreateMap<Shift, Contracts.Shift>()
				.ForMember(dst => dst.ClockOutBusinessDate, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable<DateTime>(src.ClockOutBusinessDate)))
				.ForMember(dst => dst.EndTime, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(MapperUtilities.ConvertDateTime(src.EndTime))))
				.ForMember(dst => dst.PayPeriodId, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable<Guid>(src.PayPeriodId)))
				.ForMember(dst => dst.StartTime, opt => opt.MapFrom(src => MapperUtilities.ConvertDateTime(src.StartTime)));
		}

		internal partial class ShiftListResolver : IValueResolver<EmployeeState, Contracts.Employee, List<Contracts.Shift> >
		{
		}
	}
}
