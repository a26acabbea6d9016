/*
 * Registers one-way AutoMapper maps from client-service command messages and terminal alert
 * messages into their frontend-service contract counterparts. All but the two future-date order
 * updates rely on AutoMapper's default matching of members by name. A new command needs its own
 * CreateMap here before a Map call for that pair can succeed.
 */
using AutoMapper;
using Syrator.InStoreFrontendService.ClientService.Messages;
using Syrator.InStoreFrontendService.Contracts.Customers;
using Syrator.InStoreFrontendService.Contracts.EmployeeData;
using Syrator.InStoreFrontendService.Contracts.Loyalty;
using Syrator.InStoreFrontendService.Contracts.Orders;
using Syrator.InStoreFrontendService.Contracts.Synchronization;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class MessageProfile : Profile
    {
        public MessageProfile()
        {
            // The alert request maps to BusinessDateNotifications, and the Notification map beside
            // it is there for any Notification values the mapper meets while doing so.
            CreateMap<Pos.InStoreClientService.Message.AlertNotificationRequest, Syrator.InStoreFrontendService.Contracts.Alert.BusinessDateNotifications>();
            CreateMap<Pos.InStoreClientService.Data.Notification, Syrator.InStoreFrontendService.Contracts.Alert.Notification>();
            CreateMap<AddCustomerCommand, AddCustomer>();            
            CreateMap<AddFutureDateOrderCommand, AddFutureDateOrder>();
            CreateMap<AddLoyaltyActivityForNewCardCommand, AddLoyaltyActivityForNewCard>();
            CreateMap<DeleteLoyaltyActivityForOrderCommand, RemoveLoyaltyActivity>();
            CreateMap<NotifyFutureDateOrderCommand, NotifyFutureDateOrder>();
            CreateMap<ProcessClosedOrderForLoyaltyCommand, ProcessClosedOrderForLoyalty>();
            CreateMap<SendElectronicReceiptCommand, SendElectronicReceipt>();
            CreateMap<SendOrderBumpEmailCommand, SendOrderBumpEmail>();
            CreateMap<SetLoginCommand, SetLogin>();
            // Both future-date updates take Status from FutureDateOrderStatus, since the names
            // differ and Status would otherwise stay unmapped.
            CreateMap<UpdateFutureDateOrderCommand, UpdateFutureDateOrder>()
                .ForMember(dest => dest.Status, opt => opt.MapFrom(src => src.FutureDateOrderStatus));
            CreateMap<UpdateFutureDateOrderStatusCommand, UpdateFutureDateOrderStatus>()
                .ForMember(dest => dest.Status, opt => opt.MapFrom(src => src.FutureDateOrderStatus));
        }
    }
}
