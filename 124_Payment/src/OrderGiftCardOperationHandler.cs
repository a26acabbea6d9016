/*
 * Collects gift card details through a modal dialog and adds issue, reload or cash-out lines to an
 * order through the payment service redirector. Execute checks the processor setup and training
 * mode, then loops once per card. Each pass builds a fresh dialog, pre-fills the amount, cards on
 * file and card number, and shows it. It then checks the entry against the item type and any open
 * order already holding that card, and orders the card. A cancelled dialog ends the loop with
 * true. Rule failures return false, except that a multi-card issue asks for the same card again.
 * lastOrderItemId ends as the id from the last card ordered, or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration.Settings;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos;
using Pos.CompCard.Core;
using Pos.Loyalty.Fenletec;
using Pos.State;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using DataSet = Pos.State.DataSet;
using GiftCard = Pos.State.Ordering.GiftCard;
using IPaymentDeviceSettings = Syrator.Integration.Settings.IPaymentDeviceSettings;
using LocationSettings = Pos.Settings.LocationSettings;
using Order = Pos.State.Order;
using GiftProcessorOptions = Syrator.Credit.GiftProcessorOptions;

namespace Payment
{
    public class OrderGiftCardOperationHandler
    {
        private readonly sbyte _currentPerson;
        private readonly IGiftCardService _giftCardService;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
        private readonly Item _item;
        private readonly ILogger _logger;
        private readonly Order _order;
        private readonly IPaymentDeviceService _paymentDeviceService;
        private readonly IPaymentServiceRedirector _paymentServiceRedirector;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly IOrderingValidationHelper _orderingValidationHelper;
        private readonly short _quantity;
        private System.Windows.Window _ownerWindow;
        private GiftCardWindow _giftCardWindow;

        /// <summary>
        /// DataSet and Settings below present this same client interface as its data set and its
        /// location settings.
        /// </summary>
        private static Pos.Windows.ClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        private static DataSet DataSet => ClientInterface;

        protected static LocationSettings Settings => ClientInterface;

        public OrderGiftCardOperationHandler(System.Windows.Window window, Order order, Item item, short quantity,
            sbyte person, IGiftCardService giftCardService, IOrderingFunctionHelper orderingFunctionHelper, IOrderingValidationHelper orderingValidationHelper,
            IPaymentDeviceService paymentDeviceService, IPaymentServiceRedirector paymentServiceRedirector)
        {
            SetOwnerWindow(window);

            _order = order;
            _item = item;
            _quantity = quantity;
            _currentPerson = person;
            _giftCardService = giftCardService ?? throw new ArgumentNullException(nameof(giftCardService));
            // Resolved from the global service provider here; the longer constructor then replaces
            // it with the factory it is given.
            _integrationSettingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false);
            _orderingFunctionHelper = orderingFunctionHelper;
            _orderingValidationHelper = orderingValidationHelper;
            _paymentDeviceService = paymentDeviceService ?? throw new ArgumentNullException(nameof(paymentDeviceService));
            _paymentServiceRedirector = paymentServiceRedirector ?? throw new ArgumentNullException(nameof(paymentServiceRedirector));
            _logger = SetLogging();

            //this set amounts based on the gift card button item selected and the quantity of gift cards wanted
            if ((_quantity == 0) || (item.GiftCardItemType != GiftCardItemType.Issue))
            {
                // Only issue items keep their quantity; a reload or cash-out item, or a quantity
                // of 0, runs one dialog. For example, Reload with quantity 3 gives one card, while
                // Issue with 3 gives three.
                _quantity = 1;
            }
        }

        public OrderGiftCardOperationHandler(System.Windows.Window window, Order order, Item item, short quantity,
            sbyte person,IGiftCardService giftCardService, IOrderingFunctionHelper orderingFunctionHelper, IOrderingValidationHelper orderingValidationHelper,
            IPaymentDeviceService paymentDeviceService, IPaymentServiceRedirector paymentServiceRedirector, IIntegrationSettingsFactory integrationSettingsFactory)
            : this(window, order, item, quantity, person, giftCardService, orderingFunctionHelper, orderingValidationHelper, paymentDeviceService, paymentServiceRedirector)
        {
            _integrationSettingsFactory = integrationSettingsFactory;
        }

        public bool Execute(out int lastOrderItemId)
        {
            lastOrderItemId = -1;

            try
            {
                if (!Validate())
                {
                    return false;
                }

                // i counts cards actually ordered and advances only at the end of a successful
                // pass, so each continue asks for the same card again.
                var i = 0;
                decimal paymentAmount = 0.0m;

                while (i < _quantity)
                {
                    // A new window is created on every pass, so nothing entered for one card
                    // carries over to the next.
                    _giftCardWindow = GiftCardWindow();

                    if (_quantity > 1)
                    {
                        // With three cards, the second pass shows the GiftCard text, then 2, the
                        // Of text and 3.
                        SetPaymentTextOverride($"{Payment.Properties.Resources.GiftCard} {i + 1} {Payment.Properties.Resources.Of} {_quantity}");
                    }

                    // A priced item fixes the amount and locks the field; an open-priced item
                    // leaves the amount for the user to enter.
                    if (_item.Price > 0.0m)
                    {
                        SetPaymentAmount(_item.Price);
                        _giftCardWindow?.EnablePaymentAmount(false);
                    }
                    else if (paymentAmount > 0.0m)
                    {
                        SetPaymentAmount(paymentAmount);
                    }

                    _giftCardWindow?.ShowCardData();

                    var giftCardOptions =
                        _integrationSettingsFactory.GetGiftCardOptionSettings<GiftCardOptionsSettings>((Pos.Settings.ILocationSettings)Settings);
                    // Cash-out hides every amount unless the location's gift card options ask for
                    // a cash-out amount; every other case hides only the other amounts.
                    if ((_item.GiftCardItemType == GiftCardItemType.CashOut) &&
                        !giftCardOptions.PromptForCashoutAmount)
                    {
                        _giftCardWindow?.HideAllAmounts();
                    }
                    else
                    {
                        _giftCardWindow?.HideOtherAmounts();
                    }
                    // Cards on file for the order's customer; a null result becomes an empty
                    // collection so the count check needs no null test.
                    var cardsOnFile = _orderingFunctionHelper.GetCardsOnFile(_order.CustomerId,
                                          TenderType.GiftCard, CardType.None) ?? new CustomerPayments();

                    if (cardsOnFile.Count > 0)
                    {
                        SetCardsOnFile(cardsOnFile);
                    }

                    // Mamapncproxy and online providers never pre-fill the card number. Fenletec
                    // derives the gift card number from the account number; any other provider
                    // uses the account number as the card number.
                    var loyaltyProvider = _integrationSettingsFactory?.GetLoyaltyProviderName((Pos.Settings.ILocationSettings)Settings).ToLower();
                    if (!string.IsNullOrEmpty(_order.CustomerAccountNumber)
                        && loyaltyProvider != LoyaltyProvider.mamapncproxy.ToString().ToLower()
                        && loyaltyProvider != LoyaltyProvider.online.ToString().ToLower()
                        )
                    {
                        if (loyaltyProvider == LoyaltyProvider.Fenletec.ToString().ToLower())
                        {
                            SetCardNumber(GetFenletecGiftCardNumberFromAccountNumber(_order.CustomerAccountNumber));
                        }
                        else
                        {
                            SetCardNumber(_order.CustomerAccountNumber);
                        }
                    }

                    var @return = _giftCardWindow?.ShowDialog();
                    // A null window or a cancelled dialog stops the loop, and Execute then returns
                    // true with whatever lastOrderItemId earlier cards set.
                    if (!(@return ?? false))
                    {
                        break;
                    }

                    var giftCard = new GiftCard(_giftCardWindow?.CardNumber, _giftCardWindow?.ExpirationDate,
                        _giftCardWindow?.Track1Data, _giftCardWindow?.Track2Data, _giftCardWindow?.CvvData,
                        _giftCardWindow?.SecurityCode);
                    Order giftCardOrder = null;
                    // In processor-centric automatic mode no open-order lookup is made, so
                    // giftCardOrder stays null and the duplicate checks below are skipped.
                    if (GetPaymentDeviceSettings()?.GiftCardProcessingMode != GiftCardProcessingMode.ProcessorCentricAutomatic)
                    {
                        giftCardOrder = GetGiftCardOrder(giftCard.Number);
                    }

                    int lastGiftCardOrderItemId;

                    switch (_item.GiftCardItemType)
                    {
                        case GiftCardItemType.CashOut:
                            // With a null service this expression is false and cash-out goes
                            // ahead; cash-out is refused only when the processor lacks the
                            // cash-out option and the mode is not processor-centric automatic.
                            if (!_giftCardService?.HasProcessorOption(GiftProcessorOptions.CashOut) ?? false)
                            {
                                if(GetPaymentDeviceSettings()?.GiftCardProcessingMode != GiftCardProcessingMode.ProcessorCentricAutomatic)
                                {
                                    ShowMessageBox(Payment.Properties.Resources.GiftCardCashOutNotSupported);
                                    return false;
                                }
                            }
                            break;

                        case GiftCardItemType.Issue:

                            // A zero or negative amount is refused; with more than one card to
                            // issue, the same card is asked for again instead of ending the run.
                            if (_giftCardWindow?.PaymentAmount <= 0.0m)
                            {
                                ShowMessageBox(Payment.Properties.Resources.GiftCardNoValue);
                                if (_quantity > 1)
                                {
                                    continue;
                                }

                                return false;
                            }

                            if (giftCardOrder != null)
                            {
                                // The current order is recognized by reference and gets its own
                                // message; a card already on another open order names that order
                                // instead.
                                var message = ReferenceEquals(giftCardOrder, _order)
                                    ? Payment.Properties.Resources.GiftCardAlreadyIssuedThisOrder
                                    : string.Format(Payment.Properties.Resources.GiftCardAlreadyIssuedOtherOrder, ((DataSet)ClientInterface).GetOrderName(giftCardOrder.Id));
                                ShowMessageBox(message);
                                if (_quantity > 1)
                                {
                                    continue;
                                }

                                return false;
                            }
                            break;

                        case GiftCardItemType.Reload:

                            // Reload never retries, since its quantity was forced to 1, so any
                            // refusal ends Execute with false.
                            if (_giftCardWindow?.PaymentAmount <= 0.0m)
                            {
                                ShowMessageBox(Payment.Properties.Resources.ReloadGiftCardForNoValue);

                                return false;
                            }

                            if (giftCardOrder != null)
                            {
                                var message = string.Format(Payment.Properties.Resources.GiftCardIsCurrentlyBeingIssued,
                                    ReferenceEquals(giftCardOrder, _order) ? Payment.Properties.Resources.ThisOrder : string.Format(Payment.Properties.Resources.AnotherOrder, ((DataSet)ClientInterface).GetOrderName(giftCardOrder.Id)));
                                ShowMessageBox(message);

                                return false;
                            }
                            break;
                    }

                    try
                    {
                        // A null redirector gives -1, which is handled below like a failed order.
                        lastGiftCardOrderItemId = _paymentServiceRedirector?.OrderGiftCard(_order, _item, giftCard,
                                _giftCardWindow.PaymentAmount, _currentPerson) ??
                                                  -1;
                    }
                    catch (ClientException ex)
                    {
                        ShowMessageBox(ex.Message);
                        if ((_item.GiftCardItemType == GiftCardItemType.Issue) && (_quantity > 1))
                        {
                            continue;
                        }

                        return false;
                    }

                    // -1 marks a failed order: a multi-card issue retries the same card, and
                    // anything else returns false.
                    if (lastGiftCardOrderItemId == -1)
                    {
                        if ((_item.GiftCardItemType == GiftCardItemType.Issue) && (_quantity > 1))
                        {
                            continue;
                        }

                        return false;
                    }
                    else
                    {
                        // Only successful cards update the out value, so it ends as the id from
                        // the last card ordered.
                        lastOrderItemId = lastGiftCardOrderItemId;
                    }

                    i++;
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Error in OrderGiftCardOperationHandler");
                return false;
            }
        }

        /// <summary>
        /// Returns the first open order holding a non-deleted gift card entry with this number, or
        /// null; closed orders and deleted entries are ignored.
        /// </summary>
        private Order GetGiftCardOrder(string giftCardNumber)
        {
            lock (DataSet.LockObject)
            {
                var orders = DataSet.Orders.Values.Where(i => !i.Closed);

                foreach (Order order in orders)
                {
                    // SingleOrDefault throws if one order has two live entries with this number;
                    // Execute's outer catch then logs the error and returns false.
                    if (order.Entries.OfType<Pos.State.Ordering.OrderGiftCard>()
                        .SingleOrDefault(i => !i.Deleted && i.Card.Number == giftCardNumber) != null)
                    {
                        return order;
                    }
                }
            }

            return null;
        }

        private bool Validate()
        {
            // The processor configuration check applies only outside processor-centric automatic
            // mode; a null gift card service passes, because only an explicit false is rejected.
            if (GetPaymentDeviceSettings()?.GiftCardProcessingMode != GiftCardProcessingMode.ProcessorCentricAutomatic)
            {
                if (_giftCardService?.IsProcessorConfigured == false)
                {
                    ShowMessageBox(Payment.Properties.Resources.GiftCardsNotConfigured);

                    return false;
                }
            }

            // Training orders are refused in every processing mode.
            if (_order.Training)
            {
                ShowMessageBox(Payment.Properties.Resources.CannotIssueOrReloadInTrainingMode);

                return false;
            }

            return true;
        }

        protected virtual void ShowMessageBox(string message)
        {
            PosClientMessageBox.Show(message, Pos.Windows.Enums.MessageBoxIconType.Information);
        }

        protected virtual void SetOwnerWindow(System.Windows.Window window)
        {
            _ownerWindow = window;
        }

        protected virtual ILogger SetLogging()
        {
            // Called from the constructor after the fields are assigned but before the quantity
            // adjustment, so an override must not rely on the final _quantity.
            return Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoggerFactory>(true).CreateLogger(typeof(OrderGiftCardOperationHandler));
        }

        /// <summary>
        /// Called once per loop pass; Owner ties each dialog to the window given to the
        /// constructor.
        /// </summary>
        protected virtual GiftCardWindow GiftCardWindow()
        {
            return new GiftCardWindow(_giftCardService, _orderingFunctionHelper, _orderingValidationHelper, _paymentDeviceService, false)
            {
                Owner = _ownerWindow
            };
        }

        protected virtual IPaymentDeviceSettings GetPaymentDeviceSettings()
        {
            // Read on each call, so Validate and every loop pass see the current device settings.
            return PaymentDeviceHelper.PaymentDeviceSettings;
        }

        protected virtual string GetFenletecGiftCardNumberFromAccountNumber(string customerAccountNumber)
        {
            return FenletecHelper.GetGiftCardNumberFromCustomerAccountNumber(customerAccountNumber);
        }

        /// <summary>
        /// This setter and the ones below write to the window of the current pass, so they work
        /// only after GiftCardWindow has assigned _giftCardWindow.
        /// </summary>
        protected virtual void SetPaymentAmount(decimal amount)
        {
            _giftCardWindow.PaymentAmount = amount;
        }

        protected virtual void SetCardNumber(string cardNumber)
        {
            _giftCardWindow.CardNumber = cardNumber;
        }

        protected virtual void SetCardsOnFile(List<CustomerPayment> cardsOnFile)
        {
            _giftCardWindow.CardsOnFile = cardsOnFile;
        }

        protected virtual void SetPaymentTextOverride(string paymentTextoverride)
        {
            _giftCardWindow.PaymentTypeTextOverride = paymentTextoverride;
        }
    }
}
