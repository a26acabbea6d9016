/*
 * Holds the display state of one key-ingredient cell for data binding: its colors, label, count,
 * and grid row and column. Initialize stores a per-ingredient model. Each UpdateProperties call
 * then copies styling from a shared summary model, and content and position from that stored
 * model, into bindable properties. CountText is computed from Count and ShowZeroCount rather than
 * stored, so a zero count can be shown as blank. Disposing releases the stored model, and a second
 * Dispose call logs an error and throws.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Attributes;
using System.Windows.Media;

namespace Pos.Kitchen.ViewModel
{
    public class KeyIngredientViewModel : ComputedBindableBase, IKeyIngredientViewModel
    {
        #region Members
        private Color _cellBorderColor;
        private int _columnIndex;
        private int _count;
        private Color _countBackgroundColor;
        private Color _countTextColor;
        private string _displayText;
        private Color _displayTextBackgroundColor;
        private Color _displayTextColor;
        /// <summary>
        /// Set only after Dispose(true) has returned, and checked at the start of Dispose to detect
        /// a repeated call.
        /// </summary>
        private bool _isDisposed;
        private readonly ILogger<IKeyIngredientViewModel> _logger;
        /// <summary>
        /// Owned by this view model: Dispose disposes it and clears the field, after which
        /// UpdateProperties can no longer read from it.
        /// </summary>
        private IKeyIngredientModel _model;
        private int _rowIndex;
        private bool _showZeroCount;
        #endregion

        #region Properties 
        public Color CellBorderColor
        {
            get
            {
                return _cellBorderColor;
            }
            set
            {
                SetProperty(ref _cellBorderColor, value);
            }
        }

        public int ColumnIndex
        {
            get
            {
                return _columnIndex;
            }
            set
            {
                SetProperty(ref _columnIndex, value);
            }
        }

        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                SetProperty(ref _count, value);
            }
        }

        public Color CountBackgroundColor
        {
            get
            {
                return _countBackgroundColor;
            }
            set
            {
                SetProperty(ref _countBackgroundColor, value);
            }
        }

        /// <summary>
        /// Read-only with no backing field; its value is built by GetCountText each time it is
        /// read.
        /// </summary>
        [PropertySource(nameof(Count))]
        public string CountText
        {
            get
            {
                return GetCountText();
            }
        }

        public Color CountTextColor
        {
            get
            {
                return _countTextColor;
            }
            set
            {
                SetProperty(ref _countTextColor, value);
            }
        }

        public string DisplayText
        {
            get
            {
                return _displayText;
            }
            set
            {
                SetProperty(ref _displayText, value);
            }
        }

        public Color DisplayTextBackgroundColor
        {
            get
            {
                return _displayTextBackgroundColor;
            }
            set
            {
                SetProperty(ref _displayTextBackgroundColor, value);
            }
        }

        public Color DisplayTextColor
        {
            get
            {
                return _displayTextColor;
            }
            set
            {
                SetProperty(ref _displayTextColor, value);
            }
        }

        public int RowIndex
        {
            get
            {
                return _rowIndex;
            }
            set
            {
                SetProperty(ref _rowIndex, value);
            }
        }

        public bool ShowZeroCount
        {
            get
            {
                return _showZeroCount;
            }
            set
            {
                SetProperty(ref _showZeroCount, value);
            }
        }
        #endregion

        #region Constructor
        public KeyIngredientViewModel(ILogger<IKeyIngredientViewModel> logger)
        {
            // The logger is used only by Dispose, to report a repeated call and a completed
            // disposal.
            _logger = logger;
        }
        #endregion

        #region Dispose Pattern
        protected virtual void Dispose(bool isDisposing)
        {
            // Dispose owned IDisposable objects
            if (isDisposing && _model != null)
            {
                _model.Dispose();
                // Cleared so the disposed model is not used again; a later UpdateProperties call
                // throws NullReferenceException because it dereferences this field.
                _model = null;
            }
        }

        /// <summary>
        /// Do not make this method virtual.
        /// A derived class should not be able to override this method.
        /// </summary>
        public void Dispose()
        {
            // A repeated call is treated as an error: it is logged, then ObjectDisposedException
            // is thrown before anything else is touched.
            if (_isDisposed)
            {
                _logger.LogError("Kitchen-KeyIngredient: KeyIngredientViewModel object has called disposed multiple times");
                throw new ObjectDisposedException("KeyIngredientViewModel");
            }

            Dispose(true);

            // Suppress finalization
            _isDisposed = true;
            GC.SuppressFinalize(this);

            _logger.LogDebug("Kitchen-KeyIngredient: KeyIngredientViewModel has been disposed.");
        }
        #endregion

        #region Implementation
        private string GetCountText()
        {
            // Example: a Count of 0 with ShowZeroCount false gives an empty string, and a Count of
            // 0 with ShowZeroCount true gives "0". Any nonzero count, including a negative one
            // such as -2, is shown as its digits.
            if (ShowZeroCount == true || Count != 0)
            {
                return Count.ToString();
            }
            
            return string.Empty;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Must be given a non-null model before UpdateProperties runs, since that method reads
        /// Count, DisplayText and both grid indices from it.
        /// </summary>
        public void Initialize(IKeyIngredientModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Styling comes from the summary argument, while content and position come from the model
        /// stored by Initialize; both must be non-null.
        /// </summary>
        public void UpdateProperties(IKeyIngredientSummaryModel keyIngredientSummaryModel)
        {  
            CellBorderColor = keyIngredientSummaryModel.CellBorderColor;
            CountBackgroundColor = keyIngredientSummaryModel.CountBackgroundColor;
            CountTextColor = keyIngredientSummaryModel.CountTextColor;
            DisplayTextColor = keyIngredientSummaryModel.DisplayTextColor;
            // ShowZeroCount is assigned before Count, so a CountText read that follows the Count
            // change already sees the new flag.
            ShowZeroCount = keyIngredientSummaryModel.ShowZeroCount;
            DisplayTextBackgroundColor = keyIngredientSummaryModel.DisplayTextBackgroundColor;
            Count = _model.Count;
            DisplayText = _model.DisplayText;
            ColumnIndex = _model.ColumnIndex;
            RowIndex = _model.RowIndex;
        }
        #endregion
    }
}
