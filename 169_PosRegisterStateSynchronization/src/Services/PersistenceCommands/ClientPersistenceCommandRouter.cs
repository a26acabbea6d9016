/*
 * Dispatches each persistence command to the matching call on an in-store frontend service client.
 * Initialize must run first to create that client from the factory. RouteRequest then switches on
 * the command's CommandType and casts the command to that type's class before calling. Exceptions
 * from the call, failed casts and unknown types all reach the caller.
 */
using System;
using InStoreFrontendService.TerminalClient;
using Pos.Register.StateSynchronization.Constants;
using Pos.Register.StateSynchronization.Models.PersistenceCommands;
using Pos.Register.StateSynchronization.Services.Interfaces.PersistenceCommands;
using Pos.Windows.Service;

namespace Pos.Register.StateSynchronization.Services.PersistenceCommands
{
    /// <summary>
    /// Sends each persistence command to the in-store frontend service call of its type; a failed
    /// call throws to the job, which keeps the command stored.
    /// </summary>
    public class ClientPersistenceCommandRouter : IClientPersistenceCommanderRouter
    {
        /// <summary>
        /// Null until Initialize runs; calling Initialize again replaces it with a newly created
        /// service.
        /// </summary>
        private ITerminalInStoreFrontendService _isfs;

        public void Initialize(IInStoreFrontendServiceFactory isfsFactory)
        {
            _isfs = isfsFactory.CreateService();
        }

        public void RouteRequest(IPersistenceCommand persistenceCommand)
        {
            // Enforces the call order: routing before Initialize throws a clear error instead of a
            // NullReferenceException.
            if (_isfs == null)
            {
                throw new InvalidOperationException("The router has not been initialized.");
            }

            // Each case casts to the class paired with that type in PersistenceCommandFactory's
            // CommandClasses map; an object of another class throws InvalidCastException.
            switch (persistenceCommand.CommandType)
            {
                case CommandTypes.AddFutureDateOrderCommand:
                    _isfs.AddFutureDateOrder((AddFutureDateOrderInStoreCommand)persistenceCommand);
                    break;
                case CommandTypes.AddLoyaltyActivityForNewCardCommand:
                    _isfs.AddLoyaltyActivityForNewCard((AddLoyaltyActivityForNewCardInStoreCommand)persistenceCommand);
                    break;
                case CommandTypes.AddCustomerCommand:
                    _isfs.AddCustomer((AddNewCustomerInStoreCommand)persistenceCommand);
                    break;
                case CommandTypes.ChangesetPublishedCommand:
                    _isfs.ChangesetEventPublished((ChangesetPublishedEventCommand)persistenceCommand);
                    break;
                case CommandTypes.DeleteLoyaltyActivityForOrderCommand:
                    _isfs.DeleteLoyaltyActivityForOrder((DeleteLoyaltyActivityForOrderInStoreCommand)persistenceCommand);
                    break;
                case CommandTypes.ProcessClosedOrderForLoyaltyCommand:
                    _isfs.ProcessClosedOrderForLoyalty((ProcessClosedOrderForLoyaltyInStoreCommand)persistenceCommand);
                    break;
                // This type goes to SendEmail; every other case calls the method named after its
                // command.
                case CommandTypes.SendElectronicReceiptCommand:
                    _isfs.SendEmail((SendElectronicReceiptInStoreCommand)persistenceCommand);
                    break;
                case CommandTypes.SendOrderBumpEmailCommand:
                    _isfs.SendOrderBumpEmail((SendOrderBumpEmailInStoreCommand)persistenceCommand);
                    break;
                case CommandTypes.SetLoginCommand:
                    _isfs.SetLogin((SetLoginInStoreCommand)persistenceCommand);
                    break;
                case CommandTypes.UpdateFutureDateOrderCommand:
                    _isfs.UpdateFutureDateOrder((UpdateFutureDateOrderInStoreCommand)persistenceCommand);
                    break;
                case CommandTypes.UpdateFutureDateOrderStatusCommand:
                    _isfs.UpdateFutureDateOrderStatus((UpdateFutureDateOrderStatusInStoreCommand)persistenceCommand);
                    break;
                // A CommandTypes value with no case throws, so a new command type needs a case
                // here as well as an entry in the factory's map.
                default:
                    throw new ArgumentOutOfRangeException(nameof(persistenceCommand), persistenceCommand.CommandType, "No route for this command type.");
            }
        }
    }
}
