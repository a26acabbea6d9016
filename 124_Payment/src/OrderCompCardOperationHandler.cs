/*
 * Adds a comp card activation line to an order through a modal dialog. Execute first checks that
 * the comp card service is valid, then shows the dialog. Only when the dialog returns true does
 * ApplyToOrder read the card number and amount from it and order the item through the client
 * interface. Execute returns false only for a failed validation or an exception, so a cancelled
 * dialog or a failed apply still returns true with lastOrderItemId at -1. The virtual members let
 * a subclass replace the window, the message box and the client interface.
 */
using System;
using Syrator;
using Microsoft.Extensions.Logging;
using Pos.CompCard.Core;
using Pos.CompCard.Core;
using Pos.Windows;
using IClientInterface = Pos.Windows.IClientInterface;
using Payment.Common;
using Pos.Windows.Common;
using Item = Pos.Item;
using Order = Pos.State.Order;

namespace Payment
{
    public class OrderCompCardOperationHandler
    {
        private readonly ICompCardService _compCardService;
        private readonly IOrderingFunctionHelper _orderingFunctionHelper;
        private readonly IOrderingValidationHelper _orderingValidationHelper;
        private readonly sbyte _currentPerson;
        private ILogger _logger;
        private readonly Order _order;
        private readonly Item _item;
        private System.Windows.Window _ownerWindow;
        private Common.CompCardWindow _compCardWindow;
        /// <summary>
        /// Defaults to the shared POS client; overriding it changes where ApplyToOrder sends the
        /// order line.
        /// </summary>
        protected virtual IClientInterface ClientInterface => PosWindowsClient.ClientInterface;

        public OrderCompCardOperationHandler(System.Windows.Window window, Order order, Item item, sbyte person, ICompCardService compCardService, IOrderingValidationHelper orderingValidationHelper, IOrderingFunctionHelper orderingFunctionHelper, ILoggerFactory loggerFactory)
        {
            _compCardService = compCardService ?? throw new ArgumentNullException(nameof(compCardService));
            _orderingFunctionHelper = orderingFunctionHelper;
            _orderingValidationHelper = orderingValidationHelper;
            _order = order;
            _item = item;
            _currentPerson = person;
            // A null factory leaves the logger null, which is why every log call uses ?..
            _logger = loggerFactory?.CreateLogger(typeof(OrderCompCardOperationHandler));

            SetOwnerWindow(window);
        }

        protected virtual void SetOwnerWindow(System.Windows.Window window)
        {
            _ownerWindow = window;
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

                _logger?.LogInformation("OrderCompCardOperationHandler: Valid comp card service found");
                if (OpenCompCardWindow())
                {
                    _logger?.LogInformation("OrderCompCardOperationHandler: Comp Card is valid.");
                    var result = ApplyToOrder();
                    // On success the reported id is the id of the item passed to the constructor.
                    lastOrderItemId = result ? _item.Id : -1;
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "OrderCompCardOperationHandler: Error in Execute");
                return false;
            }
        }

        protected virtual bool OpenCompCardWindow()
        {
            // The window is kept in _compCardWindow so ApplyToOrder can later read the amount and
            // card number the user entered.
            _compCardWindow = new CompCardWindow(_orderingValidationHelper, _orderingFunctionHelper)
            {
                Owner = _ownerWindow
            };
            // A dialog closed without a true result yields false, and Execute then skips
            // ApplyToOrder.
            return _compCardWindow?.ShowDialog() ?? false;
        }

        private bool ApplyToOrder()
        {
            try
            {
                // Formatted as currency with the current culture, so 25 becomes "$25.00" under
                // en-US; the same text goes into the description and into the RemainingBalance
                // field.
                var paymentAmount = _compCardWindow?.PAmount.ToString("C");
                var description = $"Comp Card Activation - {paymentAmount}";
                var otherData = new NameValuePairs();
                otherData.Add(CompCardField.CardNumber.ToString(), _compCardWindow?.CardNumber);
                otherData.Add(CompCardField.RemainingBalance.ToString(), paymentAmount);

                ClientInterface.OrderItems(_order.Id, _item.Id, description, "", 0, 1, 0, _currentPerson, new Pos.State.Ordering.OrderItemModifiers(), new Pos.State.Ordering.DeferredModifiers(), 0, 0, "", 0, otherData);
                return true;
            }
            catch (Exception ex)
            {
                // A failure here is logged and shown to the user; Execute still returns true, with
                // lastOrderItemId left at -1.
                _logger?.LogError(ex, "OrderCompCardOperationHandler: Error in ApplyToOrder");
                ShowMessageBox(ex.Message);
                return false;
            }
        }

        private bool Validate()
        {
            // When the service reports invalid settings the user is told and no dialog opens.
            if (!_compCardService.IsValid())
            {
                ShowMessageBox(Payment.Properties.Resources.CompCardSettingsNotFound);
                return false;
            }
            return true;
        }

        protected virtual void ShowMessageBox(string message)
        {
            PosClientMessageBox.Show(message, Pos.Windows.Enums.MessageBoxIconType.Information);
        }
    }
}
