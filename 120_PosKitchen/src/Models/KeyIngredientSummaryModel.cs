/*
 * Counts key ingredients across every displayed kitchen order and holds the grid's layout and
 * color settings. UpdateProperties copies layout and colors from the state repository. Update
 * replaces the cell models with the repository's list and fills their counts. The counting first
 * finds which configured item ids appear in the displayed orders, on items or on nested modifiers
 * at any depth. It then asks the repository for those ids' quantities across the distinct order
 * ids and adds Quantity times quantity into each cell's Count.
 */
using Syrator.Collections.Generic;
using Pos.Common.Mvvm.Base;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Pos.Kitchen.Models
{
    public class KeyIngredientSummaryModel : ComputedBindableBase, IKeyIngredientSummaryModel, IDisposable
    {
        private Color _cellBorderColor;
        private int _columnCount;
        private Color _countBackgroundColor;
        private Color _countTextColor;
        private KeyIngredientLocations _displayLocations;
        private Color _displayTextBackgroundColor;
        private Color _displayTextColor;

        private bool _isDisposed;

        private List<IKeyIngredientModel> _keyIngredientModels;

        private readonly ILogger<IKeyIngredientSummaryModel> _logger;

        private int _rowCount;

        private bool _showZeroCount;

        private double _sizePercentage;

        private readonly IKitchenStateRepository _stateRepository;

        private int _textHeightPercentage;

        public Color CellBorderColor
        {
            get => _cellBorderColor;
            set => SetProperty(ref _cellBorderColor, value);
        }

        public int ColumnCount
        {
            get => _columnCount;
            set => SetProperty(ref _columnCount, value);
        }

        public Color CountBackgroundColor
        {
            get => _countBackgroundColor;
            set => SetProperty(ref _countBackgroundColor, value);
        }

        public Color CountTextColor
        {
            get => _countTextColor;
            set => SetProperty(ref _countTextColor, value);
        }

        public KeyIngredientLocations DisplayLocation
        {
            get => _displayLocations;
            set => SetProperty(ref _displayLocations, value);
        }

        public Color DisplayTextBackgroundColor
        {
            get => _displayTextBackgroundColor;
            set => SetProperty(ref _displayTextBackgroundColor, value);
        }

        public Color DisplayTextColor
        {
            get => _displayTextColor;
            set => SetProperty(ref _displayTextColor, value);
        }

        public List<IKeyIngredientModel> KeyIngredientModels
        {
            get => _keyIngredientModels;
            set => SetProperty(ref _keyIngredientModels, value);
        }

        public int RowCount
        {
            get => _rowCount;
            set => SetProperty(ref _rowCount, value);
        }

        public bool ShowZeroCount
        {
            get => _showZeroCount;
            set => SetProperty(ref _showZeroCount, value);
        }

        public double SizePercent
        {
            get => _sizePercentage;
            set => SetProperty(ref _sizePercentage, value);
        }

        public int TextHeightPercent
        {
            get => _textHeightPercentage;
            set => SetProperty(ref _textHeightPercentage, value);
        }

        public KeyIngredientSummaryModel(ILogger<IKeyIngredientSummaryModel> logger, IKitchenStateRepository stateRepository)
        {
            _logger = logger;
            _stateRepository = stateRepository;

            KeyIngredientModels = new List<IKeyIngredientModel>();
        }

        /// <summary>
        /// Each cell model is cast to IDisposable, so every cell in the list must implement it. The
        /// list is cleared but not set to null.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (KeyIngredientModels != null)
                {
                    foreach (IKeyIngredientModel keyIngredientModel in KeyIngredientModels)
                        ((IDisposable)keyIngredientModel).Dispose();

                    KeyIngredientModels.Clear();
                }
            }
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                _logger.LogError("KeyIngredientSummaryModel object has called disposed multiple times");

                throw new ObjectDisposedException(nameof(KeyIngredientSummaryModel));
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }

        #region KeyIngredientSummaryModel Methods

        /// <summary>
        /// Walks every item of every order and merges the configured ids found on each item and its
        /// modifiers. Because the result is a HashSet, an id that appears in several orders is kept
        /// once.
        /// </summary>
        private HashSet<int> GetFilteredItemIds(List<IKitchenOrder> kitchenOrders, List<int> keyIngredientItemIds)
        {
            HashSet<int> ids = new HashSet<int>();

            foreach (IKitchenOrder kitchenOrder in kitchenOrders)
            {
                foreach (KitchenOrderItem orderItem in kitchenOrder.Items)
                {
                    ids.AddRange(GetUsedItemIds(orderItem, keyIngredientItemIds));
                }
            }

            return ids;
        }

        /// <summary>
        /// When no orders are displayed it returns an empty dictionary without calling the
        /// repository. When orders exist but no configured id was found, the repository is still
        /// queried with an empty id set. Order ids are de-duplicated before the query.
        /// </summary>
        private Dictionary<int, int> GetItemQuantities(List<int> keyIngredientItemIds)
        {
            List<IKitchenOrder> kitchenOrders = _stateRepository.GetAllDisplayedKitchenOrders();
            HashSet<int> itemIds = GetFilteredItemIds(kitchenOrders, keyIngredientItemIds);
            List<long> orderIds = kitchenOrders.Select(x => x.OrderId).Distinct().ToList();

            if (orderIds.Count == 0)
            {
                return new Dictionary<int, int>();
            }

            return _stateRepository.GetItemQuantities(orderIds, itemIds);
        }

        /// <summary>
        /// Checks the item itself, then recurses into its modifiers through the IModifier overload.
        /// A null Modifiers collection ends that branch.
        /// </summary>
        private HashSet<int> GetUsedItemIds(IKitchenOrderItem kitchenOrderItem, List<int> keyIngredientIds)
        {
            HashSet<int> itemIds = new HashSet<int>();

            if (keyIngredientIds.Contains(kitchenOrderItem.ItemId))
            {
                itemIds.Add(kitchenOrderItem.ItemId);
            }

            if (kitchenOrderItem.Modifiers != null)
            {
                foreach (IModifier orderModifier in kitchenOrderItem.Modifiers)
                {
                    itemIds.AddRange(GetUsedItemIds(orderModifier, keyIngredientIds));
                }
            }

            return itemIds;
        }

        /// <summary>
        /// Same rule as the item overload, applied one level down. Recursion continues through
        /// nested modifiers until it reaches a null collection.
        /// </summary>
        private HashSet<int> GetUsedItemIds(IModifier kitchenOrderModifier, List<int> keyIngredientIds)
        {
            HashSet<int> itemIds = new HashSet<int>();

            if (keyIngredientIds.Contains(kitchenOrderModifier.ItemId))
            {
                itemIds.Add(kitchenOrderModifier.ItemId);
            }

            if (kitchenOrderModifier.Modifiers != null)
            {
                foreach (IModifier orderModifier in kitchenOrderModifier.Modifiers)
                {
                    itemIds.AddRange(GetUsedItemIds(orderModifier, keyIngredientIds));
                }
            }

            return itemIds;
        }

        /// <summary>
        /// Example: a cell with ItemIds {5, 7} and Quantity 2, where the repository returns {5: 3}.
        /// Count rises by 2 × 3 = 6, and id 7, absent from the map, adds nothing. Counts are only
        /// added to, never reset here. Update supplies a new list of models just before this runs.
        /// </summary>
        private void SetKeyIngredientQuantities()
        {
            if (!KeyIngredientModels.Any()) return;

            // All cells' ids are merged and de-duplicated so that one repository query covers ids
            // that several cells share.
            List<int> itemIds = KeyIngredientModels.SelectMany(x => x.ItemIds).Distinct().ToList();
            Dictionary<int, int> itemQuantities = GetItemQuantities(itemIds);

            foreach (IKeyIngredientModel keyIngredientModel in KeyIngredientModels)
            {
                foreach (int itemId in keyIngredientModel.ItemIds)
                {
                    if (itemQuantities.TryGetValue(itemId, out int itemQuantity))
                    {
                        keyIngredientModel.Count += keyIngredientModel.Quantity * itemQuantity;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the modifier tree recursively. It adds Quantity × itemQuantity for every modifier
        /// whose ItemId matches and for which the repository reports a modifier code. Recursion
        /// goes into every modifier's children, matched or not. Example: Quantity 1, itemQuantity 2
        /// and two matching nested modifiers raise Count by 4.
        /// </summary>
        public void SetModifierKeyIngredientQuantities(IKeyIngredientModel keyIngredientModel, int itemId, KitchenOrderItemModifiers modifiers, int itemQuantity)
        {
            foreach (KitchenOrderItemModifier orderModifier in modifiers.Values)
            {
                if (itemId == orderModifier.ItemId && _stateRepository.HasModifierCode(orderModifier))
                {
                    keyIngredientModel.Count += keyIngredientModel.Quantity * itemQuantity;
                }

                SetModifierKeyIngredientQuantities(keyIngredientModel, itemId, orderModifier.Modifiers, itemQuantity);
            }
        }

        /// <summary>
        /// The current list is cleared, not disposed, before the property points at the
        /// repository's list. Counts are then computed on the new models.
        /// </summary>
        public void Update()
        {
            KeyIngredientModels.Clear();
            KeyIngredientModels = _stateRepository.GetKeyIngredientModels();
            SetKeyIngredientQuantities();
        }

        /// <summary>
        /// Copies display settings only. It does not recompute cell models or counts.
        /// </summary>
        public void UpdateProperties()
        {
            RowCount = _stateRepository.KeyIngredientRowCount;
            ColumnCount = _stateRepository.KeyIngredientColumnCount;
            ShowZeroCount = _stateRepository.ShowKeyIngredientZeroCount;
            DisplayTextColor = _stateRepository.KeyIngredientDisplayTextColor;
            DisplayLocation = _stateRepository.KeyIngredientDisplayLocation;
            CountTextColor = _stateRepository.KeyIngredientCountColor;
            CountBackgroundColor = _stateRepository.KeyIngredientCountBackgroundColor;
            CellBorderColor = _stateRepository.KeyIngredientCellBorderColor;
            DisplayTextBackgroundColor = _stateRepository.KeyIngredientDisplayTextBackgroundColor;
            SizePercent = _stateRepository.KeyIngredientSizePercentage;
            TextHeightPercent = _stateRepository.KeyIngredientTextHeightPercentage;
        }

        #endregion KeyIngredientSummaryModel Methods
    }
}
