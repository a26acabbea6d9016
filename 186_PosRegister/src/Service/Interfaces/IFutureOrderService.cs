/*
 * Contract for per-register future date orders. Orders are added with the business date they were
 * created on, then read, updated, status-changed or deleted by a long order id. Queries return
 * single orders, info, timestamps, open orders, or orders within a time window filtered by status.
 * Initialize, Enable, Disable and Terminate control the service lifecycle, and ProcessEvent
 * accepts state events.
 */
using System;
using System.Collections.Generic;
using Pos.Register.Data;
using Pos.Register.Eventing;
using Pos.Register.Hosting;
using Pos.State;
using Pos.Synchronization.FutureDateOrder;
using Pos.State.Events;
using Pos.State.Ordering;

namespace Pos.Register.Service.Interfaces
{
    /// <summary>
    /// ****** Deprecated as of Version 12 ******
    /// Provides storage of offline-created future date orders on a per-register basis.
    /// </summary>
    public interface IFutureOrderService
    {
        void AddFutureDateOrder(Order order, DateTime createdBusinessDate);

        /// <summary>
        /// Same as the previous overload, except the caller supplies the modified time explicitly.
        /// </summary>
        void AddFutureDateOrder(Order order, DateTime createdBusinessDate, DateTime modifiedTime);

        void DeleteClosedFutureDateOrders();

        void DeleteFutureDateOrder(long orderId);

        void Disable();

        /// <summary>
        /// The connectionChanged argument tells the implementation whether the enable was triggered
        /// by a connection change.
        /// </summary>
        void Enable(bool connectionChanged);

        Order GetFutureDateOrder(long orderId);

        FutureOrderInfo GetFutureDateOrderInfo(long orderId);

        /// <summary>
        /// Only orders whose status appears in the statuses list and whose time falls between
        /// fromTime and toTime are requested.
        /// </summary>
        Orders GetFutureDateOrders(DateTime fromTime, DateTime toTime, List<FutureDateOrderStatus> statuses);

        FutureDateOrderTimestamps GetFutureDateOrderTimestamps();

        Orders GetOpenFutureDateOrders();

        void Initialize();

        void ProcessEvent(EventBase eventBase);

        void Terminate();

        void UpdateFutureDateOrder(Order order, DateTime modifiedTime);

        void UpdateFutureDateOrderStatus(long orderId, FutureDateOrderStatus status, DateTime modifiedTime);
    }
}
