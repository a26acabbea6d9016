/*
 * Snapshots live register state into report collections: future-order deposits taken today,
 * historical orders, historical parties and historical tills. Each method reads
 * PosWindowsClient.ClientInterface and enumerates its collections while holding state.LockObject.
 * Every result is a new collection, so callers work on the copy after the lock is released.
 * Training orders and parties are left out, and so is work that belongs to a future business date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Credit;
using Pos.Historical;
using Pos.Ordering;
using Pos.State;
using Pos.State.Historical;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Register.Service
{
    /// <summary>
    /// Helper methods for accessing all client data.
    /// </summary>
    public static class DataAccessHelper
    {
        /// <summary>
        /// Gets all deposits with future order dates paid today.
        /// </summary>
        /// <returns>All deposits with future order dates paid today.</returns>
        public static FutureDateOrderDeposits GetFutureDateOrderDeposits()
        {
            var state = PosWindowsClient.ClientInterface;
            var deposits = new FutureDateOrderDeposits();
            // The state collections are enumerated while holding the same lock object the other
            // methods here take.
            lock (state.LockObject)
            {
                // Only orders whose FutureOrder marks a future date are considered, and only their
                // deposits accepted on the current business date.
                foreach (var order in state.Orders.Values.Where(i => i.FutureOrder != null && i.FutureOrder.FutureDate))
                {
                    foreach (var deposit in order.Deposits.Where(i => i.BusinessDateAccepted == state.BusinessDate))
                    {
                        var merchantType = deposit.Payment.GetMerchantAccountType();

                        var merchantAccountType = MerchantAccountType.Unknown;
                        // Only Visa is carried through; any other merchant type, or no type at
                        // all, is recorded as MerchantAccountType.Unknown.
                        if (merchantType.HasValue && Equals(merchantType, MerchantAccountType.Visa))
                        {
                            merchantAccountType = MerchantAccountType.Visa;
                        }

                        // First() throws InvalidOperationException when a deposit's payment has no
                        // details; the till number and tip come from the first detail only.
                        var paymentDetail = deposit.Payment.Details.First();

                        deposits.Add(new FutureDateOrderDeposit
                                         {
                                             Amount = deposit.Amount,
                                             AuthCode = deposit.Payment.GetAuthCode(),
                                             CardNumber = deposit.Payment.GetCardNumberLast4(),
                                             CardHolderName = deposit.Payment.GetCardHolderName(),
                                             CreatedBusinessDate = deposit.BusinessDateAccepted,
                                             CreatedTime = deposit.DepositTime,
                                             EmployeeId = deposit.EmployeeId,
                                             MerchantAccountType = merchantAccountType,
                                             OrderId = order.Id,
                                             OrderTotal = order.Total,
                                             PaymentId = deposit.Payment.Id,
                                             SectionId = order.SectionId,
                                             TenderId = deposit.TenderId,
                                             TillNumber = paymentDetail.TillNumber,
                                             TipAmount = paymentDetail.TipAmount
                                         });
                    }
                }
            }
            return deposits;
        }

        /// <summary>
        /// Gets all historical orders.
        /// </summary>
        /// <returns>All historical orders.</returns>
        public static HistoricalOrders GetOrders()
        {
            var clientInterface = PosWindowsClient.ClientInterface;
            var state = PosWindowsClient.ClientInterface;
            // Historical Orders should not contain training orders
            // Historical Orders should not contain orders for future business dates
            var historicalOrders = new HistoricalOrders();
            // Training orders and orders for a future business date are skipped, per the comments
            // above; each remaining order is converted with the current location and business
            // date.
            lock (state.LockObject)
            {
                foreach (
                    var order in state.Orders.Values.Where(i => !i.Training && !state.IsOrderForFutureDate(i)))
                {
                    var historicalOrder = Pos.State.Historical.ReportHelper.ConvertOrderToHistoricalOrder(
                        state.LocationId, state.BusinessDate, order);

                    Pos.Historical.DataAccessHelper.CalculateOrderTotals(state, historicalOrder);

                    historicalOrders.Add(historicalOrder);
                }

                // A second totals pass runs over every converted order, still inside the lock;
                // clientInterface and state hold the same ClientInterface instance.
                foreach (var order in historicalOrders)
                {
                    Pos.Historical.DataAccessHelper.CalculateOrderTotals(clientInterface, order);
                }
            }

            return historicalOrders;
        }

        /// <summary>
        /// Gets all historical parties.
        /// </summary>
        /// <returns>All historical parties.</returns>
        public static HistoricalParties GetParties()
        {
            var state = PosWindowsClient.ClientInterface;

            var clientInterface = PosWindowsClient.ClientInterface;

            var historicalParties = new HistoricalParties();
            // Location-local current time, read once before the lock, is used to decide whether a
            // future order's pickup has arrived.
            var now = clientInterface.Options.Location.GetCurrentTime();
            lock (state.LockObject)
            {
                foreach (var party in state.Parties.Values.Where(i => !i.Training))
                {
                    var orders = party.Orders.Values;

                    // A party whose single order is an unpaid future order is left out while that
                    // order is for a future date or its local pickup is later than the business
                    // date or later than now. For example, a pickup at 18:00 today is left out
                    // until 18:00.
                    if (orders.Count == 1 && orders.Single().FutureOrder != null &&
                        !orders.Single().Payments.Any())
                    {
                        var futureOrder = orders.Single().FutureOrder;
                        var pickupTimeLocalTime = clientInterface.Options.Location.GetLocalTime(futureOrder.PickupTime);

                        if (state.IsOrderForFutureDate(orders.Single()))
                        {
                            continue;
                        }

                        if (pickupTimeLocalTime.Date > state.BusinessDate.Date ||
                            pickupTimeLocalTime > now)
                        {
                            continue;
                        }
                    }

                    // this can happen after a future order payment has been voided
                    if (orders.All(o => o.IsNewOrder))
                    {
                        continue;
                    }

                    historicalParties.Add(
                        Pos.State.Historical.ReportHelper.ConvertPartyToHistoricalParty(
                            state.LocationId, state.BusinessDate, party, clientInterface).HistoricalParty);
                }
            }
            return historicalParties;
        }

        /// <summary>
        /// Gets all historical tills.
        /// </summary>
        /// <returns>All historical tills.</returns>
        public static HistoricalTills GetTills()
        {
            // Every till is converted, with no filtering, using the current location and business
            // date and a true flag passed to ToHistoricalTill.
            var state = PosWindowsClient.ClientInterface;
            var historicalTills = new HistoricalTills();
            lock (state.LockObject)
            {
                historicalTills.AddRange(
                    PosWindowsClient.ClientInterface.Tills.Values.Select(
                        i => i.ToHistoricalTill(state.LocationId, state.BusinessDate, true)));
            }
            return historicalTills;
        }
    }
}
