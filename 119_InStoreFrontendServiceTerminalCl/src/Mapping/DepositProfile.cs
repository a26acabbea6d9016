/*
 * Converts a deposit upsert request into the contract deposit, and a contract deposit into the
 * register's Pos.Deposit. The deposit's transactions cross between the two as XML text in
 * TransactionsXml. DepositTransactionsXmlValueResolver writes that XML, and
 * DepositTransactionsValueResolver reads it back. Time is passed through SetUtcIfNotSpecified on
 * the way in and returned as UtcDateTime on the way out.
 */
using System;
using AutoMapper;
using InStoreFrontendService.TerminalClient.Mapping;
using Pos;
using Pos.DataModels;
using Pos.InStoreClientService.Message;
using Pos.Settings;
using MapperDeposit = Syrator.InStoreFrontendService.Contracts.Deposits.Deposit;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    public class DepositProfile : Profile
    {
        public DepositProfile()
        {
            // Most members are read from the nested Deposit object, but EmployeeId comes from the
            // request itself. Deleted is ignored, so it keeps whatever value the new contract
            // object starts with.
            CreateMap<UpsertDepositRequest, MapperDeposit>()
            .ForMember(dst => dst.Id, cfg => { cfg.MapFrom(src => src.Deposit.Id); })
            .ForMember(dst => dst.Time, cfg => { cfg.ResolveUsing(src => new DateTimeOffset(Extensions.SetUtcIfNotSpecified(src.Deposit.Time))); })
            .ForMember(dst => dst.Amount, cfg => { cfg.MapFrom(src => src.Deposit.Amount); })
            .ForMember(dst => dst.Bag, cfg => { cfg.MapFrom(src => src.Deposit.Bag); })
            .ForMember(dst => dst.BusinessDate, cfg => { cfg.MapFrom(src => src.Deposit.BusinessDate); })
            .ForMember(dst => dst.DepositTypeId, cfg => { cfg.MapFrom(src => src.Deposit.DepositTypeId); })
            .ForMember(dst => dst.Notes, cfg => { cfg.MapFrom(src => src.Deposit.Notes); })
            .ForMember(dst => dst.Number, cfg => { cfg.MapFrom(src => src.Deposit.Number); })
            .ForMember(dst => dst.EmployeeId, cfg => { cfg.MapFrom(src => src.EmployeeId); })
            .ForMember(dst => dst.Deleted, cfg => { cfg.Ignore(); })
            .ForMember(dst => dst.IsTakenToBank, cfg => { cfg.MapFrom(src => src.Deposit.IsTakenToBank); })
            .ForMember(dst => dst.TransactionsXml, cfg => { cfg.MapFrom<DepositTransactionsXmlValueResolver>(); });

            // Members not listed here are matched by name. Time is taken as UtcDateTime, so
            // Pos.Deposit receives the UTC instant whatever offset the contract value carried.
            CreateMap<MapperDeposit, Pos.Deposit>()
            .ForMember(dst => dst.Time, opt => opt.MapFrom(src => src.Time.UtcDateTime))
            .ForMember(dst => dst.DepositTransactions, opt => opt.MapFrom<DepositTransactionsValueResolver>())
            .AfterMap((src, dst) =>
            {
                // This runs after DepositTransactionsValueResolver, which returns an empty
                // DepositTransactions for empty XML. That empty object is replaced here with null.
                // Trace: a request with null transactions gives null TransactionsXml, the resolver
                // returns an empty object, and this step sets it back to null.
                if (string.IsNullOrEmpty(src.TransactionsXml))
                    dst.DepositTransactions = null;
            });
        }

        public class DepositTransactionsXmlValueResolver : IValueResolver<UpsertDepositRequest, MapperDeposit, string>
        {
            public string Resolve(UpsertDepositRequest source, MapperDeposit destination, string destMember, ResolutionContext context)
            {
                // Null transactions stay null rather than becoming an empty XML element, which
                // lets the reverse map restore null.
                if (source.Deposit.DepositTransactions == null)
                    return null;
                else
                    return Syrator.Foundation.XmlSerializer.WriteObject("DepositTransactions", source.Deposit.DepositTransactions, SettingsHelper.WriteOptions);
            }
        }

        public class DepositTransactionsValueResolver : IValueResolver<MapperDeposit, Pos.Deposit, Pos.DataModels.DepositTransactions>
        {
            public DepositTransactions Resolve(MapperDeposit source, Pos.Deposit destination, DepositTransactions destMember, ResolutionContext context)
            {
                // The root name "DepositTransactions" must match the name used when writing, or
                // reading fails.
                if (string.IsNullOrEmpty(source.TransactionsXml))
                    return new DepositTransactions();
                else
                    return Syrator.Foundation.XmlSerializer.ReadObject<DepositTransactions>("DepositTransactions", source.TransactionsXml);
            }
        }
    }
}
