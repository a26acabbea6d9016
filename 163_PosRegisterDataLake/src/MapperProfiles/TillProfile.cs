/*
 * Maps a Till and its paid-in/paid-out records to data-mesh contracts, converting times through
 * MapperUtilities and wrapping optional ids and times with ResolveNullable. The Till map relies on
 * the second map to turn each PaidInOut into a TillTransactionAudit, whose account type comes from
 * GetPettyAccountType.
 */
using AutoMapper;
using Pos.State;
using Pos.State.TillManagement;
using System;

namespace Pos.Register.DataLake.MapperProfiles
{
    public class TillProfile : Profile
    {
        public TillProfile()
        {
            // IsVirtual is the negation of IsAssignedToCashDrawer, so a till with no cash drawer
            // is reported as virtual.
            CreateMap<State.Till, Syrator.InStoreDataMesh.Contracts.Till>()
                .ForMember(dst => dst.AssignedTime, opt => opt.MapFrom(src => MapperUtilities.ConvertDateTime(src.AssignedTime)))
                .ForMember(dst => dst.CashDrawerId, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(src.CashDrawerId)))
                .ForMember(dst => dst.CashTenderId, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(src.CashTenderId)))
                .ForMember(dst => dst.CheckoutRequestedByEmployeeId, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(src.CheckoutRequestedByEmployeeId)))
                .ForMember(dst => dst.CheckoutTime, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(MapperUtilities.ConvertDateTime(src.CheckoutTime))))
                .ForMember(dst => dst.IsVirtual, opt => opt.MapFrom(src => !src.IsAssignedToCashDrawer))
                .ForMember(dst => dst.IsCheckedOut, opt => opt.MapFrom(src => src.CheckedOut))
                .ForMember(dst => dst.OwnerEmployeeId, opt => opt.MapFrom(src => MapperUtilities.ResolveNullable(src.OwnerEmployeeId)))
                .ForMember(dst => dst.TransactionAudits, opt => opt.MapFrom(src => src.PaidInOuts));
            // AutoMapper applies this to each element of PaidInOuts when filling
            // TransactionAudits; other members map by name.
            CreateMap<PaidInOut, Syrator.InStoreDataMesh.Contracts.TillTransactionAudit>()
                .ForMember(dst => dst.PettyAccountType, opt => opt.MapFrom(src => GetPettyAccountType(src)))
                .ForMember(dst => dst.TransactionTime, opt => opt.MapFrom(src => MapperUtilities.ConvertDateTime(src.TransactionTime)))
                ;
        }

        /// <summary>
        /// Paid-in money is reported as Receivable and paid-out as Payable; any other
        /// TransactionType throws NotSupportedException carrying its name, so a till holding such a
        /// record cannot be mapped.
        /// </summary>
        private Syrator.InStoreDataMesh.Contracts.PettyAccountType GetPettyAccountType(PaidInOut source)
        {
            switch (source.TransactionType)
            {
                case PaidInOutType.PaidIn:
                    return Syrator.InStoreDataMesh.Contracts.PettyAccountType.Receivable;
                case PaidInOutType.PaidOut:
                    return Syrator.InStoreDataMesh.Contracts.PettyAccountType.Payable;
                default:
                    throw new NotSupportedException(source.TransactionType.ToString());
            }
        }
    }
}
