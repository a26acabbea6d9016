/*
 * Reads register state from the state provider and maps it into the versioned data feed models,
 * split into order data and non-order data. Non-order sections such as cash drawers, employees,
 * items and tills each go through GetCollection, which turns a retrieval or mapping failure into a
 * null section. Because of that, one bad section does not stop GetNonOrderData from filling the
 * others. Orders are handled separately: a failed retrieval yields null, but orders that fail to
 * map are logged and left out while the rest are still returned. The business date comes straight
 * from the state provider in both results.
 */
using Microsoft.Extensions.Logging;
using Par.DalneTo.Models.Version1;
using Par.DalneTo.TerminalComponents;
using Pos.Register.DalneTo.Mappers;
using Pos.State;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PermissionOverride = Par.DalneTo.Models.Version1.PermissionOverride;
using Till = Par.DalneTo.Models.Version1.Till;

namespace Pos.Register.DalneTo
{
    using CashDrawer = Par.DalneTo.Models.Version1.CashDrawer;
    using Employee = Par.DalneTo.Models.Version1.Employee;
    using Item = Par.DalneTo.Models.Version1.Item;
    internal class InStoreDataProvider : IInStoreDataProvider
    {
        private readonly ILogger<InStoreDataProvider> _logger;
        private readonly IDalneToMapper _mapper;
        private readonly IRegisterStateProvider _stateProvider;

        [ExcludeFromCodeCoverage]
        public InStoreDataProvider(IRegisterStateProvider stateProvider, IDalneToMapper mapper, ILogger<InStoreDataProvider> logger)
        {
            _stateProvider = stateProvider ?? throw new ArgumentNullException(nameof(stateProvider));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        internal CashDrawer[]? GetCashDrawers()
        {
            return GetCollection<CashDrawer, KeyValuePair<int, CashDrawerState>, int>("cash drawer", _stateProvider.GetCashDrawerState,
                i => i.Key, _mapper.MapCashDrawer);
        }

        /// <summary>
        /// Shared retrieval and mapping for the collection sections. dataType only labels log
        /// messages, and getKey only identifies the failing item in them. The result is null when
        /// retrieval fails or when any single item fails to map. It is an empty array when the
        /// source is empty. Otherwise it is an array of the same length as the source, in
        /// enumeration order.
        /// </summary>
        private TOut[]? GetCollection<TOut, TIn, TKey>(string dataType, Func<IReadOnlyCollection<TIn>> getSourceCollection, Func<TIn, TKey> getKey, Func<TIn, TOut> mapper)
        {
            IReadOnlyCollection<TIn> collection;

            try
            {
                collection = getSourceCollection();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error retrieving {DataType} data from state provider.", dataType);
                return null;
            }

            // An empty source gives an empty array, not null, so an empty section stays
            // distinguishable from a failed one.
            if (collection.Count == 0)
            {
                return Array.Empty<TOut>();
            }

            // Sized from Count up front. Each item either maps or ends the method, so a returned
            // array has no unfilled slot.
            var items = new TOut[collection.Count];
            var index = 0;

            foreach (var item in collection)
            {
                try
                {
                    items[index++] = mapper(item);
                }
                catch (Exception e)
                {
                    // getKey may itself throw on a malformed item, so the keyed message falls back
                    // to one without the key.
                    try
                    {
                        _logger.LogError(e, "Error mapping {DataType} ID: {Key}.", dataType, getKey(item));
                    }
                    catch
                    {
                        _logger.LogError(e, "Error mapping {DataType}.", dataType);
                    }
                    // All or nothing: with three drawers and a failure on the second, the whole
                    // section is null, not a one-item array.
                    return null;
                }
            }

            return items;
        }

        internal Employee[]? GetEmployees()
        {
            return GetCollection<Employee, KeyValuePair<int, EmployeeState>, int>("employee", _stateProvider.GetEmployeeState,
                i => i.Key, _mapper.MapEmployee);
        }

        internal ExcessCashNotification[]? GetExcessCashNotifications()
        {
            // These source items have no numeric key, so the log key is the till number joined to
            // the round-trip ("O") timestamp of the prompt.
            return GetCollection<ExcessCashNotification, Syrator.InStoreDataMesh.Contracts.ExcessCashAudit.ExcessCashNotification, string>("excess cash notification", _stateProvider.GetExcessCashNotifications,
                i => $"{i.TillNumber}:{i.PromptInitiated:O}", _mapper.MapExcessCashNotification);
        }

        internal Item[]? GetItems()
        {
            return GetCollection<Item, KeyValuePair<int, ItemState>, int>("item", _stateProvider.GetItemState,
                i => i.Key, _mapper.MapItem);
        }

        [ExcludeFromCodeCoverage]
        public NonOrderData GetNonOrderData()
        {
            // Each getter handles its own errors, so a failed section is null while the others are
            // still filled.
            return new NonOrderData
            {
                BusinessDate = _stateProvider.BusinessDate,
                CashDrawers = GetCashDrawers(),
                Employees = GetEmployees(),
                ExcessCashNotifications = GetExcessCashNotifications(),
                Items = GetItems(),
                PermissionOverrides = GetPermissionOverrides(),
                Scalars = GetScalars(),
                SkimEvents = GetSkimEvents(),
                Tills = GetTills()
            };
        }

        /// <summary>
        /// effectiveLastModifiedDate is passed unchanged to the state provider's GetOrders.
        /// </summary>
        public OrderData GetOrderData(DateTimeOffset? effectiveLastModifiedDate)
        {
            IReadOnlyList<Pos.State.Order> sourceOrders;

            try
            {
                sourceOrders = _stateProvider.GetOrders(effectiveLastModifiedDate);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error retrieving orders from state provider.");
                return null;
            }

            // Example: five orders with two failing to map leave index at 3, so the array below is
            // resized to the three mapped orders.
            var destinationOrders = new Par.DalneTo.Models.Version1.Order[sourceOrders.Count];
            var index = 0;

            foreach (var sourceOrder in sourceOrders)
            {
                try
                {
                    var destinationOrder = _mapper.MapOrder(sourceOrder);
                    destinationOrders[index++] = destinationOrder;
                }
                catch (Exception e)
                {
                    // Unlike GetCollection, a mapping failure skips only this order and does not
                    // abort the batch.
                    _logger.LogError(e, "Error mapping order {OrderId}.", sourceOrder.Id);
                }
            }

            // The number of orders that were successfully mapped might be less than the number 
            // we allocated because some may not have been mapped successfully. We need to resize 
            // the array so there are no empty elements and the number of elements matches the 
            // number of orders sent in the feed.
            if (index < destinationOrders.Length)
            {
                Array.Resize(ref destinationOrders, index);
            }

            return new OrderData
            {
                BusinessDate = _stateProvider.BusinessDate,
                Orders = destinationOrders
            };
        }

        internal PermissionOverride[]? GetPermissionOverrides()
        {
            return GetCollection<PermissionOverride, Pos.State.PermissionOverride, Guid>("permission override", _stateProvider.GetPermissionOverrides,
                i => i.Id, _mapper.MapPermissionOverride);
        }

        /// <summary>
        /// Guards the state provider property read, so an exception yields a null Scalars instead
        /// of propagating.
        /// </summary>
        internal Scalars? GetScalars()
        {
            try
            {
                var scalars = new Scalars
                {
                    IsOnlineOrderingEnabled = _stateProvider.IsOnlineOrderingEnabled
                };

                return scalars;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error creating scalars.");
                return null;
            }
        }

        internal SkimEvent[]? GetSkimEvents()
        {
            return GetCollection<SkimEvent, Syrator.InStoreDataMesh.Contracts.ExcessCashAudit.SkimEvent, string>("skim event", _stateProvider.GetSkimEvents,
                i => $"{i.TillNumber}:{i.SkimTime:O}", _mapper.MapSkimEvent);
        }

        internal Till[]? GetTills()
        {
            return GetCollection<Till, KeyValuePair<int, Pos.State.Till>, int>("till", _stateProvider.GetTills,
                i => i.Key, _mapper.MapTill);
        }
    }
}
