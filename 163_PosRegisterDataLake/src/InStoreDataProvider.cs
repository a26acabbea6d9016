/*
 * Builds an in-store data snapshot on request. GenerateSnapshot checks the options, opens a
 * logging scope describing the request and delegates to GenerateSnapshotInternal; it logs any
 * exception as critical and then rethrows it. GenerateSnapshotInternal reads one DataSet and the
 * permission-override tracking service. It always fills the business date and the online ordering
 * flag. For each flag set in DataTypes, it then fills one section through the mapper or the
 * excess-cash audit provider, and sections whose flag is clear stay unset. Orders can be limited
 * to those changed or bumped after OrdersLastModifiedTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyratorInStoreDataMesh = Syrator.InStoreDataMesh.TerminalComponents;
using SyratorDataTracking = Pos.Register.DataTracking;
using Microsoft.Extensions.Logging;
using Pos.State;

namespace Pos.Register.DataLake
{
  /// <summary>
  /// Represents a component used to provide In-Store datasets.
  /// </summary>
  public class InStoreDataProvider : SyratorInStoreDataMesh.IInStoreDataProvider
  {
    #region Class members

    private readonly IDataSetProvider _dataSetProvider;
    private readonly ISkimExcessCashAuditProvider _excessCashAuditProvider;
    private readonly ILogger<InStoreDataProvider> _logger;
    private readonly IInStoreDataMapper _mapper;
    private readonly IPermissionOverrideTrackerProvider _permissionOverrideTrackerProvider;

    #endregion Class members

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="InStoreDataProvider"/> class.
    /// </summary>
    /// <param name="dataSetProvider"><see cref="IDataSetProvider"/> instance.</param>
    /// <param name="permissionOverrideProvider"><see cref="IPermissionOverrideTrackerProvider"/> instance.</param>
    /// <param name="excessCashAuditProvider"><see cref="ISkimExcessCashAuditProvider"/> instance.</param>
    /// <param name="mapper"><see cref="IInStoreDataMapper"/> instance.</param>
    /// <param name="logger"><see cref="ILogger"/> instance for this component.</param>
    public InStoreDataProvider(IDataSetProvider dataSetProvider, ISkimExcessCashAuditProvider excessCashAuditProvider, IInStoreDataMapper mapper, IPermissionOverrideTrackerProvider permissionOverrideProvider, ILogger<InStoreDataProvider> logger)
    {
      // All five dependencies are required; each null argument fails construction with
      // ArgumentNullException naming that parameter.
      dataSetProvider = dataSetProvider ?? throw new ArgumentNullException(nameof(dataSetProvider));
      _dataSetProvider = dataSetProvider;

      _permissionOverrideTrackerProvider = permissionOverrideProvider ?? throw new ArgumentNullException(nameof(permissionOverrideProvider));

      excessCashAuditProvider = excessCashAuditProvider ?? throw new ArgumentNullException(nameof(excessCashAuditProvider));
      _excessCashAuditProvider = excessCashAuditProvider;

      _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
      _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    #endregion Constructors

    #region Functions

    /// <inheritdoc/>
    public SyratorInStoreDataMesh.InStoreDataSnapshot GenerateSnapshot(SyratorInStoreDataMesh.InStoreDataSnapshotOptions options)
    {
      if (options == null)
        throw new ArgumentNullException(nameof(options));

      // Scope values are attached to every log entry written inside the using block, including the
      // critical one on failure.
      var logScope = new Dictionary<string, object>
      {
        ["DataTypes"] = options.DataTypes.ToString(),
      };
      if (options.OrdersLastModifiedTime.HasValue)
      {
        // The "O" round-trip format keeps full precision and the offset or kind, so the logged
        // cutoff matches the value used for filtering.
        logScope["OrdersLastModifiedTime"] = options.OrdersLastModifiedTime.Value.ToString("O");
      }

      using (_logger.BeginScope(logScope))
      {
        _logger.LogDebug("Generating in-store data snapshot.");
        try
        {
          SyratorInStoreDataMesh.InStoreDataSnapshot result = GenerateSnapshotInternal(options);
          _logger.LogDebug("In-store data snapshot generated successfully.");

          return result;
        }
        catch (Exception ex)
        {
          _logger.LogCritical(ex, "Error generating in-store data snapshot.");
          // A bare throw rethrows the original exception with its stack trace, so callers still
          // see the failure after it is logged.
          throw;
        }
      }
    }

    private SyratorInStoreDataMesh.InStoreDataSnapshot GenerateSnapshotInternal(SyratorInStoreDataMesh.InStoreDataSnapshotOptions options)
    {
      // The data set is read once, so every section of this snapshot comes from the same DataSet
      // object.
      DataSet dataSet = _dataSetProvider.GetDataSet();

      // This is fetched on every call, even when the PermissionOverrides flag is not requested.
      SyratorDataTracking.PermissionOverrides.IPermissionOverrideTrackingNotificationService permissionOverrideTrackingNotificationService = _permissionOverrideTrackerProvider.GetPermissionOverrideTrackingNotificationService();

      var snapshot = new SyratorInStoreDataMesh.InStoreDataSnapshot
      {
        BusinessDate = dataSet.BusinessDate,
        IsOnlineOrderingEnabled = dataSet.OnlineOrderingEnabled
      };

      // Each flag is tested on its own, so any combination of sections can be requested in one
      // call.
      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.CashDrawers))
      {
        snapshot.CashDrawers = _mapper.MapCashDrawers(dataSet.GetCashDrawerState());
      }

      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.Employees))
      {
        snapshot.Employees = _mapper.MapEmployees(dataSet.GetEmployeeState());
      }

      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.Items))
      {
        snapshot.Items = _mapper.MapItems(dataSet.GetItemState());
      }

      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.Orders))
      {
        // These are materialized lists; kitchenQueues is both searched by the filter below and
        // passed to MapOrders.
        var orders = dataSet.Orders.Values.ToList();
        var kitchenQueues = dataSet.GetKitchenQueueStates().Select(i => i.Value).ToList();

        // Filtering order data set - Incremental Historical Order extraction
        if (options.OrdersLastModifiedTime.HasValue)
        {
          // An order is kept if it was modified after the cutoff, if a bumped kitchen order with
          // its Id was bumped after the cutoff, or if a bumped item of such a bumped kitchen order
          // was bumped after the cutoff. A BumpTime of DateTime.MinValue means not bumped and is
          // skipped. All comparisons are strict: with a cutoff of 10:00, an order modified at
          // 09:50 whose kitchen order was bumped at 10:05 is kept, but one modified exactly at
          // 10:00 with no later bump is dropped.
          orders = orders.Where(i => i.ModifiedTime > options.OrdersLastModifiedTime.Value ||
            kitchenQueues.SelectMany(k => k.KitchenOrders.Values).Where(k => k.OrderId == i.Id && k.BumpTime != DateTime.MinValue).Any(k => k.BumpTime > options.OrdersLastModifiedTime.Value) ||
            kitchenQueues.SelectMany(k => k.KitchenOrders.Values).Where(k => k.OrderId == i.Id && k.BumpTime != DateTime.MinValue).SelectMany(k => k.Items).Where(k => k.BumpTime != DateTime.MinValue).Any(k => k.BumpTime > options.OrdersLastModifiedTime.Value)).ToList();
        }

        // Only orders are filtered; the kitchen queues are passed to MapOrders in full.
        snapshot.Orders = _mapper.MapOrders(orders, kitchenQueues);
      }

      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.Parties))
      {
        snapshot.Parties = _mapper.MapParties(dataSet.Parties.Values.ToList());
      }

      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.Tills))
      {
        snapshot.Tills = _mapper.MapTills(dataSet.Tills.Values.ToList());
      }

      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.ExcessCashNotifications))
      {
        // The count is logged before the assignment; the collection is taken from the audit
        // provider as it is, without going through the mapper.
        _logger.LogDebug($"Snapshot generated: Excess cash notification count is {_excessCashAuditProvider.ExcessCashNotifications.Count}");
        snapshot.ExcessCashNotifications = _excessCashAuditProvider.ExcessCashNotifications;
      }

      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.SkimEvents))
      {
        // Skim events are also taken directly from the audit provider, with no mapping step.
        _logger.LogDebug($"Snapshot generated: SkimEvents count is {_excessCashAuditProvider.SkimEvents.Count}");
        snapshot.SkimEvents = _excessCashAuditProvider.SkimEvents;
      }

      if (options.DataTypes.HasFlag(SyratorInStoreDataMesh.InStoreDataTypes.PermissionOverrides))
      {
        // The count is read from the tracking service's collection before that collection is
        // mapped into contract objects.
        _logger.LogDebug($"Snapshot generated: PermissionOverride count is {permissionOverrideTrackingNotificationService.PermissionOverrides.Count}");
        snapshot.PermissionOverrides = _mapper.MapPermissionOverrides(permissionOverrideTrackingNotificationService.PermissionOverrides);
      }

      return snapshot;
    }
    #endregion Methods
  }
}
