/*
 * Assigns customers to the current order and enforces loyalty-card rules along the way, builds the
 * screen's panels and background, and gates functions on master and above-store connectivity. It
 * also picks the current order or tab after login, checks item stock, claims order confirmation
 * displays, closes paid orders after tender and closes child windows on inactivity. Most public
 * and protected members report their outcome through the shared _lastFunctionResult field as well
 * as, or instead of, a return value. Server-side changes go through
 * PosWindowsClient.ClientInterface, and most act on the order returned by
 * OrderController.GetCurrent(). Every user-facing failure is shown with PosClientMessageBox before
 * the method returns.
 */
using Syrator.FeatureFlags.Abstractions;
using Microsoft.Extensions.Logging;
using Pos.Windows.Common;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.ViewModels;
using System;
using System.Linq;
using System.Windows;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, Scripting.IFunctionProvider, Scripting.IFunctionProvider2
    {
        /// <summary>
        /// Assign customer to the order
        /// </summary>
        /// <param name="order"></param>
        /// <param name="customer"></param>
        /// <param name="cardSwiped"></param>
        /// <returns></returns>
        public bool AssignCustomer(State.Order order, Customer customer, bool cardSwiped)
        {
            // Each rejected check shows a message and returns false. A false result does not
            // always mean the customer is off the order: the discount failures near the end return
            // false after the assignment has already been made.
            if (order == null)
            {
                PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
                return false;
            }
            ClientInterface clientInterface = PosWindowsClient.ClientInterface;

            if (order.Closed)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.OrderClosed);
                return false;
            }

            if (customer.IsDisabled)
            {
                PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.CustomerAccountDisabled);
                return false;
            }
            // A different customer already on the order is unassigned first, so the order never
            // holds two customers. Re-assigning the same customer is rejected as a duplicate.
            if (order.CustomerId != Guid.Empty)
            {
                if (order.CustomerId == customer.Id)
                {
                    PosClientMessageBox.Show(customer.FullName + " " + Pos.Windows.Ordering.Resources.UserMessages.AlreadyAssigned);
                    return false;
                }
                else
                {
                    try
                    {
                        // The unassign, and every later server call here, uses the id of
                        // OrderController.GetCurrent() rather than the order parameter.
                        clientInterface.UnassignCustomer(OrderController.GetCurrent().Id);
                    }
                    catch (Exceptions.ClientException ex)
                    {
                        PosClientMessageBox.Show(ex.Message);
                        return false;
                    }
                }
            }
            // Daily use limits and card enrollment only apply when the loyalty provider options
            // are SyratorLoyaltyOptions; other providers skip straight to the card checks.
            SyratorLoyaltyOptions syratorLoyaltyOptions = base.Settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;

            if (syratorLoyaltyOptions != null)
            {
                // The limit compares with >=. For example, with DailyCardUseLimit 3 and a count of
                // 3 orders for this customer, the check trips and a PIN with
                // OverrideDailyLoyaltyCardLimit permission is needed to continue.
                if (syratorLoyaltyOptions.EnforceDailyCardUseLimit && clientInterface.Orders.GetOrderCountByCustomer(customer.Id) >= syratorLoyaltyOptions.DailyCardUseLimit)
                {
                    int userId = -1;
                    if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.OverrideDailyLoyaltyCardLimit, Pos.Windows.Ordering.Resources.UserMessages.EnterManagerPINToAapprove, out userId) != CheckForPermissionResult.Success)
                    {
                        PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CustomerCouldNotBeAssignedToOrder);
                        return false;
                    }
                }

                // Enrollment is offered only when the customer has no card (LoyaltyCardId 0) and
                // at least one non-deleted loyalty card definition exists. Declining the prompt is
                // not an error; the assignment continues without a card.
                if (customer.LoyaltyCardId == 0 && clientInterface.LoyaltyCards.Values.Any(i => !i.IsDeleted))
                {
                    if (PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.NoLoyaltyCard, Enums.MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
                    {
                        EnrollNewCardWindow enrollNewCardWindow = new EnrollNewCardWindow();
                        enrollNewCardWindow.Owner = this;
                        enrollNewCardWindow.IsLoyalty = true;

                        // Cancelling the enrollment dialog aborts the whole assignment.
                        if (enrollNewCardWindow.ShowDialog().Value == false)
                        {
                            return false;
                        }
                        else
                        {
                            Customer existingCustomer = null;
                            try
                            {
                                // The entered account number is looked up centrally (forceCentral:
                                // true). If any customer already owns it, enrollment stops, so one
                                // card number is never given to two customers.
                                existingCustomer = Pos.Windows.Service.CustomerService.GetByAccountNumber(enrollNewCardWindow.AccountNumber, forceCentral: true);
                            }
                            catch (Exceptions.ClientException ex)
                            {
                                PosClientMessageBox.Show(ex.Message);
                                return false;
                            }
                            if (existingCustomer != null)
                            {
                                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CardAssignedToAnotherCustomer);
                                return false;
                            }

                            // The account number must resolve to a loyalty card definition. The
                            // customer is saved with UpdateCustomer only after both AccountNumber
                            // and LoyaltyCardId are set.
                            customer.AccountNumber = enrollNewCardWindow.AccountNumber;
                            LoyaltyCard loyaltyCard = clientInterface.LoyaltyCards.GetLoyaltyCardFromAccountNumber(customer.AccountNumber);
                            if (loyaltyCard == null)
                            {
                                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.InvalidCard);
                                return false;
                            }

                            customer.LoyaltyCardId = loyaltyCard.Id;

                            try
                            {
                                clientInterface.UpdateCustomer(customer);
                            }
                            catch (Exceptions.ClientException ex)
                            {
                                PosClientMessageBox.Show(ex.Message);
                                return false;
                            }
                        }
                    }
                }
            }

            // Check for card limitations
            LoyaltyCard card = null;
            // These card checks run for any customer with a card, whatever the loyalty provider,
            // including a card enrolled just above.
            if (customer.LoyaltyCardId != 0)
            {
                card = clientInterface.LoyaltyCards.GetById(customer.LoyaltyCardId);

                if (card == null)
                {
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.InvalidCard);
                    return false;
                }
                // Cards flagged RequireSwipeToAssociateAccount cannot be attached by manual
                // lookup. The caller must pass cardSwiped true.
                if (card.RequireSwipeToAssociateAccount && !cardSwiped)
                {
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.SwipeCard);
                    return false;
                }

                if (card.ApprovalNeeded)
                {
                    int userId = -1;
                    if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveLoyaltyCards, Pos.Windows.Ordering.Resources.UserMessages.EnterManagerPINForLoyaltyCard, out userId) != CheckForPermissionResult.Success)
                    {
                        PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CustomerCouldNotBeAssignedToOrder);
                        return false;
                    }
                }

                // For an expired card, an enrolled customer is charged the renewal item and an
                // unenrolled one the enrollment item. If that item id does not resolve to an item,
                // no fee is asked and the assignment simply proceeds.
                if (Loyalty.LoyaltyHelper.IsCardExpired(card, customer, DateTime.Today))
                {
                    int itemId;
                    string feeMessage, noBenefitsMessage;

                    if (Loyalty.LoyaltyHelper.IsCardEnrolled(card, customer))
                    {
                        itemId = card.RenewCardItemId;
                        feeMessage = Pos.Windows.Ordering.Resources.UserMessages.HasRenewalFee;
                        noBenefitsMessage = Pos.Windows.Ordering.Resources.UserMessages.NoBenefitsUntilRenewed;
                    }
                    else
                    {
                        itemId = card.EnrollCardItemId;
                        feeMessage = Pos.Windows.Ordering.Resources.UserMessages.HasEnrollmentFee;
                        noBenefitsMessage = Pos.Windows.Ordering.Resources.UserMessages.NoBenefitsUntilEnrolled;
                    }

                    Item item = clientInterface.Items.GetById(itemId);

                    if (item != null)
                    {
                        // The price is formatted with "C", the current culture's currency format,
                        // and inserted into the fee message. Answering No shows the matching
                        // no-benefits message and the customer is not assigned.
                        if (PosClientMessageBox.Show(string.Format(feeMessage, item.Price.ToString("C")) + "\n\n" + Pos.Windows.Ordering.Resources.UserMessages.WishToContinue, Enums.MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
                        {
                            int orderItemId = 0;
                            try
                            {
                                // One unit of the fee item is added at its list price with no
                                // modifiers. The first returned order-item id is kept; an empty
                                // result leaves it 0, which aborts the assignment.
                                var orderItemIds = clientInterface.OrderItems(OrderController.GetCurrent().Id, item.Id, item.Name, string.Empty, item.Price, 1, 0m, 0, new State.Ordering.OrderItemModifiers(), new State.Ordering.DeferredModifiers());

                                if (orderItemIds.Count > 0)
                                {
                                    orderItemId = orderItemIds.FirstOrDefault();
                                }
                            }
                            catch (Exceptions.ClientException ex)
                            {
                                PosClientMessageBox.Show(ex.Message);
                                return false;
                            }

                            if (orderItemId == 0)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            PosClientMessageBox.Show(noBenefitsMessage);
                            return false;
                        }
                    }
                }
            }

            try
            {
                // Records how the customer was identified: MagneticCard when the card was swiped,
                // Manual otherwise.
                var identificationMethod = cardSwiped ? Pos.State.Ordering.CustomerIdentificationMethod.MagneticCard : Pos.State.Ordering.CustomerIdentificationMethod.Manual;
                PosWindowsClient.ClientInterface.AssignCustomer(OrderController.GetCurrent().Id, customer.Id, customer.AccountNumber, identificationMethod);

                // After a successful assignment, any pending customer-information request on the
                // payment device is cancelled. The null-conditional skips this when no device
                // service is present.
                PaymentDeviceService?.CancelGetCustomerInformation(false);
            }
            catch (Exceptions.ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }

            // Success is recorded as soon as the customer is assigned. A later ApplyDiscount
            // exception sets Failure, but a denied discount approval returns false and leaves
            // Success in place.
            _lastFunctionResult = FunctionResult.Success;

            if (card != null)
            {
                // Rewards redemption and card discounts need Syrator loyalty options, and when email
                // verification is required, a verified email address. The assignment itself has
                // already succeeded.
                if (syratorLoyaltyOptions == null || syratorLoyaltyOptions.RequireEmailVerification && !customer.EmailAddressVerified) return true;

                // Reward redemption runs before the card's discounts are applied. Both are skipped
                // when there are no Syrator loyalty options, or when email verification is
                // required and the address is unverified.
                new Pos.Windows.Ordering.OperationHandlers.RedeemSyratorLoyaltyRewardsAssigningCustomerOperationHandler(customer, order, GiftCardService).Execute();

                // Discount ids that are missing or deleted are skipped silently. The first failure
                // stops the loop, so any later discounts are not applied.
                foreach (int discountId in Loyalty.LoyaltyHelper.GetCustomerCardDiscountIds(card, customer, clientInterface))
                {
                    Discount discount = clientInterface.Discounts.GetById(discountId);

                    if (discount != null && !discount.IsDeleted)
                    {
                        try
                        {
                            int userId = -1;
                            // When the discount needs no approval, userId stays -1 and that value
                            // is passed as the approving user.
                            if (discount.ApprovalNeeded && OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveDiscounts, Pos.Windows.Ordering.Resources.UserMessages.EnterManagerPINForLoyaltyCard, out userId) != CheckForPermissionResult.Success)
                            {
                                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.LoyaltyCardDiscountNotApplied);
                                return false;
                            }

                            // Zero amounts and an empty IdList are passed, with the card name as
                            // the label and LoyaltyCard as the discount source.
                            clientInterface.ApplyDiscount(
                                OrderController.GetCurrent().Id,
                                discountId,
                                0.0m,
                                0.0m,
                                new IdList { },
                                card.Name,
                                customer.Id,
                                userId,
                                discountSource: Pos.State.Ordering.DiscountSource.LoyaltyCard);
                        }
                        catch (Exceptions.ClientException ex)
                        {
                            PosClientMessageBox.Show(ex.Message);
                            _lastFunctionResult = FunctionResult.Failure;

                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the panel container from _screen. Clearing first keeps panels from stacking up
        /// on repeated binds. For each panel the order is: add to the container, build its logical
        /// tree, apply sticky buttons, then show.
        /// </summary>
        private void BindLayoutControls()
        {
            if (_screen == null) return;

            PanelContainer.Children.Clear();

            // ToArray snapshots the panel values before the loop starts.
            foreach (Panel screenPanel in _screen.Panels.Values.ToArray())
            {
                UIPanel panel = UIPanel.Create(screenPanel, this, _screen.Id, _menu, OrderController.GetCurrent());

                PanelContainer.Children.Add(panel);
                panel.BuildLogicalTree();
                SetStickyButtons(panel);
                panel.Show();
            }
        }

        /// <summary>
        /// A background image takes priority over the background colour. The using block disposes
        /// the intermediate System.Drawing bitmap once LoadBitmap has converted it for WPF.
        /// </summary>
        private void BindVisualAttributes()
        {
            if (_screen == null) return;

            if (_screen.BackgroundImage != null)
            {
                using (System.Drawing.Bitmap bm1 = _screen.BackgroundImage.ToBitmap())
                {
                    PanelContainer.Background = new System.Windows.Media.ImageBrush(Syrator.Windows.ImageHelper.LoadBitmap(bm1));
                }
            }
            else
            {
                // Only R, G and B are copied, so the background is always fully opaque.
                PanelContainer.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(_screen.BackgroundColor.R, _screen.BackgroundColor.G, _screen.BackgroundColor.B));
            }
        }

        /// <summary>
        /// Passes when this terminal is the master or has a primary connection to the master.
        /// Otherwise it warns the user, sets Failure and returns false.
        /// </summary>
        protected bool CheckFunctionMasterAccess()
        {
            if (!OrderingClient.Instance.IsMaster && !OrderingClient.Instance.PrimaryConnection.IsConnectedToMaster)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.NoConnectivityToMasterFunctionUnavailable);
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fails when the machine reports no internet connection at all. It also fails when the
        /// terminal status is Offline and the ISFS check does not pass. An online terminal with
        /// internet passes without looking at the feature flags.
        /// </summary>
        protected bool CheckAboveStoreAccessForFunctions(System.Collections.Generic.IEnumerable<string> functionFlags)
        {
            if (!CheckInternetConnection() || (Syrator.Services.ServiceProvider.Instance.ResolveInstance<Pos.Windows.Service.ITerminalStatusService>(true).CurrentStatus == Clients.ClientStatus.Offline && !CheckIsfsAccessForFunctions(functionFlags)))
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.RegisterOffline);
                _lastFunctionResult = FunctionResult.Failure;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every flag must be on, and the heartbeat must be healthy. With an empty flag list the
        /// result is just HeartbeatService.IsHealthy.
        /// </summary>
        protected bool CheckIsfsAccessForFunctions(System.Collections.Generic.IEnumerable<string> isfsFunctionFeatureFlags)
        {
            foreach (string isfsFunctionFeatureFlag in isfsFunctionFeatureFlags)
            {
                if (!this.FeatureFlagValueService.GetValue(isfsFunctionFeatureFlag))
                {
                    return false;
                }
            }
            return this.HeartbeatService.IsHealthy;
        }

        /// <summary>
        /// The connection-state flags returned through the out parameter are discarded; only the
        /// boolean result is used. The reserved argument is 0.
        /// </summary>
        private static bool CheckInternetConnection()
        {
            int Description;
            return InternetGetConnectedState(out Description, 0);
        }

        /// <summary>
        /// Chooses the current order or tab after login or a reset. A missing terminal record is
        /// treated as AutoOpenNewOrder = true.
        /// </summary>
        private void CheckCurrentOrder(bool loggingIn)
        {
            ClientInterface client = PosWindowsClient.ClientInterface;
            var terminal = (Clients.OrderingTerminal)client.Terminals.GetById(client.CurrentTerminalId);
            bool autoOpenNewOrder = terminal == null || terminal.AutoOpenNewOrder;

            // Lane is the default when the employee has no current job.
            LocationType locationType = LocationType.Lane;

            var employeeState = client.CurrentEmployeeState;

            if (employeeState != null && employeeState.CurrentJob != null)
            {
                Job job = client.CurrentEmployeeCurrentJob;
                if (job == null)
                {
                    // An employee state that names a job which cannot be resolved is treated as an
                    // error rather than defaulting to Lane.
                    throw new State.Exceptions.InvalidJobException();
                }

                locationType = job.LocationType;
            }

            if (autoOpenNewOrder)
            {
                if (locationType == LocationType.FOHServer)
                {
                    // A front-of-house server reuses the first open tab they own that is new on
                    // this terminal. A new tab is created only when none exists.
                    State.Party party = client.Parties.GetOpenPartiesOwnedByEmployee(client.CurrentEmployeeId).Where(i => i.IsTab && i.IsNew(terminal.Id)).FirstOrDefault();

                    if (party == null)
                    {
                        client.NewTab();
                    }
                    else
                    {
                        PartyController.SetCurrent(party);
                    }
                }
                else
                {
                    // If a new order cannot be opened, the oldest party on the current lane
                    // becomes current instead.
                    if (!NewOrder(true, loggingIn))
                    {
                        SetOldestPartyCurrent(client.Lanes.GetById(client.CurrentLaneId));
                    }
                }
            }
            else if (locationType == LocationType.Lane)
            {
                // With auto-open off, only Lane jobs get a current party. Other location types
                // leave the current order unchanged.
                SetOldestPartyCurrent(client.Lanes.GetById(client.CurrentLaneId));
            }
        }


        /// <summary>
        /// Ensures the item quantities for the given items is available
        /// </summary>
        /// <param name="ItemIds"></param>
        /// <returns></returns>
        private bool CheckItemsAvailability(IdList ItemIds)
        {
            // A null or empty id list counts as unavailable, so callers get false and not a
            // vacuous true.
            if (ItemIds.IsNullOrEmpty())
            {
                return false;
            }

            ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            State.Order order = OrderController.GetCurrent();

            foreach (int orderItemId in ItemIds)
            {
                // The ids are order-entry ids, not item ids. Each entry is cast to OrderItem to
                // reach its ItemId.
                State.Ordering.OrderItem orderItem = (State.Ordering.OrderItem)order.Entries.GetById(orderItemId);


                Item item = clientInterface.Items.GetById(orderItem.ItemId);

                // Unsent is the item's total unsent quantity across the whole order, so two
                // entries of the same item count together. For example, QuantityAvailable 2 with 3
                // unsent fails. The loop stops at the first item that fails.
                State.ItemState itemState = clientInterface.GetItemState(orderItem.ItemId);


                // -1 and 0 are excluded from the check, so items with either value never block
                // here. An item fails only when the unsent quantity is more than the quantity
                // available.
                if (itemState.QuantityAvailable != -1 && itemState.QuantityAvailable != 0
                    && order.GetOrderedItemQuantities(orderItem.ItemId).Unsent > itemState.QuantityAvailable)
                {
                    PosClientMessageBox.Show(item.Name + " " + Pos.Windows.Ordering.Resources.UserMessages.IsNotAvailable);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Performs checkout operations
        /// </summary>
        /// <param name="confirmCheckout">True to confirm checkout, false to skip confirmation</param>
        /// <param name="printReport">Whether to print a final receipt</param>
        /// <param name="openCashDrawer">Whether to open the cash drawer</param>
        /// <param name="checkoutType">Type of checkout</param>
        public virtual void Checkout(bool confirmCheckout, bool printReport, bool openCashDrawer, CheckoutType checkoutType)
        {
            // The base window does not support checkout; both overloads only report unsupported
            // behaviour unless a derived view overrides them.
            ReportUnsupportedBehavior();
        }

        public virtual void Checkout(string parametersText)
        {
            ReportUnsupportedBehavior();
        }

        public void TryClaimingOnlyOrderConfirmationDisplay()
        {
            // All() over an empty collection is true, so a terminal with no orders at all also
            // gets the cannot-claim message.
            var client = PosWindowsClient.ClientInterface;

            // Prevent prompting OCD selection screen if the terminal has no order
            if (client.Orders.Where(e => e.Value is State.Order).All(e => ((State.Order)e.Value).Complete))
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.CannotClaimOCDWithoutOpenOrder);
                return;
            }

            var orderConfirmationDisplays = client.GetOrderConfirmationDisplays();

            // A single display is claimed automatically only when it is unclaimed and this
            // terminal is its only claimable terminal. Otherwise control falls through to the
            // destination-based logic.
            if (orderConfirmationDisplays.Count == 1)
            {
                // There is only one OCD in the system, so lets see
                // if it can be claimed by this terminal.
                var orderConfirmationDisplay = client.GetOrderConfirmationDisplays().First();
                if (
                    orderConfirmationDisplay.ClaimedTerminalId is null && 
                    orderConfirmationDisplay.ClaimableTerminalIds.Count == 1 && 
                    orderConfirmationDisplay.ClaimableTerminalIds.Contains(client.CurrentTerminalId))
                {
                    // Claim the OCD for this register
                    Helper.ClaimOrderConfirmationDisplayHelper.ClaimOrderConfirmationDisplay(client, InStoreOrderConfirmationDisplays, orderConfirmationDisplay.Id);
                    return;
                }
            }

            var order = OrderController.GetCurrent();

            var destinationId = order.DestinationId;
            // The setting comes from the current order's destination. A missing destination list
            // or destination yields null and takes the else branch.
            var destination = client.Destinations?.GetById(destinationId)?.PromptOrderConfirmationDisplay;
            if (destination.HasValue && destination.Value == true)
            {
                // The user has elected to prompt for the OCD if it needs to be switched
                int orderConfirmationDisplayId = PromptUserForOcd();

                // 0 means no display was chosen, and the current claim is kept. Otherwise this
                // terminal's display is released before the chosen one is claimed.
                if (orderConfirmationDisplayId != 0)
                {
                    Helper.ClaimOrderConfirmationDisplayHelper.ReleaseOrderConfirmationDisplay(ClientInterface, InStoreOrderConfirmationDisplays, order, client.CurrentTerminalId);
                    Helper.ClaimOrderConfirmationDisplayHelper.ClaimOrderConfirmationDisplay(client, InStoreOrderConfirmationDisplays, orderConfirmationDisplayId);
                }
            }
            else
            {
                // Without prompting, every display listing this terminal as eligible is claimed,
                // whatever its claimed state. ToList snapshots the set before the claims change
                // it.
                foreach (var oldOcd in orderConfirmationDisplays.Where(i => i.EligibleTerminalIds.Contains(client.CurrentTerminalId)).ToList())
                {
                    Helper.ClaimOrderConfirmationDisplayHelper.ClaimOrderConfirmationDisplay(client, InStoreOrderConfirmationDisplays, oldOcd.Id);
                }
            }
        }

        /// <summary>
        /// Candidates must be unclaimed and list this terminal as both eligible and claimable. One
        /// candidate is returned without a dialog, none returns 0, and several are offered as
        /// buttons whose Tag holds the display id. Cancelling or a non-int selection returns 0.
        /// </summary>
        private int PromptUserForOcd()
        {
            int returnValue = 0;

            ClientInterface clientInterface = PosWindowsClient.ClientInterface;

            Controls.ButtonChooserDlg buttonChooserDlg = new Controls.ButtonChooserDlg();
            buttonChooserDlg.AllowMultipleSelection = false;
            buttonChooserDlg.SelectionRequired = true;
            buttonChooserDlg.ShowOKButton = true;

            buttonChooserDlg.Title = Pos.Windows.Ordering.Resources.UserMessages.SelectOcd;
            var orderConfirmationDisplaysInrange = clientInterface.GetOrderConfirmationDisplays()
                .Where(x => x.ClaimedTerminalId == null && x.EligibleTerminalIds.Contains(clientInterface.CurrentTerminalId) && x.ClaimableTerminalIds.Contains(clientInterface.CurrentTerminalId)).ToList();

            if (orderConfirmationDisplaysInrange.Count() == 1)
            {
                return orderConfirmationDisplaysInrange.FirstOrDefault().Id;
            }
            if (!orderConfirmationDisplaysInrange.Any())
            {
                return 0;
            }

            foreach (var orderConfirmationDisplay in orderConfirmationDisplaysInrange)
            {
                Controls.ButtonChoice buttonChoice = new Controls.ButtonChoice();

                buttonChoice.Label = orderConfirmationDisplay.Name;
                buttonChoice.Tag = orderConfirmationDisplay.Id;

                buttonChooserDlg.ButtonChoices.Add(buttonChoice);
            }

            if (buttonChooserDlg.Show() && buttonChooserDlg.SelectedItem != null && buttonChooserDlg.SelectedItem is int)
            {
                returnValue = (int)buttonChooserDlg.SelectedItem;
            }

            return returnValue;
        }

        /// <summary>
        /// Clears sticky selection on the selected modifier-code buttons. Buttons whose action is
        /// SetModifierAsRequired keep their selection.
        /// </summary>
        private void ClearStickyModifierCodeButtonSelections()
        {
            var listOfSelectedModifierCodesButtons = GetSelectedStickyModifierCodeButtons();
            System.Collections.Generic.List<ButtonBehavior> itemsToNotAffect = new System.Collections.Generic.List<ButtonBehavior> { ButtonBehavior.SetModifierAsRequired };

            foreach (var modifierCodeButton in listOfSelectedModifierCodesButtons)
            {
                var viewModel = (IUserDefinedButtonViewModel)modifierCodeButton.DataContext;

                if (!itemsToNotAffect.Contains(viewModel.ActionType))
                {
                    viewModel.IsStickySelected = false;
                }
            }
        }

        /// <summary>
        /// Closes the order if the "close order on tender" option is set on the lane and the order is not a future order being edited
        /// </summary>
        /// <remarks>
        /// This logic should be encapsulated in its own method since it closes the order after the tender finish event.
        /// </remarks>
        private void CloseOrderIfPossible(State.Order order)
        {
            // A future order that is being edited is never closed here, and the result is Failure.
            if (order.FutureOrder != null && order.FutureOrder.IsBeingEdited)
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            var lane = clientInterface.Lanes.GetById(order.LaneId);
            // The order closes only when its lane has CloseOrderOnTender and the balance is zero
            // or negative. For example, a balance of -2.50 (change due) closes; 0.01 does not.
            if (lane != null && lane.CloseOrderOnTender && order.Balance <= 0.0m)
            {
                // When the receipt question was already answered, the stored choices are reused
                // and the user is not prompted again. Otherwise the lane's settings decide. The
                // flag is reset after closing so the next order prompts afresh.
                if (_isPromptedForReceipt)
                {
                    this.CloseOrder(false, _printReceiptOnClose, _electronicReceiptOnClose, lane.ShowChangeDueOnClose);
                }
                else
                {
                    this.CloseOrder(lane.PromptReceiptOnClose, lane.PrintReceiptOnClose, lane.ElectronicReceiptOnClose, lane.ShowChangeDueOnClose);
                }

                _isPromptedForReceipt = false;
            }
        }

        /// <summary>
        /// Returns a task that has already finished with result true, for callers that need a Task
        /// without doing any asynchronous work.
        /// </summary>
        private System.Threading.Tasks.Task CreateCompletedTask()
        {
            var tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
            tcs.SetResult(true);
            return tcs.Task;
        }

        /// <summary>
        /// Nothing is closed while the close-drawer window is visible.
        /// </summary>
        protected void CloseChildWindows()
        {
            if (IsCloseDrawerWindowVisible())
            {
                return;
            }

            var windowIndexToStopAt = 1;

            // With a graphical customer display enabled and video support not disabled, one more
            // window is kept open so the customer display survives inactivity.
            if (PosWindowsClient.ClientInterface.Options.CustomerDisplay.Graphical.Enabled && !DisableVideoDisplaySupport)
            {
                // We do not want to allow the CFD to be closed on inactivity
                windowIndexToStopAt = 2;
            }

            // Walks the window collection backwards, because closing a window removes it from the
            // collection. For example, with 5 windows and a stop index of 2, windows 4, 3 and 2
            // are closed and windows 0 and 1 stay open.
            for (int i = Application.Current.Windows.Count - 1; i > windowIndexToStopAt - 1; i--)
            {
                Window window = Application.Current.Windows[i];

                if (window != null)
                {
                    this.Logger.LogDebug($"Inactivity:  Closing window '{window.Title} ({window.Name})'");
                    window.Close();
                    this.Logger.LogDebug("Inactivity:  Window closed");
                }
            }
        }

        public void DeselectAllItems()
        {
            // Checks both for a verified current order and for a non-null order. Either failing
            // sets Failure without a message.
            if (!VerifyCurrentOrder(showMessageWithoutOrder: false))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            var order = OrderController.GetCurrent();

            if (order == null)
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            this.OrderList?.DeselectAll();
            _lastFunctionResult = FunctionResult.Success;
        }

        public void DeselectOrderItem(int orderItemId)
        {
            if (!VerifyCurrentOrder(showMessageWithoutOrder: false))
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            var order = OrderController.GetCurrent();

            if (order == null)
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            // The id is matched against the order's entries. An id not on the order sets Failure
            // and leaves the selection unchanged.
            var orderItem = order.Entries.Items.FirstOrDefault(i => i.Id == orderItemId);

            if (orderItem == null)
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }

            this.OrderList?.DeselectOrderItem(orderItem);
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Returns true after showing the error so the caller can stop. This happens when any
        /// modifier is among the selected order entries.
        /// </summary>
        protected internal bool DisplayErrorForUnsupportedModifierBehavior()
        {
            if (OrderList.GetSelectedModifiers().Count > 0)
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.ButtonBehaviorIsNotSupportedForModifiers);
                return true;
            }

            return false;
        }

        protected internal bool DisplayErrorForDeferredModifiersOnOrder()
        {
            if(OrderList.HasDeferredModifiersOnOrder())
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.OrderContainsDeferredItems);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the whole-order check, a hit here also starts the deferred order-items flow after
        /// the message.
        /// </summary>
        protected internal bool DisplayErrorForDeferredModifiersOnSelection(State.Ordering.OrderItems selectedItems)
        {
            if (OrderList.HasDeferredModifiers(selectedItems))
            {
                PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.OrderContainsDeferredItems);
                this.RunDeferredOrderItemsFlow();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both EmployeeDiscount overloads are unsupported in this base view and only report it.
        /// </summary>
        public virtual void EmployeeDiscount(string parametersText)
        {
            this.ReportUnsupportedBehavior();
        }

        public virtual void EmployeeDiscount(EmployeeDiscountPromptType promptType, EmployeeDiscountSource discountSource)
        {
            this.ReportUnsupportedBehavior();
        }

        /// <summary>
        /// Ending a break does nothing in the base view.
        /// </summary>
        public virtual void EndBreak()
        {
        }
    }
}
