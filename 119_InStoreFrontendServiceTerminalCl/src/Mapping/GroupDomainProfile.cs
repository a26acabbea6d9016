/*
 * Maps contract group domains onto the register's GroupDomain, matching all members by name with
 * no custom rules.
 */
using AutoMapper;
using Pos.Groups;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class GroupDomainProfile : Profile
    {
        public GroupDomainProfile()
        {
            CreateMap<Syrator.InStoreFrontendService.Contracts.Groups.GroupDomain, GroupDomain>();
        }
    }
}
