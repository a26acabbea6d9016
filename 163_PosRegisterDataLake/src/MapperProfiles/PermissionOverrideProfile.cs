/*
 * Maps a PermissionOverride to its data-mesh contract, turning its two enum values into their
 * names and converting the approval time.
 */
using AutoMapper;
using Pos.State;
using Pos.State.Data;

namespace Pos.Register.DataLake.MapperProfiles
{
    public class PermissionOverrideProfile : Profile
    {
        public PermissionOverrideProfile()
        {
            // Enum.GetName returns null for a value that matches no defined constant.
            CreateMap<State.PermissionOverride, Syrator.InStoreDataMesh.Contracts.PermissionOverride>()
                .ForMember(dst => dst.ButtonAction, opt => opt.MapFrom(src => ButtonBehavior.GetName(typeof(ButtonBehavior), src.ButtonAction)))
                .ForMember(dst => dst.ApprovalTime, opt => opt.MapFrom(src => MapperUtilities.ConvertDateTime(src.ApprovalTime)))
                .ForMember(dst => dst.ApprovalMethod, opt => opt.MapFrom(src => LoginType.GetName(typeof(LoginType), src.ApprovalMethod)));
        }
    }
}
