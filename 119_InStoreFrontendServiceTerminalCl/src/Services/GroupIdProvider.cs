/*
 * Looks up and caches a location's group id by calling GetGroupId on a terminal frontend service
 * obtained from a factory. The value sits in a static field, so one cached id serves every
 * instance in the process. Both null and Guid.Empty count as not yet cached, and GetGroupId calls
 * CacheGroupId only in that state.
 */
using System;
using InStoreFrontendService.Client.RequestHandlers;
using InStoreFrontendService.TerminalClient.RequestHandlers;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Message;

namespace InStoreFrontendService.TerminalClient.Services;

public interface IGroupIdProvider
{
  void CacheGroupId();

  Guid? GetGroupId();
}

public class GroupIdProvider : IGroupIdProvider
{
  private static Guid? _groupId;
  private readonly Func<ITerminalInStoreFrontendService> _inStoreFrontendServiceFactory;
  private readonly Guid _locationId;
  private readonly ILogger<GroupIdProvider> _logger;

  public GroupIdProvider(
    Func<ITerminalInStoreFrontendService> terminalServiceFactory,
    Guid locationId,
    ILoggerFactory loggerFactory)
  {
    _inStoreFrontendServiceFactory = terminalServiceFactory;
    _locationId = locationId;
    _logger = loggerFactory.CreateLogger<GroupIdProvider>();
  }

  public void CacheGroupId()
  {
    if (_groupId == null || _groupId == Guid.Empty)
    {
      var terminalService = _inStoreFrontendServiceFactory();
      // With no service there is no lookup, so the cache stays empty and a later call tries again.
      if (terminalService == null)
        return;

      try
      {
        var getGroupIdReply = terminalService.GetGroupId(new GetGroupIdRequest { LocationId = _locationId });
        _logger.LogInformation($"Successfully retrieved group id {getGroupIdReply.GroupId} from ISFS.");
        _groupId = getGroupIdReply.GroupId;
      }
      catch (Exception ex)
      {
        const string message = "Error getting group Id from ISFS.";
        _logger.LogError(ex, message);
      }
    }
  }

  public Guid? GetGroupId()
  {
    if (_groupId == null || _groupId == Guid.Empty)
      CacheGroupId();

    return _groupId;
  }
}
