/*
 * Registers AutoMapper maps between Pos state messages and the frontend service's state and
 * terminal contracts: error messages, synchronization snapshots, state signatures in both
 * directions, terminal status info and system information.
 */
using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.State;
using Syrator.InStoreFrontendService.Contracts.Terminals;
using Newtonsoft.Json;
using Pos.Messages;
using Pos.State.Processing;
using StateSignature = Pos.State.Processing.StateSignature;
using Pos.InStoreClientService.Data;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    /// <summary>
    /// State Profile
    /// </summary>
    /// <seealso cref="AutoMapper.Profile" />
    public class StateProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateProfile"/> class.
        /// </summary>
        public StateProfile()
        {
            // The exception is stored as single-line JSON. TypeNameHandling.Auto writes a $type
            // entry wherever the runtime type differs from the declared one, so a derived
            // exception type can be restored when the JSON is read back.
            CreateMap<Pos.Messages.StateErrorMessage, Syrator.InStoreFrontendService.Contracts.State.StateErrorMessage>()
                .ForMember(dst => dst.ExceptionJson, opt => opt.ResolveUsing(src => JsonConvert.SerializeObject(src.Exception, Formatting.None, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto })));

            CreateMap<Pos.InStoreClientService.Message.SynchronizeStateRequest, StateSynchronizationSnapshot>();

            // The request calls the signature SourceStateSignature, so the snapshot's
            // StateSignature would not be matched by name without this member option.
            CreateMap<Pos.InStoreClientService.Message.SynchronizeStateRequest, StateSynchronizationSnapshot>()
                .ForMember(dest => dest.StateSignature, cfg => cfg.MapFrom(src => src.SourceStateSignature));

            // ReverseMap also registers the contract-to-Pos direction, using the same member
            // matching.
            CreateMap<StateSignature, Syrator.InStoreFrontendService.Contracts.State.StateSignature>().ReverseMap();

            CreateMap<Pos.State.Terminal.TerminalStatusInfo, Syrator.InStoreFrontendService.Contracts.Terminals.TerminalStatusInfo>();

            CreateMap<Pos.Clients.SystemInformation, SystemInformation>();
        }
    }
}
