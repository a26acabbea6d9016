/*
 * Registers AutoMapper maps from one EmployeeSnapshot contract into both the get and update reply
 * messages, with every member matched by name.
 */
using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.EmployeeData;
using Pos.InStoreClientService.Message;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class EmployeeSnapshotProfile : Profile
    {
        public EmployeeSnapshotProfile()
        {
            CreateMap<EmployeeSnapshot, GetEmployeeSnapshotReply>();

            CreateMap<EmployeeSnapshot, UpdateEmployeeSnapshotReply>();
        }
    }
}
