/*
 * Converts labor-state shift records into the frontend-service Shifts collection, keyed by shift
 * id, with all shift and break times turned into UTC. The IEnumerable<ShiftData> map builds that
 * collection itself, calling back into the mapper for each single Shift. It then patches each
 * break's ShiftId and the shift's ModifiedTime. ConvertToUtc is shared by the shift and break
 * maps.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using Syrator.InStoreFrontendService.Contracts.SustainedData.Shifts;
using Pos.State.Labor;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class ShiftProfile : Profile
    {
        public ShiftProfile()
        {
            // SelfBanking and the minutes-worked fields are ignored, so they keep their defaults
            // rather than being filled from any same-named source member.
            CreateMap<ShiftData, Shift>()
                .ForMember(dst => dst.Deleted, cfg => cfg.MapFrom(src => src.IsDeleted))
                .ForMember(dst => dst.StartTime, cfg => cfg.MapFrom(src => ConvertToUtc(src.StartTime)))
                .ForMember(dst => dst.EndTime, cfg => cfg.MapFrom(src => ConvertToUtc(src.EndTime)))
                .ForMember(dst => dst.SelfBanking, cfg => cfg.Ignore())
                .ForMember(dst => dst.MinutesWorked, cfg => cfg.Ignore())
                .ForMember(dst => dst.MinutesWorkedByHour, cfg => cfg.Ignore());
            // Breaks get Guid.Empty as ShiftId here; the collection map below replaces it with the
            // owning shift's Id.
            CreateMap<ShiftBreakData, Break>()
                .ForMember(dst => dst.Number, cfg => cfg.MapFrom(src => src.BreakNumber))
                .ForMember(dst => dst.ShiftId, cfg => cfg.MapFrom(src => Guid.Empty))
                .ForMember(dst => dst.StartTime, cfg => cfg.MapFrom(src => ConvertToUtc(src.StartTime)))
                .ForMember(dst => dst.EndTime, cfg => cfg.MapFrom(src => ConvertToUtc(src.EndTime)));

            CreateMap<IEnumerable<ShiftData>, Shifts>()
              .ConstructUsing((source, context) =>
              {
                  var cashManagerShiftData = new Shifts();

                  foreach (var src in source)
                  {
                      var dst = context.Mapper.Map<Shift>(src);
                      if (dst.Breaks.Count > 0)
                      {
                          // Creating a new BreakCollection will not preserve Break.ShiftId so we have to update
                          foreach (var shiftBreak in dst.Breaks)
                          {
                              shiftBreak.ShiftId = src.Id;
                          }
                      }
                      dst.ModifiedTime = src.ModifiedTime;        // Auto mapper wasn't mapping ModifiedTime, so manually adding
                      cashManagerShiftData.Add(src.Id, dst);
                  }

                  return cashManagerShiftData;
              });
        }

        /// <summary>
        /// A null offset becomes DateTime.MinValue instead of failing; for example, 10:00 at +02:00
        /// yields 08:00 UTC.
        /// </summary>
        private DateTime ConvertToUtc(DateTimeOffset? srcDate)
        {
            return srcDate.HasValue ? srcDate.Value.UtcDateTime : DateTime.MinValue;
        }
    }
}
