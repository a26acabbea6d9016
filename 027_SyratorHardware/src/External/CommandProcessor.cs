/*
 * Runs queued kitchen commands on one worker thread, one at a time and in arrival order, by
 * calling the matching method on the external kitchen server. Callers add commands with Enqueue
 * from any thread. The worker started in the constructor polls the shared queue, takes one command
 * under the same lock that Enqueue uses, and dispatches it by its concrete type. Terminate lets
 * the worker drain whatever is still queued before its loop ends. A command that throws is logged
 * and dropped, and the worker moves on to the next one.
 */
using Syrator.Hardware.External.Interfaces;
using Syrator.Hardware.Kitchen.External;
using Syrator.Hardware.Kitchen.External.KitchenCommands;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;

namespace Syrator.Hardware.External
{
    public class CommandProcessor : ICommandProcessor
    {
        /// <summary>
        /// May be null, since every logging call here goes through the null-conditional operator;
        /// with no logger, commands still run but nothing is recorded.
        /// </summary>
        private ILogger _logger;
        private ExternalKitchenServer _kitchen;
        /// <summary>
        /// Started in the constructor and never joined here; its IsBackground is not set, so it is
        /// a foreground thread and keeps the process alive until Terminate is called and the queue
        /// is empty.
        /// </summary>
        private Thread _workerThead;
        /// <summary>
        /// Guards _commands between caller threads in Enqueue and the worker in
        /// ProcessCommandQueue.
        /// </summary>
        private readonly object _lockObject = new object();
        private ExternalKitchenCommands _commands;
        /// <summary>
        /// Volatile so the worker's loop sees the flag written by Terminate on another thread
        /// without caching a stale false.
        /// </summary>
        private volatile bool _terminating;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandProcessor" /> class.
        /// </summary>
        /// <param name="logger">Indicates the logger.</param>
        /// <param name="kitchen">Indicates the kitchen device.</param>
        public CommandProcessor(ILogger logger, ExternalKitchenServer kitchen)
        {
            _logger = logger;
            _kitchen = kitchen;

            // The queue must exist before the thread starts, because the worker reads
            // _commands.Count as soon as it runs.
            _commands = new ExternalKitchenCommands();

            _workerThead = new Thread(new ParameterizedThreadStart(ProcessCommandQueue));
            _workerThead?.Start();
        }

        /// <summary>
        /// Add The specified command to the kitchen display queue to be sent to the external kitchen system.
        /// </summary>
        /// <param name="command">Indicates the external kitchen command queue.</param>
        public void Enqueue(global::Hardware.Kitchen.Interfaces.External.IExternalKitchenCommand command)
        {
            // Several caller threads may enqueue at once while the worker dequeues, so every
            // access that changes the queue takes this lock.
            lock (_lockObject)
            {
                // When a logger is present, a null command throws here at GetType before anything
                // is queued; with no logger the whole call, argument included, is skipped.
                _logger?.LogDebug($"CommandProcessor: Starting to enqueue {command.GetType()}.");
                _commands.Enqueue(command);
            }
        }

        /// <summary>
        /// Processes the external kitchen command queue
        /// </summary>
        /// <param name="data">Indicates the thread start data, which is not used.</param>
        public void ProcessCommandQueue(object data)
        {
            // The loop keeps running after Terminate until the queue is empty. For example, with 3
            // commands still queued when the flag is set, all 3 run before the thread exits.
            while (!_terminating || _commands.Count > 0)
            {
                // Idle polling: a command enqueued while the queue is empty waits up to about 10
                // ms before it is picked up.
                if (_commands.Count == 0)
                    Thread.Sleep(10);
                else
                {
                    ExternalKitchenCommand command = null;
                    lock (_lockObject)
                    {
                        // Only this block dequeues, so a count above zero seen just before stays
                        // true under the lock while the worker is the only consumer.
                        command = (ExternalKitchenCommand)_commands.Dequeue();
                    }

                    // The if-else chain is tested top to bottom and the first matching type wins,
                    // so a command type derived from one tested earlier would be handled by the
                    // earlier branch. A command that matches no branch is dropped without a log
                    // entry.
                    try
                    {
                        if (command is KitchenCloseOrderCommand closeOrderCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Closing Order Id = {closeOrderCommand.OrderId}");
                            _kitchen.CloseOrder(closeOrderCommand.OrderId, closeOrderCommand.Subtotal, closeOrderCommand.Tax, closeOrderCommand.Total, closeOrderCommand.Tender, closeOrderCommand.Change);
                        }
                        else if (command is KitchenDeleteItemCommand deleteItemCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Deleting Item Id = {deleteItemCommand.OrderItemId}");
                            _kitchen.DeleteItem(deleteItemCommand.OrderId, deleteItemCommand.SendNumber, deleteItemCommand.OrderItemId);
                        }
                        else if (command is KitchenDeleteItemModifierCommand deleteItemModifierCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Deleting Item Modifier Id = {deleteItemModifierCommand.OrderItemId}");
                            _kitchen.DeleteItem(deleteItemModifierCommand.OrderId, deleteItemModifierCommand.SendNumber, deleteItemModifierCommand.OrderItemId);
                        }
                        else if (command is KitchenNameOrderCommand nameOrderCommand)
                        {
                            _logger?.LogDebug($"Naming Order Id = {nameOrderCommand.OrderId} to '{nameOrderCommand.Name}'");
                            _kitchen.SetName(nameOrderCommand.OrderId, nameOrderCommand.Name);
                        }
                        else if (command is KitchenNewCourseCommand newCourseCommand)
                        {
                            // New course and new order carry the same ten fields and differ only
                            // in the server method called; neither branch logs anything.
                            _kitchen.NewCourse(newCourseCommand.OrderId, newCourseCommand.TerminalId, newCourseCommand.DestinationId, newCourseCommand.DestinationName, newCourseCommand.EmployeeId, newCourseCommand.EmployeeName, newCourseCommand.OrderName, newCourseCommand.SendNumber, newCourseCommand.Training, newCourseCommand.FutureOrderInfo);
                        }
                        else if (command is KitchenNewOrderCommand newOrderCommand)
                        {
                            _kitchen.NewOrder(newOrderCommand.OrderId, newOrderCommand.TerminalId, newOrderCommand.DestinationId, newOrderCommand.DestinationName, newOrderCommand.EmployeeId, newOrderCommand.EmployeeName, newOrderCommand.OrderName, newOrderCommand.SendNumber, newOrderCommand.Training, newOrderCommand.FutureOrderInfo);
                        }
                        else if (command is KitchenOrderDestinationCommand orderDestination)
                        {
                            _logger?.LogDebug($"Setting Destination or Order Id = {orderDestination.OrderId} to {orderDestination.DestinationName}");
                            _kitchen.SetDestination(orderDestination.OrderId, orderDestination.DestinationId, orderDestination.DestinationName);
                        }
                        else if (command is KitchenModifiedOrderChildComboItemToOrderItem modifyOrderChildComboItemToOrderItemCommand)
                        {
                            // This branch passes OrderItemId to the server. The reverse conversion
                            // below passes ItemNumber instead.
                            _logger?.LogDebug("CommandProcessor: Modifying Child Combo Item to Regular Item (Name = " + modifyOrderChildComboItemToOrderItemCommand.Description + "), " +
                            $"Item Id = {modifyOrderChildComboItemToOrderItemCommand.ItemId}");
                            _kitchen.ModifiedChildComboItemToOrderItem(modifyOrderChildComboItemToOrderItemCommand.OrderId, modifyOrderChildComboItemToOrderItemCommand.SendNumber, modifyOrderChildComboItemToOrderItemCommand.OrderItemId, modifyOrderChildComboItemToOrderItemCommand.ItemId, modifyOrderChildComboItemToOrderItemCommand.Description, modifyOrderChildComboItemToOrderItemCommand.VideoGroupId, modifyOrderChildComboItemToOrderItemCommand.RevenueCenterId, modifyOrderChildComboItemToOrderItemCommand.Seat, modifyOrderChildComboItemToOrderItemCommand.Price, modifyOrderChildComboItemToOrderItemCommand.Sort);
                        }
                        else if (command is KitchenModifiedOrderItemToChildComboItemCommand modifiedOrderItemToChildComboItemCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Adding Modified Child Combo (Name = {modifiedOrderItemToChildComboItemCommand.Description}), " +
                            $"Item Id = {modifiedOrderItemToChildComboItemCommand.ItemId} to Parent Id {modifiedOrderItemToChildComboItemCommand.ParentId}");
                            _kitchen.ModifiedOrderItemToChildComboItem(modifiedOrderItemToChildComboItemCommand.OrderId, modifiedOrderItemToChildComboItemCommand.SendNumber, modifiedOrderItemToChildComboItemCommand.ItemNumber, modifiedOrderItemToChildComboItemCommand.ParentId, modifiedOrderItemToChildComboItemCommand.ItemId, modifiedOrderItemToChildComboItemCommand.Description, modifiedOrderItemToChildComboItemCommand.VideoGroupId, modifiedOrderItemToChildComboItemCommand.RevenueCenterId, modifiedOrderItemToChildComboItemCommand.Seat, modifiedOrderItemToChildComboItemCommand.Price, modifiedOrderItemToChildComboItemCommand.Sort);
                        }
                        else if (command is KitchenModifiedOrderItemModifierCommand modifiedOrderItemModifierCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Adding Modified Modifer (Name = {modifiedOrderItemModifierCommand.Description}), " +
                            $"Item Id = {modifiedOrderItemModifierCommand.ItemId},  Modifier Code = {""}");
                            _kitchen.OrderModifiedItemModifier(modifiedOrderItemModifierCommand.OrderId, modifiedOrderItemModifierCommand.SendNumber, modifiedOrderItemModifierCommand.OrderItemModifierId, modifiedOrderItemModifierCommand.ParentId, modifiedOrderItemModifierCommand.ItemId, modifiedOrderItemModifierCommand.Description, modifiedOrderItemModifierCommand.VideoGroupId, modifiedOrderItemModifierCommand.RevenueCenterId, modifiedOrderItemModifierCommand.Seat, modifiedOrderItemModifierCommand.Price, modifiedOrderItemModifierCommand.Sort);
                        }
                        else if (command is KitchenModifyItemNoteCommand modifyItemNoteCommand)
                        {
                            _kitchen.ModifyItemNote(modifyItemNoteCommand.OrderId, modifyItemNoteCommand.SendNumber, modifyItemNoteCommand.OrderItemId, modifyItemNoteCommand.ParentId, modifyItemNoteCommand.ItemId, modifyItemNoteCommand.Description, modifyItemNoteCommand.VideoGroupId);
                        }
                        else if (command is KitchenOrderParentComboItemCommand orderParentComboItem)
                        {
                            _logger?.LogDebug($"CommandProcessor: Adding Item Id = {orderParentComboItem.OrderItemId}");
                            _kitchen.OrderParentComboItem(orderParentComboItem.OrderId, orderParentComboItem.SendNumber, orderParentComboItem.OrderItemId, orderParentComboItem.ItemId, orderParentComboItem.Description, orderParentComboItem.VideoGroupId, orderParentComboItem.RevenueCenterId, orderParentComboItem.Seat, orderParentComboItem.Price, orderParentComboItem.Sort);
                        }
                        else if (command is KitchenOrderChildComboItemCommand orderChildComboItemCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Adding Modifer (Name = {orderChildComboItemCommand.Description}), Item Id = {orderChildComboItemCommand.ItemId},  Modifier Code = {""}");
                            _kitchen.OrderChildComboItem(orderChildComboItemCommand.OrderId, orderChildComboItemCommand.SendNumber, orderChildComboItemCommand.OrderItemModifierId, orderChildComboItemCommand.ParentId, orderChildComboItemCommand.ItemId, orderChildComboItemCommand.Description, orderChildComboItemCommand.VideoGroupId, orderChildComboItemCommand.RevenueCenterId, orderChildComboItemCommand.Seat, orderChildComboItemCommand.Price, orderChildComboItemCommand.Sort);
                        }
                        else if (command is KitchenOrderItemCommand orderItemCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Adding Item Id = {orderItemCommand.OrderItemId}");
                            _kitchen.OrderItem(orderItemCommand.OrderId, orderItemCommand.SendNumber, orderItemCommand.OrderItemId, orderItemCommand.ItemId, orderItemCommand.Description, orderItemCommand.VideoGroupId, orderItemCommand.RevenueCenterId, orderItemCommand.Seat, orderItemCommand.Price, orderItemCommand.Sort);
                        }
                        else if (command is KitchenOrderItemModifierCommand orderItemModifierCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Adding Modifer (Name = {orderItemModifierCommand.Description}), Item Id = {orderItemModifierCommand.ItemId},  Modifier Code = {""}");
                            _kitchen.OrderItemModifier(orderItemModifierCommand.OrderId, orderItemModifierCommand.SendNumber, orderItemModifierCommand.OrderItemModifierId, orderItemModifierCommand.ParentId, orderItemModifierCommand.ItemId, orderItemModifierCommand.Description, orderItemModifierCommand.VideoGroupId, orderItemModifierCommand.RevenueCenterId, orderItemModifierCommand.Seat, orderItemModifierCommand.Price, orderItemModifierCommand.Sort);
                        }
                        else if (command is KitchenRemoveCheckCommand removeCheckCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Removing Check with OrderId: {removeCheckCommand.OrderId} from system.");
                            _kitchen.RemoveCheck(removeCheckCommand.OrderId);
                        }
                        else if (command is KitchenSetItemNoteCommand kitchenSetItemNoteCommand)
                        {
                            _kitchen.SetItemNote(kitchenSetItemNoteCommand.OrderId, kitchenSetItemNoteCommand.SendNumber, kitchenSetItemNoteCommand.OrderItemId, kitchenSetItemNoteCommand.ParentId, kitchenSetItemNoteCommand.ItemId, kitchenSetItemNoteCommand.Description, kitchenSetItemNoteCommand.VideoGroupId);
                        }
                        else if (command is KitchenEndOfDayCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Performing End of Day");
                            _kitchen.PerformEndOfDay();
                        }
                        else if (command is KitchenTotalOrderCommand totalCommand)
                        {
                            _logger?.LogDebug($"CommandProcessor: Order Id = {totalCommand.OrderId} Totaled; Subtotal = {totalCommand.SubTotal}, Tax = {totalCommand.Tax}, Total = {totalCommand.Total}");
                            _kitchen.TotalOrder(totalCommand.OrderId, totalCommand.SubTotal, totalCommand.Tax, totalCommand.Total);
                        }
                    }
                    catch (ExternalKitchenException ex)
                    {
                        // Both catch blocks log in the same way. The failed command is not retried
                        // or requeued, so a later command for the same order still runs.
                        LogCommandProcessingException(command, ex);
                    }
                    catch (Exception ex)
                    {
                        LogCommandProcessingException(command, ex);
                    }

                    // The pause after each command caps the rate. For example, 50 queued commands
                    // take at least 500 ms to drain, plus the time the server calls themselves
                    // take.
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        ///  Stops the thread that processes the external kitchen command queue
        /// </summary>
        public void Terminate()
        {
            // The worker finishes the current command and any still queued, then exits its loop.
            _terminating = true;
        }

        /// <summary>
        /// Builds a single error line naming the failed command and hands the exception itself to
        /// the logger, so the full exception still reaches the log.
        /// </summary>
        private void LogCommandProcessingException(ExternalKitchenCommand command, Exception exception)
        {
            // Returns without doing anything when no logger was supplied, so the message string is
            // built only when it will be used.
            if (_logger != null)
            {
                string errorMessage = string.Empty;
                // Prefers the inner exception's message when there is one. For example, if a
                // wrapper exception holds an inner exception with message "timed out", the logged
                // line ends with the command text followed by " - timed out" rather than the
                // wrapper's own message.
                if (exception.InnerException == null)
                {
                    errorMessage = "Failed processing External Kitchen Device Command: " + command.ToString() + " - " + exception.Message;
                }
                else
                {
                    errorMessage = "Failed processing External Kitchen Device Command: " + command.ToString() + " - " + exception.InnerException.Message;
                }

                _logger?.LogError(exception, errorMessage);
            }
        }
    }
}
