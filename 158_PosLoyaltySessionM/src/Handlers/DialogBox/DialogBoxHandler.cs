/*
 * Drives the cashier-facing dialogs of the loyalty flow: a plain message box, a lookup prompt that
 * turns the chosen mode and typed text into a LoyaltyAccountInfo, and an offer list.
 * ShowRewardListDialog merges the customer's offers from the service with those already on the
 * order. It passes them to ShowOfferListDialog, which builds view models and shows the list, and
 * then maps the returned reference ids back to Discount objects. The owner window given at
 * construction parents the lookup and offer dialogs.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Handlers.SessionMHelpers;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace Pos.Loyalty.SessionM.Handlers.DialogBox
{
    using Discount = Pos.Loyalty.SessionM.Client.Discount;

    public class DialogBoxHandler : IDialogBoxHandler
    {
        private IOrderHelper _orderHelper;
        private IOrderingFunctionHelper _orderingFunctionHelper;
        private Window _ownerWindow;

        public DialogBoxHandler(IOrderHelper orderHelper, IOrderingFunctionHelper orderingFunctionHelper, Window ownerWindow)
        {
            _orderHelper = orderHelper;
            _orderingFunctionHelper = orderingFunctionHelper;
            _ownerWindow = ownerWindow;
        }

        public void Show(string message)
        {
            PosClientMessageBox.Show(message);
        }

        /// <summary>
        /// Returns the typed redemption code and the chosen offers. If user.offers is null, the
        /// combined list stays null and the order's offers are not added. No offers are then shown
        /// and the selection comes back empty.
        /// </summary>
        public Tuple<string, List<Discount>> ShowRewardListDialog(Pos.State.Order order, User user)
        {
            List<Discount> allOffersInPosPlusSessionM = user?.offers?.ToList();
            List<Discount> offersInPos = _orderHelper?.GetAllSessionMOffersInOrder(order);

            // Offers already on the order are appended after the customer's own, so one reference
            // id can appear twice; First below then picks the service's copy.
            allOffersInPosPlusSessionM?.AddRange(offersInPos);

            var results = ShowOfferListDialog(order, user.FullName, user.points ?? 0, allOffersInPosPlusSessionM);

            List<Discount> selectedOffers = new List<Discount>();
            string redemptionCode = results.Item1;
            List<string> selectedOfferIds = results.Item2;

            if (allOffersInPosPlusSessionM != null)
            {
                foreach (var offerId in selectedOfferIds)
                {
                    // Each selected id must match some offer in the combined list, otherwise First
                    // throws InvalidOperationException.
                    selectedOffers.Add(allOffersInPosPlusSessionM.First(o => o.reference_id == offerId));
                }
            }

            return new Tuple<string, List<Discount>>(redemptionCode, selectedOffers);
        }

        /// <summary>
        /// Returns null when the dialog is canceled or nothing was typed, and LookupHandler treats
        /// that as no lookup. An unrecognised lookup mode throws NotSupportedException, which
        /// ExceptionHandler.HandleException wraps in a LoyaltyException.
        /// </summary>
        public Core.LoyaltyAccountInfo PromptForAccountInfo()
        {
            CustomerLookupDialog d = new CustomerLookupDialog { Owner = _ownerWindow };
            d.ShowDialog();
            if (d.ViewModel.WasCanceled || string.IsNullOrEmpty(d.ViewModel.LookupText))
            {
                return null;
            }

            switch (d.ViewModel.LookupMode)
            {
                case SessionMCustomerLookupViewModel.CustomerLookupMode.LoyaltyCard:
                    return LoyaltyAccountInfo.FromAccountNumber(d.ViewModel.LookupText);

                case SessionMCustomerLookupViewModel.CustomerLookupMode.Email:
                    return LoyaltyAccountInfo.FromEmailAddress(d.ViewModel.LookupText);

                case SessionMCustomerLookupViewModel.CustomerLookupMode.Phone:
                    return LoyaltyAccountInfo.FromPhoneNumber(d.ViewModel.LookupText);

                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Pre-ticks each offer whose reference id matches a discount already on the order. Only
        /// order discounts whose ExternalLoyaltyAccount text Discount.FromString can parse into an
        /// offer take part; the rest are skipped.
        /// </summary>
        private Tuple<string, List<string>> ShowOfferListDialog(
            Pos.State.Order order, string customerDisplayName, decimal pointBalance, List<Discount> userOffers)
        {
            List<SessionMOfferViewModel> offerViewModels = new List<SessionMOfferViewModel>();

            List<Discount> orderDiscounts = new List<Discount>();
            foreach (OrderDiscount orderDiscount in order.Discounts)
            {
                Discount discount;
                if (Discount.FromString(orderDiscount.ExternalLoyaltyAccount, out discount))
                {
                    orderDiscounts.Add(discount);
                }
            }
            if (userOffers != null)
            {
                // Sorting by display name fixes the order the cashier sees, whatever order the
                // service and the order listed them in.
                foreach (var offer in userOffers.OrderBy(offer => offer.display_name))
                {
                    SessionMOfferViewModel offerViewModel = new SessionMOfferViewModel
                    {
                        Description = offer.display_name,
                        OfferReferenceId = offer.reference_id,
                        ImageUrl = offer.image_url,
                        Name = offer.display_name,
                        Type = offer.reference_id_type,
                        IsSelected = orderDiscounts.Any(data => data.reference_id == offer.reference_id)
                    };
                    offerViewModels.Add(offerViewModel);
                }
            }

            OfferListDialog offerListDialog = new OfferListDialog(
                new SessionMLoyaltyAccountViewModel{ PointBalance = pointBalance, CustomerName = customerDisplayName, Offers = offerViewModels }, _orderingFunctionHelper);
            offerListDialog.Owner = _ownerWindow;
            offerListDialog.Show();

            // The code and the selection are read from the dialog after Show returns. Item1 is the
            // typed offer code and Item2 holds the reference ids of the rewards ticked at that
            // point.
            return new Tuple<string, List<string>>(
                offerListDialog.OfferCode,
                offerListDialog.SelectedRewards.Select(i => i.OfferReferenceId).ToList());
        }


        /// <summary>
        /// Appends each offer's reference id on a new line of its display name. The Conditional
        /// attribute removes calls to this method from builds without DEBUG defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void AddDebugInfoToOfferNames(List<Discount> allOffers)
        {
            if (allOffers == null)
            {
                return;
            }
            foreach (Discount d in allOffers)
            {
                d.display_name = d.display_name + Constants.NL + d.reference_id;
            }
        }
    }
}
