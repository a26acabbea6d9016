/*
 * Holds one key-ingredient cell: its grid row and column, its label, the item ids it counts, a
 * per-item multiplier (Quantity) and the running Count. KeyIngredientSummaryModel adds Quantity
 * times each matching item's ordered quantity to Count. Nothing here resets Count. ItemIds starts
 * as an empty list.
 */
using Pos.Common.Mvvm.Base;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.Models;
using System;
using System.Collections.Generic;

namespace Pos.Kitchen.Models
{
    public class KeyIngredientModel : ComputedBindableBase, IKeyIngredientModel, IDisposable
    {
        private int _columnIndex;
        private int _count;
        private string _displayText;

        private bool _isDisposed;

        private List<int> _itemIds;

        private readonly ILogger<IKeyIngredientModel> _logger;

        private int _quantity;

        private int _rowIndex;

        public int ColumnIndex
        {
            get => _columnIndex;
            set => SetProperty(ref _columnIndex, value);
        }

        public int Count
        {
            get => _count;
            set => SetProperty(ref _count, value);
        }

        public string DisplayText
        {
            get => _displayText;
            set => SetProperty(ref _displayText, value);
        }

        public List<int> ItemIds
        {
            get => _itemIds;
            set => SetProperty(ref _itemIds, value);
        }

        public int Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        public int RowIndex
        {
            get => _rowIndex;
            set => SetProperty(ref _rowIndex, value);
        }

        public KeyIngredientModel(ILogger<IKeyIngredientModel> logger)
        {
            _logger = logger;

            ItemIds = new List<int>();
        }

        /// <summary>
        /// The base implementation releases nothing, and subclasses can override it to add cleanup.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
        }

        /// <summary>
        /// Calling this twice logs an error and throws ObjectDisposedException instead of returning
        /// quietly.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                _logger.LogError("KeyIngredientModel object has called disposed multiple times");

                throw new ObjectDisposedException(nameof(KeyIngredientModel));
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
