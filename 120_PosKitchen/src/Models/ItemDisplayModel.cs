/*
 * Builds the item view models for one kitchen view and runs a timer for each item that should bump
 * itself. UpdateProperties has to run first, because it chooses the view id (primary or secondary)
 * and copies the auto-bump, modifier-consolidation and display settings from the state repository.
 * GetItemModels then reads that view's displayed orders and makes one item model per unbumped
 * item, each with a flattened modifier list, and starts a timer for each item that has none yet.
 * When a timer fires it bumps its item through the repository if auto-bump is still allowed, then
 * removes itself from the timer dictionary. Dispose stops and unhooks the timers that are still
 * pending.
 */
using Pos.Common.Mvvm.Base;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;

namespace Pos.Kitchen.Models
{
    public class ItemDisplayModel : ComputedBindableBase, IItemDisplayModel
    {
        private Color _activeViewBorderColor;
        private bool _allowAutoBump;
        private int _autoBumpSeconds;
        private bool _canConsolidateModifiers;
        private bool _isSplitScreenEnabled;

        private readonly IItemFactory _itemFactory;

        private readonly ILogger<IItemDisplayModel> _logger;

        private bool _showUnsentOrders;

        private readonly IKitchenStateRepository _stateRepository;

        private UserInputType _userInput;
        private int _viewId;

        public Color ActiveViewBorderColor
        {
            get => _activeViewBorderColor;
            private set => SetProperty(ref _activeViewBorderColor, value);
        }

        public bool AllowAutoBump
        {
            get => _allowAutoBump;
            set => SetProperty(ref _allowAutoBump, value);
        }

        public int AutoBumpSeconds
        {
            get => _autoBumpSeconds;
            set => SetProperty(ref _autoBumpSeconds, value);
        }

        /// <summary>
        /// The key is (KitchenOrderId, order item Id). An entry exists only while that item's timer
        /// is pending, and this lets repeated GetItemModels calls skip items that are already
        /// timed. The dictionary is set to null after Dispose.
        /// </summary>
        public Dictionary<(int, int), DispatcherTimer> AutoBumpTimersByKitchenOrderItems { get; private set; }

        public bool CanConsolidateModifiers
        {
            get => _canConsolidateModifiers;
            set => SetProperty(ref _canConsolidateModifiers, value);
        }

        public bool IsDisposed { get; private set; }

        public bool IsSplitScreenEnabled
        {
            get => _isSplitScreenEnabled;
            private set => SetProperty(ref _isSplitScreenEnabled, value);
        }

        public bool ShowUnsentOrders
        {
            get => _showUnsentOrders;
            set => SetProperty(ref _showUnsentOrders, value);
        }

        public UserInputType UserInput
        {
            get => _userInput;
            private set => SetProperty(ref _userInput, value);
        }

        public int ViewId
        {
            get => _viewId;
            private set => SetProperty(ref _viewId, value);
        }

        /// <summary>
        /// Only the disposing path does any work. It stops each pending timer and removes the Tick
        /// handler before dropping the dictionary, so no bump can fire after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (AutoBumpTimersByKitchenOrderItems != null)
                {
                    foreach (DispatcherTimer autoBumpTimer in AutoBumpTimersByKitchenOrderItems.Values)
                    {
                        autoBumpTimer.Stop();
                        autoBumpTimer.Tick -= AutoBumpTimerOnTick;
                    }

                    AutoBumpTimersByKitchenOrderItems.Clear();
                    AutoBumpTimersByKitchenOrderItems = null;
                }
            }
        }

        /// <summary>
        /// A second call logs an error and throws ObjectDisposedException. IsDisposed is set only
        /// after the cleanup has run.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                _logger.LogError("ItemDisplayModel object has called disposed multiple times");

                throw new ObjectDisposedException(nameof(ItemDisplayModel));
            }

            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        public ItemDisplayModel(ILogger<IItemDisplayModel> logger, IKitchenStateRepository stateRepository, IItemFactory itemFactory)
        {
            _logger = logger;
            _stateRepository = stateRepository;
            _itemFactory = itemFactory;
            AutoBumpTimersByKitchenOrderItems = new Dictionary<(int, int), DispatcherTimer>();
        }

        #region ItemDisplayModel Methods

        /// <summary>
        /// Reads orders for the current ViewId, so UpdateProperties must have set it. Each order's
        /// Items is copied with ToList before the loop runs.
        /// </summary>
        public List<IItemModel> GetItemModels()
        {
            List<IItemModel> itemModels = new List<IItemModel>();
            List<IKitchenOrder> kitchenOrders = _stateRepository.GetDisplayedKitchenViewOrders(ViewId);

            foreach (IKitchenOrder kitchenOrder in kitchenOrders)
            {
                // One factory scope is created per order, and all item models of that order share
                // it.
                var scope = _itemFactory.CreateScope();

                foreach (KitchenOrderItem orderItem in kitchenOrder.Items.ToList())
                {
                    // skip bumped items since they are shown on the bump bar instead
                    if (orderItem.IsBumped == true)
                    {
                        continue;
                    }

                    IItemModel itemModel = _itemFactory.CreateItemModel(scope, ViewId, orderItem, kitchenOrder);

                    // don't set auto-bump on recalled items
                    if (!orderItem.IsRecalled && !AutoBumpTimersByKitchenOrderItems.ContainsKey((orderItem.KitchenOrderId, orderItem.Id)))
                    {
                        // The dictionary check matters because SetAutoBump uses Dictionary.Add,
                        // which throws on a duplicate key when the same item appears again on a
                        // later refresh.
                        SetAutoBump(itemModel);
                    }

                    // Nested modifiers arrive as one flat list, and the item's editing flags are
                    // passed down to every modifier row.
                    itemModel.ItemModifierModels.AddRange(GetModifiers(orderItem.Modifiers, orderItem.IsEditing, orderItem.WasEdited));

                    itemModels.Add(itemModel);

                    _logger.LogDebug($"Kitchen - ItemDisplayModel: Created ItemModel for KitchenOrderItem {orderItem.Description}");
                }
            }

            return itemModels;
        }

        /// <summary>
        /// With ModifierCodeId 0 the result is the bare Description. With a non-zero code, an
        /// abbreviation A and a description B give "A B". A non-zero code whose abbreviation lookup
        /// returns null gives an empty string.
        /// </summary>
        public string GetModifierName(KitchenOrderItemModifier orderItemModifier)
        {
            if (orderItemModifier.ModifierCodeId != 0)
            {
                string cookAndTeamName = _stateRepository.GetModifierAbbreviation(orderItemModifier.ModifierCodeId);

                if (cookAndTeamName != null)
                {
                    return $"{cookAndTeamName} {orderItemModifier.Description}";
                }
            }
            else
            {
                return orderItemModifier.Description;
            }

            return string.Empty;
        }

        /// <summary>
        /// Recursive, and each modifier is followed at once by its own nested modifiers, so the
        /// result is a pre-order flat list. With consolidation on, modifiers that the repository
        /// marks as sub codes are moved after the rest. The rest are sorted by ModifierCodeId, and
        /// each nested level is reordered the same way.
        /// </summary>
        public List<IItemModifierModel> GetModifiers(KitchenOrderItemModifiers modifiers, bool isEditing, bool wasEdited)
        {
            List<IItemModifierModel> itemModifierModels = new List<IItemModifierModel>();

            IEnumerable<KitchenOrderItemModifier> modifiersToAdd;
            if (CanConsolidateModifiers)
            {
                var nonCookAndTeamModifiers = modifiers.Values.Where(i => !_stateRepository.IsModifierCodeForSub(i.ModifierCodeId)).OrderBy(m => m.ModifierCodeId);
                var cookAndTeamModifiers = modifiers.Values.Where(x => _stateRepository.IsModifierCodeForSub(x.ModifierCodeId));
                modifiersToAdd = nonCookAndTeamModifiers.Concat(cookAndTeamModifiers);
            }
            else
            {
                modifiersToAdd = modifiers.Values;
            }

            foreach (KitchenOrderItemModifier orderItemModifier in modifiersToAdd)
            {
                // The background color is looked up per modifier by its ItemId, not taken from the
                // parent item.
                var modifierColor = _stateRepository.GetItemBackgroundColor(orderItemModifier.ItemId);

                IItemModifierModel itemModifierModel =
                    _itemFactory.CreateItemModifierModel(ViewId, modifierColor, isEditing, wasEdited, GetModifierName(orderItemModifier));

                itemModifierModels.Add(itemModifierModel);

                if (orderItemModifier.Modifiers.Count > 0)
                {
                    itemModifierModels.AddRange(GetModifiers(orderItemModifier.Modifiers, isEditing, wasEdited));
                }
            }

            return itemModifierModels;
        }

        /// <summary>
        /// Does nothing when auto-bump is off or AutoBumpSeconds is zero or negative. With
        /// AutoBumpSeconds 90, the timer ticks after 90 seconds, and the tick handler stops it, so
        /// it bumps once. The Tag carries the two ids so the shared handler can tell which item to
        /// bump.
        /// </summary>
        private void SetAutoBump(IItemModel itemModel)
        {
            if (AllowAutoBump && (AutoBumpSeconds > 0))
            {
                DispatcherTimer autoBumpTimer = new DispatcherTimer();
                autoBumpTimer.Interval = TimeSpan.FromSeconds(AutoBumpSeconds);
                autoBumpTimer.Tag = new Tuple<int, int>(itemModel.KitchenOrderId, itemModel.OrderItemId);
                autoBumpTimer.Tick += AutoBumpTimerOnTick;

                AutoBumpTimersByKitchenOrderItems.Add((itemModel.KitchenOrderId, itemModel.OrderItemId), autoBumpTimer);
                autoBumpTimer.Start();
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread that created the timer. A Tag that is not a Tuple&lt;int,
        /// int&gt; makes the handler return at once.
        /// </summary>
        private void AutoBumpTimerOnTick(object sender, EventArgs e)
        {
            DispatcherTimer autoBumpTimer = (DispatcherTimer)sender;
            var tag = autoBumpTimer.Tag as Tuple<int, int>;

            if (tag == null)
            {
                return;
            }

            int kitchenOrderId = tag.Item1;
            int kitchenOrderItemId = tag.Item2;

            // In the rare case where the store has changed their device configuration from auto bump disabled to enabled
            // while our auto bump timer is still running, make sure the user has not yet manually bumped the kitchen order
            // item before auto bumping the item. This prevents an edge case that an item may be auto bumped after store 
            // has changed their device configuration.
            if (AllowAutoBump == true)
            {
                // ignore result which is the next kitchen order item in the KVS queue since it may have
                // been simultaneously auto-bumped by another terminal in the store
                _stateRepository.BumpOrderItem(ViewId, kitchenOrderId, kitchenOrderItemId);
            }

            // The timer is unhooked, stopped and removed whether or not the bump happened, so each
            // timer acts at most once. Removing the key lets a later GetItemModels start a fresh
            // timer if the item is still shown and not recalled.
            autoBumpTimer.Tick -= AutoBumpTimerOnTick;
            autoBumpTimer.Stop();
            AutoBumpTimersByKitchenOrderItems.Remove((kitchenOrderId, kitchenOrderItemId));
        }

        /// <summary>
        /// ViewId is assigned before the queue lookup because that lookup depends on it. New
        /// settings affect only timers created later. Running timers keep their interval but check
        /// AllowAutoBump again when they tick.
        /// </summary>
        public void UpdateProperties(bool isPrimary)
        {
            ViewId = isPrimary ? _stateRepository.PrimaryKitchenViewId : _stateRepository.SecondaryKitchenViewId;
            IKitchenViewState kitchenViewState = _stateRepository.GetKitchenViewState(isPrimary);
            KitchenQueue kitchenQueue = _stateRepository.GetKitchenQueueByViewId(ViewId);

            ActiveViewBorderColor = _stateRepository.ActiveViewBorderColor;
            AutoBumpSeconds = kitchenViewState.AutoBumpTimeIntervalInSeconds;
            AllowAutoBump = kitchenViewState.IsAutoBumpEnabled;
            ShowUnsentOrders = kitchenQueue.ShowUnsentOrders;
            CanConsolidateModifiers = _stateRepository.CanConsolidateModifiers;
            IsSplitScreenEnabled = _stateRepository.IsSplitScreenEnabled;
            UserInput = _stateRepository.UserInput;
        }

        #endregion ItemDisplayModel Methods
    }
}
