/*
 * Builds and serves the kitchen display state: Initialize must run first, because it takes the
 * shared client, creates the data-set helper and loads the views, queues and terminal ids that the
 * other methods read. InitializeViews resolves a terminal's primary and secondary views from
 * settings. The terminal state then supplies the queue in effect for each view, and the shown view
 * ids are recorded. Order lookups map each active view id back to its queue and ask the helper for
 * the orders to display. The queue and terminal lists are refilled from location settings on each
 * Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Settings;
using Pos.State.Interfaces;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Models;

namespace Pos.Windows.DataAccess.Kitchen
{
    public class StateRepositoryBase : IKitchenStateRepositoryBase
    {
        #region Fields

        /// <summary>
        /// Readonly and refilled in place rather than replaced, so the list returned by
        /// GetAllKitchenQueues reflects later Initialize calls.
        /// </summary>
        private readonly List<KitchenQueue> _activeQueues;
        /// <summary>
        /// Refilled in place like _activeQueues, so the list from GetActiveTerminalIds follows
        /// later Initialize calls.
        /// </summary>
        private readonly List<int> _activeTerminalIds;
        private DataSetHelperBase _dataSetHelper;
        private readonly ILogger<IKitchenStateRepositoryBase> _logger;
        private Settings.ILocationSettings _settings;
        protected ClientInterface Client;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Holds the primary view id first, and the secondary id only when the terminal names a
        /// secondary view whose state has a queue in effect; cleared at the start of each
        /// InitializeViews.
        /// </summary>
        public List<int> ActiveKitchenViewIds { get; private set; }

        protected State.KitchenTerminalState KitchenTerminalState { get; private set; }

        public KitchenQueue PrimaryKitchenQueue { get; protected set; }

        public KitchenView PrimaryKitchenView { get; protected set; }

        public KitchenQueue SecondaryKitchenQueue { get; protected set; }

        public KitchenView SecondaryKitchenView { get; protected set; }

        public int TerminalId { get; private set; }

        #endregion Properties

        #region Constructors

        public StateRepositoryBase(ILogger<IKitchenStateRepositoryBase> logger)
        {
            _logger = logger;
            ActiveKitchenViewIds = new List<int>();
            _activeQueues = new List<KitchenQueue>();
            _activeTerminalIds = new List<int>();
        }

        #endregion Constructors

        #region Public Methods

        public List<int> GetActiveTerminalIds()
        {
            return _activeTerminalIds;
        }

        /// <summary>
        /// Collects orders in ActiveKitchenViewIds order, primary first; each id goes through
        /// GetKitchenQueueByViewId, which throws for an id that matches neither current view.
        /// </summary>
        public List<IKitchenOrder> GetAllDisplayedKitchenOrders()
        {
            var displayKitchenOrders = new List<IKitchenOrder>();

            foreach (int kitchenViewId in ActiveKitchenViewIds)
            {
                KitchenQueue queue = GetKitchenQueueByViewId(kitchenViewId);
                displayKitchenOrders.AddRange(_dataSetHelper.GetOrdersForDisplayByQueueIndex(queue, kitchenViewId));
            }

            return displayKitchenOrders;
        }

        /// <summary>
        /// Reads straight from settings rather than the cached views, so it serves any terminal id.
        /// An unknown id or a non-kitchen terminal gives an empty list, and the secondary view is
        /// added only when split view is on and its id is positive. Each view's configured QueueId
        /// is used, not the queue in effect that InitializeViews picks.
        /// </summary>
        public List<IKitchenOrder> GetAllDisplayedKitchenOrdersByTerminal(int terminalId)
        {
            var displayKitchenOrders = new List<IKitchenOrder>();

            if (((LocationSettings)Client).Terminals.TryGetValue(terminalId, out var terminal))
            {
                if (terminal is KitchenTerminal kitchenTerminal)
                {
                    var kitchenView = ((LocationSettings)Client).KitchenViews.GetById(kitchenTerminal.PrimaryKitchenViewId);
                    var queue = ((LocationSettings)Client).KitchenQueues.GetById(kitchenView.QueueId);

                    displayKitchenOrders.AddRange(_dataSetHelper.GetOrdersForDisplayByQueueIndex(queue, kitchenView.Id));

                    if (kitchenTerminal.SplitViewOrientation == SplitViewOrientationType.None)
                    {
                        return displayKitchenOrders;
                    }

                    int? viewId = kitchenTerminal.SecondaryKitchenViewId;
                    if (viewId is null || viewId <= 0)
                    {
                        return displayKitchenOrders;
                    }

                    var secondaryView = ((LocationSettings)Client).KitchenViews.GetById((int) viewId);
                    var secondaryQueue = ((LocationSettings)Client).KitchenQueues.GetById(secondaryView.QueueId);
                    displayKitchenOrders.AddRange(_dataSetHelper.GetOrdersForDisplayByQueueIndex(secondaryQueue, secondaryView.Id));
                }
            }

            return displayKitchenOrders;
        }

        public List<KitchenQueue> GetAllKitchenQueues() => _activeQueues;

        /// <summary>
        /// Only enabled kitchen sounds are loaded; a sound that comes back null or without bytes is
        /// logged and skipped, so the result can be shorter than the enabled list.
        /// </summary>
        public List<IAudioModel> GetAudioModels()
        {
            var audioModels = new List<IAudioModel>();
            foreach (var kitchenSound in ((LocationSettings)Client).Options.Kitchen.KitchenSounds.Where(ks => ks.Enabled).ToList())
            {
                var sound = Client.GetSound(kitchenSound.SoundId, true);
                if (sound?.Bytes == null)
                {
                    _logger.LogError($"The sound with Id={kitchenSound.SoundId} is null.");
                    continue;
                }

                var audioModel = new AudioModel(kitchenSound, sound);
                audioModels.Add(audioModel);
            }

            return audioModels;
        }

        /// <summary>
        /// The primary view is checked first, so if both views share an id the primary queue is
        /// returned; the null-conditional check allows a terminal with no secondary view.
        /// </summary>
        public KitchenQueue GetKitchenQueueByViewId(int viewId)
        {
            if (PrimaryKitchenView.Id == viewId)
            {
                return PrimaryKitchenQueue;
            }

            if (SecondaryKitchenView?.Id == viewId)
            {
                return SecondaryKitchenQueue;
            }

            throw new ArgumentException($"KitchenQueue associated with KitchenViewId:{viewId} not found");
        }

        public KitchenView GetKitchenViewById(int viewId)
        {
            if (PrimaryKitchenView.Id == viewId)
            {
                return PrimaryKitchenView;
            }

            if (SecondaryKitchenView?.Id == viewId)
            {
                return SecondaryKitchenView;
            }

            throw new ArgumentException($"KitchenView associated with KitchenViewId:{viewId} not found");
        }

        /// <summary>
        /// Client and _dataSetHelper stay null until this runs, so order, queue, sound and
        /// emptiness methods depend on it being called first.
        /// </summary>
        public virtual void Initialize()
        {
            Client = PosWindowsClient.ClientInterface;
            _dataSetHelper = new DataSetHelperBase(Client);
            _settings = Client;

            // A kitchen screen loads only its own views. Other terminals load every active,
            // undeleted kitchen screen in turn, and each pass overwrites the primary and secondary
            // properties, so the last screen's views and view ids remain.
            if (Client.CurrentTerminal.TerminalType == TerminalType.Kitchen)
            {
                this.InitializeViews(Client.CurrentTerminal.Id);
            }
            else
            {
                var killtchenTerminalIds = _settings.Terminals.Values
                    .Where(t => t.Active && !t.IsDeleted && t.TerminalType == TerminalType.Kitchen)
                    .Select(t => t.Id)
                    .ToList();

                foreach (var id in killtchenTerminalIds)
                {
                    this.InitializeViews(id);
                }
            }

            // These lists come straight from location settings and do not depend on which views
            // were loaded above.
            InitializeActiveQueueList();
            InitializeActiveTerminalIdList();
        }

        private void InitializeActiveQueueList()
        {
            _activeQueues.Clear();
            _activeQueues.AddRange(((LocationSettings)this.Client).KitchenQueues.Values.ToList());
        }

        private void InitializeActiveTerminalIdList()
        {
            _activeTerminalIds.Clear();
            _activeTerminalIds.AddRange(((LocationSettings)this.Client).Terminals.Values.Where(t => t.TerminalType == TerminalType.Kitchen && t.Active).Select(t => t.Id));
        }

        private void InitializeViews(int terminalId)
        {
            ActiveKitchenViewIds.Clear();
            // The cast throws InvalidCastException if the state returned for this id is not a
            // KitchenTerminalState.
            KitchenTerminalState = (State.KitchenTerminalState)Client.GetTerminalState(terminalId);

            var kitchenTerminal = KitchenTerminalState.KitchenTerminal;
            PrimaryKitchenView = ((LocationSettings)Client).KitchenViews.GetById(kitchenTerminal.PrimaryKitchenViewId);
            // A terminal with no secondary view id passes 0 to GetById here.
            SecondaryKitchenView = ((LocationSettings)Client).KitchenViews.GetById(kitchenTerminal.SecondaryKitchenViewId.GetValueOrDefault());

            // The view states read below are taken only after the terminal state has been given
            // the views just resolved.
            KitchenTerminalState.UpdateKitchenViewStates(PrimaryKitchenView, SecondaryKitchenView);

            int primaryQueueIdInEffect = KitchenTerminalState.PrimaryKitchenViewState.QueueIdInEffect;
            PrimaryKitchenQueue = ((LocationSettings)Client).KitchenQueues.GetById(primaryQueueIdInEffect);
            ActiveKitchenViewIds.Add(kitchenTerminal.PrimaryKitchenViewId);

            int? secondaryQueueIdInEffect = KitchenTerminalState.SecondaryKitchenViewState?.QueueIdInEffect;
            // Both checks matter: the terminal may name no secondary view, or its state may have
            // none. In either case only the primary id becomes active, and SecondaryKitchenQueue
            // keeps whatever value it had before.
            if (kitchenTerminal.SecondaryKitchenViewId != null && secondaryQueueIdInEffect != null)
            {
                SecondaryKitchenQueue = ((LocationSettings)Client).KitchenQueues.GetById(secondaryQueueIdInEffect.Value);
                ActiveKitchenViewIds.Add(kitchenTerminal.SecondaryKitchenViewId.Value);
            }
        }

        /// <summary>
        /// A null queue counts as empty; otherwise a helper count of zero or less is treated as
        /// empty.
        /// </summary>
        public bool IsQueueEmpty(KitchenQueue queue)
        {
            if (queue is null) return true;
            return _dataSetHelper.GetQueueOrderCount(queue) <= 0;
        }

        /// <summary>
        /// Only TerminalId is refreshed; on a non-kitchen terminal it can differ from the terminal
        /// whose views Initialize loaded last.
        /// </summary>
        public virtual void UpdateProperties()
        {
            TerminalId = Client.CurrentTerminal.Id;
        }

        #endregion Public Methods
    }
}
