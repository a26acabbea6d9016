/*
 * Configures AutoMapper for the session handshake. The request side turns a Pos begin-session
 * request into the client session information sent to the frontend service. The response side
 * turns the returned session information back into a Pos BeginSessionResult. The private Map
 * method is shared by the ServerType map and the BeginSessionResult constructor argument, so both
 * reject the same unknown values.
 */
using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.Session;
using System;
using TerminalType = Pos.Clients.TerminalType;
using UpgradeStatus = Pos.State.Data.UpgradeStatus;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    /// <inheritdoc/>
    public class SessionProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SessionProfile"/> class.
        /// </summary>
        public SessionProfile()
        {
            MapRequest();
            MapResponse();
        }

        /// <summary>
        /// Only InStoreApi and InStoreMasterServer have a counterpart, for example
        /// InStoreMasterServer becomes Pos.ServerType.InStoreMasterServer; any other contract value
        /// throws instead of falling back to a default.
        /// </summary>
        private Pos.ServerType Map(ServerType serverType)
            => serverType == ServerType.InStoreApi
                ? Pos.ServerType.InStoreApi
                : serverType == ServerType.InStoreMasterServer
                    ? Pos.ServerType.InStoreMasterServer
                    : throw new Exception($"Can't map {serverType} value of type {nameof(ServerType)}");

        private void MapRequest()
        {
            CreateMap<Pos.InStoreClientService.Message.BeginSessionRequest, ClientSessionInformation>()
                .ForMember(dst => dst.ClientId, opt => opt.MapFrom(src => src.ClientInstanceId));

            CreateMap<Pos.Clients.SystemInformation, SystemInformation>();
            CreateMap<Pos.Clients.TerminalType, TerminalType>().ConstructUsing(src => src); // Just use the same type so we can cast between them
        }

        private void MapResponse()
        {
            CreateMap<ServerType, Pos.ServerType>().ConstructUsing(Map);
            // The alias at the top names the same type on both sides, so the source value is
            // returned as is.
            CreateMap<UpgradeStatus, Pos.State.Data.UpgradeStatus>().ConstructUsing(src => src);
            CreateMap<FeatureFlag, Pos.InStoreClientService.Data.FeatureFlag>();
            CreateMap<UpgradeInfo, Pos.InStoreClientService.Upgrade.UpgradeInfo>();
            CreateMap<MasterConnectionDetails, Pos.InStoreTopology.MasterConnectionDetails>();
            CreateMap<BackupEndpointDetails, Pos.InStoreClientService.Data.BackupEndpointDetails>();
            CreateMap<EnvironmentInformation, Pos.InStoreClientService.Data.EnvironmentInfo>();
            // BeginSessionResult is built through its constructor, so the serverType and
            // serverTime arguments are supplied by parameter name, and the time is passed as the
            // UTC DateTime of ServerTime.
            CreateMap<BeginSessionInformation, Pos.InStoreClientService.Data.BeginSessionResult>()
                .ForCtorParam("serverType", opt => opt.ResolveUsing(src => Map(src.ServerType)))
                .ForCtorParam("serverTime", opt => opt.MapFrom(src => src.ServerTime.UtcDateTime));
        }
    }
}
