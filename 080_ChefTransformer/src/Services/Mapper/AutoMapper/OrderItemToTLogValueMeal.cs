/*
 * AutoMapper profile that maps an OrderItem to a TLogValueMeal, copying Id to valuemeal_id and
 * Price to amount. The Description goes through GetTrimmedVersionOfName before it becomes
 * valuemeal_name.
 */
using AutoMapper;
using Chef.Common.Persistence.Historical;
using Chef.Common.TLog.ValueMeal;

namespace Chef.Transformer.Services.Mapper.AutoMapper
{
    public class OrderItemToTLogValueMeal : Profile
    {
        public OrderItemToTLogValueMeal()
        {
            this.CreateMap<OrderItem, TLogValueMeal>()
                .ForMember(dest => dest.valuemeal_id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.valuemeal_name, opt => opt.MapFrom(src => GetTrimmedVersionOfName(src.Description)))
                .ForMember(dest => dest.amount, opt => opt.MapFrom(src => src.Price));
        }

        private string GetTrimmedVersionOfName(string description)
        {
            if (string.IsNullOrEmpty(description))
            {
                return string.Empty;
            }

            // Null or empty descriptions became an empty string above. A 70-character description
            // keeps only its first 64 characters, while one of 64 or fewer is returned unchanged.
            return description.Length <= 64 ? description : description.Substring(0, 64);
        }
    }
}
