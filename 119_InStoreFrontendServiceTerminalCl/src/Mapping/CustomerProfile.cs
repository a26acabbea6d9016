/*
 * Registers AutoMapper maps in both directions between the service contract customer types and the
 * Pos customer types, covering the customer and its attribute values, addresses, phone numbers and
 * payments. Members with matching names map by convention. The explicit rules rename the
 * email-verified flag, turn empty card data and salt into null, convert timestamps, and skip
 * members that exist on only one side. The opt-in flags are left out in both directions.
 */
using AutoMapper;
using Pos;

namespace InStoreFrontendService.TerminalClient.Mapping
{
	public class CustomerProfile : Profile
	{
		public CustomerProfile()
		{
			CreateMap<Syrator.InStoreFrontendService.Contracts.Customers.Customer, Pos.Customer>()
                .ForMember(dst => dst.EmailAddressVerified, opt => opt.MapFrom(src => src.IsEmailAddressVerified))
                .ForMember(dst => dst.CardData, opt => opt.ResolveUsing(t => t.CardData != null && t.CardData.Length > 0 ? t.CardData : null))
                .ForMember(dst => dst.PasswordSalt, opt => opt.ResolveUsing(t => t.PasswordSalt != null && t.PasswordSalt.Length > 0 ? t.PasswordSalt : null))
                .ForMember(dst => dst.LastEditTime, opt => opt.MapFrom(src => src.LastEditTime.DateTime.ToUniversalTime()))
                .ForMember(dst => dst.RegistrationTime, opt => opt.ResolveUsing(src => src.RegistrationTime?.DateTime.ToUniversalTime()))
                .ForMember(dst => dst.SignupTime, opt => opt.MapFrom(i => i.SignupTime.DateTime.ToUniversalTime()))
                .ForMember(dst => dst.PostalOptIn, opt => opt.Ignore())
                .ForMember(dst => dst.EmailOptIn, opt => opt.Ignore())
                .ForMember(dst => dst.TextOptIn, opt => opt.Ignore());

            CreateMap<Syrator.InStoreFrontendService.Contracts.Customers.CustomerAttributeValue, Pos.CustomerAttributeValue>();

            // FullAddress is not filled from the contract; the other address members map by name.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Customers.CustomerAddress, Pos.CustomerAddress>()
                .ForMember(dst => dst.FullAddress, opt => opt.Ignore());
            
			CreateMap<Syrator.InStoreFrontendService.Contracts.Customers.CustomerPhoneNumber, Pos.CustomerPhoneNumber>()
                .ForMember(dst => dst.Complete, opt => opt.Ignore());
			
            // The card display members are not copied from the contract, and validation does not
            // flag them as unmapped.
            CreateMap<Syrator.InStoreFrontendService.Contracts.Customers.CustomerPayment, Pos.CustomerPayment>()
                .ForMember(dst => dst.DisplayCardType, opt => opt.Ignore())
                .ForMember(dst => dst.ExpirationDateFormatted, opt => opt.Ignore())
                .ForMember(dst => dst.MaskedAccountNumber, opt => opt.Ignore())
                .ForMember(dst => dst.IsExpired, opt => opt.Ignore());

			CreateMap<Pos.Customer, Syrator.InStoreFrontendService.Contracts.Customers.Customer>()
				.ForMember(dst => dst.IsEmailAddressVerified, opt => opt.MapFrom(src => src.EmailAddressVerified))
				.ForMember(dst => dst.LastEditTime, opt => opt.MapFrom(src => src.LastEditTime))
				.ForMember(dst => dst.CardData, opt => opt.MapFrom(src => src.CardData))
				.ForMember(dst => dst.PasswordSalt, opt => opt.MapFrom(src => src.PasswordSalt))
				.ForMember(dst => dst.RegistrationTime, opt => opt.ResolveUsing(src => src.RegistrationTime.HasValue ?
					new System.DateTimeOffset(src.RegistrationTime.Value.SetUtcIfNotSpecified()) : default(System.DateTimeOffset?)))
				.ForMember(dst => dst.SignupTime, opt => opt.MapFrom(src => src.SignupTime))
				.ForSourceMember(src => src.EmailOptIn, opt => opt.Ignore())
				.ForSourceMember(src => src.PostalOptIn, opt => opt.Ignore())
				.ForSourceMember(src => src.TextOptIn, opt => opt.Ignore());

			CreateMap<Pos.CustomerAttributeValue, Syrator.InStoreFrontendService.Contracts.Customers.CustomerAttributeValue>();

			CreateMap<Pos.CustomerAddress, Syrator.InStoreFrontendService.Contracts.Customers.CustomerAddress>()
				.ForSourceMember(src => src.FullAddress, opt => opt.Ignore());

			CreateMap<Pos.CustomerPayment, Syrator.InStoreFrontendService.Contracts.Customers.CustomerPayment>()
				.ForSourceMember(src => src.DisplayCardType, opt => opt.Ignore())
				.ForSourceMember(src => src.ExpirationDateFormatted, opt => opt.Ignore())
				.ForSourceMember(src => src.MaskedAccountNumber, opt => opt.Ignore())
				.ForSourceMember(src => src.IsExpired, opt => opt.Ignore());

			CreateMap<Pos.CustomerPhoneNumber, Syrator.InStoreFrontendService.Contracts.Customers.CustomerPhoneNumber>();
		}
	}
}
