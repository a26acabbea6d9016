/*
 * Wraps AutoMapper behind IMapper. The constructor builds one MapperConfiguration from a fixed set
 * of profiles and creates the mapper from it once, and Map<T> forwards each call to that mapper.
 */
using AutoMapper;
using InStoreFrontendService.TerminalClient.Mapping;
using Microsoft.Extensions.Logging;

namespace InStoreFrontendService.TerminalClient.Services;

public class SyratorMapper : IMapper
{
  private readonly AutoMapper.IMapper _mapper;

  public SyratorMapper(ILogger logger)
  {
    MapperConfiguration = new MapperConfiguration(
      cfg =>
      {
        // With null collections allowed, a null source collection maps to null rather than to an
        // empty collection.
        cfg.AllowNullCollections = true;
        cfg.AddProfile<CardAuditProfile>();
        cfg.AddProfile<CreditCardAuditProfile>();
        cfg.AddProfile<GiftCardAuditProfile>();
        cfg.AddProfile<HouseAccountProfile>();
        cfg.AddProfile<MediaProfile>();
        cfg.AddProfile<GroupDomainProfile>();
        cfg.AddProfile<CustomerProfile>();
        cfg.AddProfile<GroupLocationProfile>();
        cfg.AddProfile<LaborProfile>();
        cfg.AddProfile<LoyaltyProfile>();
        cfg.AddProfile<DepositProfile>();
        cfg.AddProfile<SingleUsePromotionProfile>();
        cfg.AddProfile<JournalProfile>();
        cfg.AddProfile<StateProfile>();
        cfg.AddProfile<TerminalProfile>();
        cfg.AddProfile<DataSynchronizationProfile>();
        cfg.AddProfile<SessionProfile>();
        cfg.AddProfile<ChangesetProfile>();
        // Added as an instance so the constructor's logger can be passed in, while the other
        // profiles are added by type.
        cfg.AddProfile(new EmployeeDataProfile(logger));
        cfg.AddProfile<EmployeeSnapshotProfile>();
        cfg.AddProfile<ShiftProfile>();
        cfg.AddProfile<MessageProfile>();
      });

    _mapper = MapperConfiguration.CreateMapper();
  }

  public MapperConfiguration MapperConfiguration { get; }

  public T Map<T>(object source)
  {
    // The source is passed as object, so AutoMapper picks the map from the source's runtime type.
    return _mapper.Map<T>(source);
  }
}
