/*
 * Claims and releases order confirmation displays for the current terminal and drives the matching
 * in-store displays. A claim writes this terminal's id onto the result of Clone on the client's
 * display list and sends it through OrderConfirmationDisplayUtility. It then opens the in-store
 * display only if the list first returned by the client reports this terminal as the claimer. A
 * release acts only for the terminal that raised the event and only when it holds a display, and
 * is skipped when the location's single display can be claimed by this terminal alone.
 * ReleaseOrderConfirmationDisplays passes the ids to OrderConfirmationDisplayUtility.ReleaseOcds
 * and closes each in-store display that comes back unclaimed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Hardware;
using Pos.Common.Mvvm.Dispatcher;
using Pos.State.Interfaces;
using Pos.Windows.Ordering.OrderConfirmationDisplay;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Utilities;

namespace Pos.Windows.Ordering.Helper
{
    public static class ClaimOrderConfirmationDisplayHelper
    {
        public static void ClaimOrderConfirmationDisplay(IClientInterface client, List<IInStoreOrderConfirmationDisplay> inStoreOrderConfirmationDisplays, int ocdId, bool suppressServiceUpdate = false)
        {
            var latestOrderConfirmationDisplays = client.GetOrderConfirmationDisplays();
            var orderConfirmationDisplays = latestOrderConfirmationDisplays.Clone();

            // An id the client does not know ends the call with nothing claimed or sent.
            if (orderConfirmationDisplays.All(o => o.Id != ocdId))
            {
                return;
            }

            IOrderConfirmationDisplay ocd = orderConfirmationDisplays.First(o => o.Id == ocdId);

            // Claims only a display that no terminal holds and whose claimable list includes this
            // terminal; otherwise the method does nothing.
            if (!ocd.ClaimedTerminalId.HasValue && ocd.ClaimableTerminalIds.Contains(client.CurrentTerminalId))
            {
                ocd.ClaimedTerminalId = client.CurrentTerminalId;

                // With suppressServiceUpdate the claim is set only on the list from Clone and no
                // update is sent, yet the check and the display opening below still run.
                if (!suppressServiceUpdate)
                {
                    OrderConfirmationDisplayUtility.SendOcdUpdate(orderConfirmationDisplays, client);
                }

                // Reads the claim from the list first returned by the client, not the one edited
                // above, so a different terminal id there stops the display from being opened.
                var latestClaimedTerminalId = latestOrderConfirmationDisplays.First(o => o.Id == ocdId)
                    .ClaimedTerminalId;

                if (latestClaimedTerminalId != client.CurrentTerminalId)
                {
                    // Another terminal has claimed it just before we make that update therefore we should not perform any display update
                    return;
                }

                try
                {
                    // A null display list, or no in-store display with this id, skips StoreOpened
                    // without error.
                    inStoreOrderConfirmationDisplays?.Find(x => x.Id == ocd.Id)?.StoreOpened();
                }
                catch (OrderConfirmationDisplayException ex)
                {
                    // A timeout inside the display exception shows the offline message. Any other
                    // inner exception shows its own message, and with no inner exception the outer
                    // message is shown. Every case goes through DispatcherService.BeginInvoke.
                    if (ex.InnerException is TimeoutException)
                    {
                        DispatcherService.BeginInvoke(() => PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.OrderConfirmationDisplayIsOffline));
                    }
                    else if (ex.InnerException != null)
                    {
                        DispatcherService.BeginInvoke(() => PosClientMessageBox.Show(ex.InnerException.Message));
                    }
                    else
                    {
                        DispatcherService.BeginInvoke(() => PosClientMessageBox.Show(ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// True only when the location has exactly one display, this terminal holds it, and its
        /// claimable list has exactly one entry. Example: one display claimable by [5] and claimed
        /// by 5, with current terminal 5, gives true; claimable by [5, 6] gives false.
        /// </summary>
        public static bool IsLocationsOnlyOcdClaimedBySingleTerminal(IClientInterface client)
        {
            var ocds = client.GetOrderConfirmationDisplays();
            var claimedOcdsByThisTerminal = ocds.Where(o =>
                o.ClaimedTerminalId.GetValueOrDefault() == client.CurrentTerminalId &&
                o.ClaimedTerminalId.HasValue).ToList();

            if (ocds.Count == 1 && claimedOcdsByThisTerminal.Count == 1)
            {
                var claimedOcd = claimedOcdsByThisTerminal.First();
                if (claimedOcd.ClaimableTerminalIds.Count == 1)
                {
                    if (claimedOcd.ClaimedTerminalId.GetValueOrDefault() == client.CurrentTerminalId &&
                        claimedOcd.ClaimedTerminalId.HasValue)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static void ReleaseOrderConfirmationDisplay(IClientInterface client, List<IInStoreOrderConfirmationDisplay> inStoreOrderConfirmationDisplays, Pos.State.Order order, int releaseEventTerminalId, bool suppressServiceUpdate = false)
        {
            // Only the terminal that raised the release event acts on it; every other terminal
            // returns.
            if (client.CurrentTerminalId != releaseEventTerminalId)
            {
                return;
            }

            var latestOrderConfirmationDisplays = client.GetOrderConfirmationDisplays();
            if (latestOrderConfirmationDisplays.Count == 0)
            {
                return;
            }

            // Collects the ids of all displays this terminal currently holds; these are the ids
            // released below.
            var isClaimedByThisRegister = Enumerable.ToHashSet(latestOrderConfirmationDisplays.Where(o =>
                o.ClaimedTerminalId.GetValueOrDefault() == client.CurrentTerminalId &&
                o.ClaimedTerminalId.HasValue).Select(o => o.Id));

            if (!isClaimedByThisRegister.Any())
            {
                return;
            }

            // A location whose only display can be claimed by this terminal alone keeps that claim
            // instead of releasing it.
            if (IsLocationsOnlyOcdClaimedBySingleTerminal(client))
            {
                return;
            }

            ReleaseOrderConfirmationDisplays(client, inStoreOrderConfirmationDisplays, isClaimedByThisRegister, order, suppressServiceUpdate);
        }

        /// <summary>
        /// Releases OrderConfirmationDisplays, sends an update to OCDService and
        /// signals to InStoreOrderConfirmationDisplay to end the order and show store closed.
        /// Only use this method if this client should release all these OrderConfirmationDisplays.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="inStoreOrderConfirmationDisplays"></param>
        /// <param name="ocdIdsToRelease"></param>
        /// <param name="order">Order must be here for any item to display on the OrderConfirmationDisplay. If the OrderConfirmationDisplay
        /// was released because of a cancel event, the order is already removed from the list of orders and thus should not
        /// be passed in.</param>
        /// <param name="suppressServiceUpdate"></param>
        public static void ReleaseOrderConfirmationDisplays(IClientInterface client, List<IInStoreOrderConfirmationDisplay> inStoreOrderConfirmationDisplays, ISet<int> ocdIdsToRelease, Pos.State.Order order = null, bool suppressServiceUpdate = false)
        {
            // When suppressServiceUpdate is true nothing happens at all: no release is sent and no
            // in-store display is ended or closed.
            if (!suppressServiceUpdate)
            {
                foreach (var ocd in OrderConfirmationDisplayUtility.ReleaseOcds(client, ocdIdsToRelease, order))
                {
                    // Only displays that come back from ReleaseOcds with no claimed terminal are
                    // closed; any still showing a claimer are left as they are.
                    if (!ocd.ClaimedTerminalId.HasValue)
                    {
                        var inStoreOrderConfirmationDisplay = inStoreOrderConfirmationDisplays?.Find(x => x.Id == ocd.Id);
                        // EndOrder runs before StoreClosed, and only when an order was passed in
                        // and the in-store display exists.
                        if (order != null && inStoreOrderConfirmationDisplay != null)
                        {
                            inStoreOrderConfirmationDisplay.EndOrder(order);
                        }

                        if(inStoreOrderConfirmationDisplay != null) inStoreOrderConfirmationDisplay.StoreClosed(); 
                    }
                }
            }
        }

        /// <summary>
        /// True when any display is unclaimed and lists the given terminal as claimable.
        /// </summary>
        private static bool TerminalHasClaimableOrderConfirmationDisplay(IOrderConfirmationDisplays ocds, int terminalId)
        {
            return ocds.Any(ocd => !ocd.ClaimedTerminalId.HasValue && ocd.ClaimableTerminalIds.Contains(terminalId));
        }
    }
}
