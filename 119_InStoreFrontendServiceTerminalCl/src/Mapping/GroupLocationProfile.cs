/*
 * Maps a contract location lookup onto the register's GroupLocation, carrying over only the name
 * and id.
 */
using AutoMapper;
using Pos;
using Pos.Groups;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class GroupLocationProfile : Profile
    {
        public GroupLocationProfile()
        {
            // Number, PublicId, Status and AssignedLocationGroups are ignored, so they keep the
            // values the new GroupLocation starts with. Ignoring them also stops AutoMapper's
            // configuration validation from reporting them as unmapped.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Groups.LocationLookup, GroupLocation>()
                .ForMember(dst => dst.AssignedLocationGroups, opt => opt.Ignore())
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(dst => dst.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dst => dst.Number, opt => opt.Ignore())
                .ForMember(dst => dst.PublicId, opt => opt.Ignore())
                .ForMember(dst => dst.Status, opt => opt.Ignore());
        }
    }
}
