using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.Labor;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class LaborProfile : Profile
    {
        public LaborProfile()
        {
            CreateMap<LaborScheduleDay, Pos.LaborScheduleDay>();

            CreateMap<Pos.LaborScheduleDay, LaborScheduleDay>();

            // Offsets are converted to the store's local time, as the register's clock in and out
            // compare them with DateTime.Now: at UTC+1 a start of 09:00+02:00 becomes 08:00.
            CreateMap<ScheduledShift, Pos.ScheduledShift>()
                .ForMember(dst => dst.StartTime,
                           cfg => cfg.ResolveUsing(src => src.StartTime.LocalDateTime))
                .ForMember(dst => dst.EndTime,
                           cfg => cfg.ResolveUsing(src => src.EndTime.LocalDateTime));

            // Times of unspecified kind are treated as UTC rather than local when they go back
            // into the contract.
            CreateMap<Pos.ScheduledShift, ScheduledShift>()
                .ForMember(dst => dst.StartTime,
                           cfg => cfg.ResolveUsing(src => Extensions.SetUtcIfNotSpecified(src.StartTime)))
                .ForMember(dst => dst.EndTime,
                           cfg => cfg.ResolveUsing(src => Extensions.SetUtcIfNotSpecified(src.EndTime)));
        }
    }
}
