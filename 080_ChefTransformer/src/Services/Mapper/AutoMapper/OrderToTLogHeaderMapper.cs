/*
 * AutoMapper profile that maps an Order to a TLogHeader. Id, SubTotal and Number are copied
 * directly. The business date and the created and close times are rendered as fixed-pattern text,
 * so the header holds strings rather than date values.
 */
using AutoMapper;
using Chef.Common.Persistence.Historical;
using Chef.Common.TLog.Header;

namespace Chef.Transformer.Services.Mapper.AutoMapper
{
    public class OrderToTLogHeaderMapper : Profile
    {
        public OrderToTLogHeaderMapper()
        {
            this.CreateMap<Order, TLogHeader>()
                .ForMember(dest => dest.sale_id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.date, opt => opt.MapFrom(src => src.BusinessDate.ToString("yyyy-MM-dd")))
                .ForMember(dest => dest.transaction_start_datetime, opt => opt.MapFrom(src => src.CreatedTime.DateTime.ToString("yyyy-MM-dd HH:mm:ss")))
                .ForMember(dest => dest.transaction_end_datetime, opt => opt.MapFrom(src => src.CloseTime.DateTime.ToString("yyyy-MM-dd HH:mm:ss")))
                .ForMember(dest => dest.order_sub_total, opt => opt.MapFrom(src => src.SubTotal))
                .ForMember(dest => dest.order_number, opt => opt.MapFrom(src => src.Number));
        }
    }
}
