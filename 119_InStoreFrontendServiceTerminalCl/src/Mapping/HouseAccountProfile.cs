/*
 * Maps a contract house account onto Pos.HouseAccount. Three members differ in name and are paired
 * explicitly: IsActive to Active, Phone to PhoneNumber and Number to AccountNumber. The rest match
 * by name.
 */
using AutoMapper;
using Syrator.InStoreFrontendService.Contracts.HouseAccounts;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class HouseAccountProfile : Profile
    {
        public HouseAccountProfile()
        {
            CreateMap<HouseAccount, Pos.HouseAccount>()
                .ForMember(dst => dst.Active, opt => opt.MapFrom(src => src.IsActive))
                .ForMember(dst => dst.PhoneNumber, opt => opt.MapFrom(src => src.Phone))
                .ForMember(dst => dst.AccountNumber, opt => opt.MapFrom(src => src.Number));
        }
    }
}
