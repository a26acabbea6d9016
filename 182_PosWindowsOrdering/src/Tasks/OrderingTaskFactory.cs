/*
 * Builds the task objects used by the ordering client and hands each one the client interface,
 * settings, print helper or prepaid-item processor it needs. One shared instance is created in the
 * static constructor from the client-wide client interface and prepaid-item processor, and is
 * exposed through Instance. The three prepaid-item methods first check both the configured
 * processor kind and the injected processor. If either check fails, they throw ClientException and
 * build no task. The other methods construct their tasks directly, and the multi-item deactivation
 * task receives the factory itself.
 */
using System.Collections.Generic;
using Payment;
using Payment.Common;
using Payment.Common.Printing;
using Pos.Hardware.Devices;
using Pos.PrepaidItems;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Resources;

namespace Pos.Windows.Ordering.Tasks
{
    public class OrderingTaskFactory : IOrderingTaskFactory
    {
        /// <summary>
        /// Runs once, before Instance is first read, so it captures whatever the client interface
        /// and processor hold at that moment.
        /// </summary>
        static OrderingTaskFactory()
        {
            _instance = new OrderingTaskFactory(PosWindowsClient.ClientInterface, OrderingClient.PrepaidItemProcessor);
        }

        public static IOrderingTaskFactory Instance
        {
            get { return _instance; }
        }

        private readonly ClientInterface _clientInterface;
        private static readonly OrderingTaskFactory _instance;
        private readonly IPrepaidItemProcessor _prepaidItemProcessor;

        /// <summary>
        /// Reads the processor kind from location settings on every call, separate from the
        /// injected implementation in _prepaidItemProcessor. The client interface must also be a
        /// LocationSettings, or this cast throws.
        /// </summary>
        private PrepaidItemProcessor PrepaidItemProcessor
        {
            get { return ((LocationSettings)_clientInterface).Options.PrepaidItem.Processor; }
        }

        private OrderingTaskFactory(ClientInterface clientInterface, IPrepaidItemProcessor prepaidItemProcessor)
        {
            _clientInterface = clientInterface.ArgumentNotNull(nameof(clientInterface));
            // A null processor is accepted here and is rejected only when a prepaid-item task is
            // requested.
            _prepaidItemProcessor = prepaidItemProcessor;
        }

        public ActivatePrepaidItemsOnOrderTask CreateActivatePrepaidItemsOnOrderTask(Order order)
        {
            EnsurePrepaidItemProcessorIsConfigured();

            return new ActivatePrepaidItemsOnOrderTask(order, _clientInterface.Settings, _prepaidItemProcessor);
        }

        public DeactivatePrepaidItemsTask CreateDeactivatePrepaidItemsTask(IEnumerable<OrderItem> orderItems)
        {
            EnsurePrepaidItemProcessorIsConfigured();

            // Unlike the single-item variant, this task gets the factory rather than the
            // processor.
            return new DeactivatePrepaidItemsTask(orderItems, this);
        }

        public DeactivatePrepaidItemTask CreateDeactivatePrepaidItemTask(OrderItem orderItem)
        {
            EnsurePrepaidItemProcessorIsConfigured();

            return new DeactivatePrepaidItemTask(orderItem, _prepaidItemProcessor);
        }

        public DispenseChangeTask CreateDispenseChangeTask(int amount)
        {
            return new DispenseChangeTask(amount);
        }

        public PrintCreditCardDraftTask CreatePrintCreditCardDraftTask(CreditCardPayment cardPayment, Order order, bool checkCeiling, int? printerId = null)
        {
            return new PrintCreditCardDraftTask(PaymentPrintHelper.Instance, order, cardPayment, checkCeiling, printerId);
        }

        public PrintGiftCardDraftTask CreatePrintGiftCardDraftTask(GiftCardPayment cardPayment, Order order, int? printerId = null)
        {
            return new PrintGiftCardDraftTask(PaymentPrintHelper.Instance, cardPayment, _clientInterface, order, printerId);
        }
        
        public SelectTenderTask CreateSelectTenderTask(string title, bool isCreditProcessorInitialized)
        {
            return new SelectTenderTask(title, isCreditProcessorInitialized);
        }

        public ValidateComboComponentSubstitutionTask CreateValidateComboComponentSubstitutionTask(Order order, OrderItems selectedOrderItems, int itemId)
        {
            return new ValidateComboComponentSubstitutionTask(_clientInterface.Settings, order, selectedOrderItems, itemId);
        }

        public ValidateDeliveryOrderAssignmentTask CreateValidateDeliveryOrderAssignmentTask(int employeeId, IEnumerable<long> orderIds)
        {
            return new ValidateDeliveryOrderAssignmentTask(_clientInterface, employeeId, orderIds);
        }

        /// <summary>
        /// Both conditions fail independently. If settings name no processor, the check fails even
        /// when an implementation was injected, and a missing implementation fails even when
        /// settings name one.
        /// </summary>
        private void EnsurePrepaidItemProcessorIsConfigured()
        {
            if (PrepaidItemProcessor == PrepaidItemProcessor.None || _prepaidItemProcessor == null)
                throw new ClientException(UserMessages.PrepaidItemProcessorConfigurationInvalid);
        }
    }
}
