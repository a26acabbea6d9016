using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.State;
using Pos.State.Kitchen;
using Pos.Windows;

namespace Pos.Register
{
    /// <summary>
    /// Keeps the open kitchen orders of a location that runs 24 hours (or persists its KDS orders)
    /// in PosRegister.db's KitchenOrders table, with their business date: the master's end of day
    /// saves them (the day's journal, which a restart replays, is cleared after it), and each
    /// register start hands those saved to the store as the previous days' kitchen orders.
    /// </summary>
    public class KitchenOrder24HourZalnenorService : IKitchenOrder24HourZalnenorService
    {
        private readonly IClientInterface _clientInterface;
        private readonly IRegisterKeyValueRepository<KitchenOrder24HourZalnenorModel> _repository;
        private readonly ILogger<KitchenOrder24HourZalnenorService> _logger;

        public KitchenOrder24HourZalnenorService(IClientInterface clientInterface, IRegisterKeyValueRepository<KitchenOrder24HourZalnenorModel> repository,
            ILogger<KitchenOrder24HourZalnenorService> logger)
        {
            _clientInterface = clientInterface ?? throw new ArgumentNullException(nameof(clientInterface));
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private DataSet State => (DataSet)_clientInterface.State;

        private bool IsEnabled => State.Options.System.Is24HourOperation || State.Options.System.PersistKDSOrders;

        /// <summary>
        /// Sends the saved kitchen orders to the store, which adds those its active queues don't hold.
        /// </summary>
        public void RaiseKitchenOrdersRequest()
        {
            var saved = _repository.GetAll().Where(m => m?.KitchenOrder != null).ToList();
            if (saved.Count == 0)
            {
                return;
            }

            var persisted = new PersistedKitchenOrders();
            persisted.AddRange(saved.Select(m => new PersistedKitchenOrder(m.BusinessDate, m.KitchenOrder)));
            _logger.LogInformation($"Restoring {persisted.Count} kitchen orders kept from earlier business dates.");
            _clientInterface.AddPreviousDaysKitchenOrders(persisted);
        }

        /// <summary>
        /// Replaces the saved kitchen orders with those of the state's queues not yet bumped.
        /// </summary>
        public void SaveKitchenOrders()
        {
            if (!IsEnabled)
            {
                return;
            }

            var state = State;
            _repository.DeleteAll();
            foreach (var kitchenOrder in state.GetKitchenQueueStates().SelectMany(q => q.Value.KitchenOrders.Values).Where(o => !o.IsBumped))
            {
                _repository.Insert(Guid.NewGuid(), new KitchenOrder24HourZalnenorModel(state.BusinessDate, kitchenOrder), DateTimeOffset.UtcNow, kitchenOrder.Id);
            }
        }

        public void PersistKDSOrdersOnRegisterStart()
        {
            if (IsEnabled)
            {
                RaiseKitchenOrdersRequest();
            }
        }
    }
}
