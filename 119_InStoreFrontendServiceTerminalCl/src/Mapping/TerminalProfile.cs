/*
 * Registers AutoMapper maps between Pos terminal types and the frontend service's terminal
 * contracts, with terminal status and status info mapped in both directions.
 */
using AutoMapper;
using Pos.Clients;
using Pos.Messages;
using Pos.State.Terminal;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    /// <inheritdoc/>
    public class TerminalProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TerminalProfile"/> class.
        /// </summary>
        public TerminalProfile()
        {
            CreateMap<MaintenanceServiceErrorMessage, Syrator.InStoreFrontendService.Contracts.Terminals.MaintenanceServiceErrorMessage>();

            // The status travels as its byte value, so a ClientStatus whose numeric value is 3
            // becomes Status 3. The source Id is ignored so that it does not count as an unmapped
            // source member.
            CreateMap<Pos.State.Terminal.TerminalStatus, Syrator.InStoreFrontendService.Contracts.Terminals.TerminalStatus>()
                .ForMember(dst => dst.Status, cfg => cfg.MapFrom(src => (byte)src.ClientStatus))
                .ForSourceMember(src => src.Id, cfg => cfg.Ignore());

            CreateMap<Syrator.InStoreFrontendService.Contracts.Terminals.TerminalStatusInfo, Pos.State.Terminal.TerminalStatusInfo>();

            CreateMap<Syrator.InStoreFrontendService.Contracts.Terminals.TerminalStatus, Pos.State.Terminal.TerminalStatus>()
                .ForMember(dest => dest.ClientStatus, cfg => cfg.MapFrom(src => src.Status));
            
            CreateMap<Syrator.InStoreFrontendService.Contracts.Terminals.SystemInformation, SystemInformation>();
        }
    }
}
