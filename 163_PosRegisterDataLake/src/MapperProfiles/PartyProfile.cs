/*
 * Registers the AutoMapper mapping from the in-memory Party to the data-mesh Party contract,
 * sending every timestamp through MapperUtilities.ConvertDateTime.
 */
using AutoMapper;

namespace Pos.Register.DataLake.MapperProfiles
{
    public class PartyProfile : Profile
    {
        public PartyProfile()
        {
            // CreatedTime is only converted, while the four later milestone times are also passed
            // through ResolveNullable; members not listed here map by matching name.
            CreateMap<State.Party, Syrator.InStoreDataMesh.Contracts.Party>()
                .ForMember(dst => dst.CreatedTime, opt => opt.MapFrom(src => MapperUtilities.ConvertDateTime(src.CreatedTime)))
                .ForMember(dst => dst.ContactedTime, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(MapperUtilities.ConvertDateTime(src.ContactedTime))))
                .ForMember(dst => dst.ArrivalTime, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(MapperUtilities.ConvertDateTime(src.ArrivalTime))))
                .ForMember(dst => dst.SeatedTime, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(MapperUtilities.ConvertDateTime(src.SeatedTime))))
                    .ForMember(dst => dst.DepartureTime, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(MapperUtilities.ConvertDateTime(src.DepartureTime))));
        }
    }
}
