/*
 * Builds the grid of key-ingredient cells shown in a kitchen summary, from an
 * IKeyIngredientSummaryModel and view models made by IKeyIngredientFactory. UpdateProperties
 * refreshes the model's settings, copies layout and colour values onto bindable properties, and
 * sets Show from DisplayLocation. Update rebuilds the cell list only while Show is true, so
 * UpdateProperties has to run first; until then Show keeps its default of false and Update does
 * nothing. Each rebuild disposes the previous cells, merges entries that share display text, and
 * appends one blank cell at the end. Dispose releases the model and the current cells, and a
 * second call throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.ViewModel
{
    /// <summary>
    ///     This class is responsible for creating the key ingredient summary display.
    /// </summary>
    public class KeyIngredientSummaryViewModel : ComputedBindableBase, IKeyIngredientSummaryViewModel
    {
        #region Fields

        private Color _backgroundColor;
        private Color _cellBorderColor;
        private int _columnCount;
        private bool _isDisposed;
        private readonly IKeyIngredientFactory _keyIngredientFactory;
        private readonly ILogger<IKeyIngredientSummaryViewModel> _logger;
        /// <summary>
        /// Set to null by Dispose(true). After that, Update logs a failure through its catch block,
        /// and UpdateProperties throws on the first member access.
        /// </summary>
        private IKeyIngredientSummaryModel _model;
        private int _rowCount;
        private double _sizePercent;
        private int _textHeightPercent;
        private bool _show;
        private KeyIngredientLocations _displayLocation;
        /// <summary>
        /// Holds the merged ingredient cells plus the trailing blank cell. Update replaces the
        /// whole list rather than editing it in place.
        /// </summary>
        private List<IKeyIngredientViewModel> _keyIngredientViewModels;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => SetProperty(ref _backgroundColor, value);
        }

        /// <summary>
        /// Gets or sets the cell border color.
        /// </summary>
        public Color CellBorderColor
        {
            get => _cellBorderColor;
            set => SetProperty(ref _cellBorderColor, value);
        }

        /// <summary>
        /// Gets or sets the display location of the key ingredients.
        /// </summary>
        public KeyIngredientLocations DisplayLocation
        {
            get => _displayLocation;
            set => SetProperty(ref _displayLocation, value);
        }

        /// <summary>
        /// Gets or sets the number of column to use.
        /// </summary>
        public int ColumnCount
        {
            get => _columnCount;
            set => SetProperty(ref _columnCount, value);
        }

        /// <summary>
        /// Gets or sets the key ingredient view models.
        /// </summary>
        public List<IKeyIngredientViewModel> KeyIngredientViewModels
        {
            get => _keyIngredientViewModels;
            set => SetProperty(ref _keyIngredientViewModels, value);
        }

        /// <summary>
        /// Gets or sets the number of rows to use.
        /// </summary>
        public int RowCount
        {
            get => _rowCount;
            set => SetProperty(ref _rowCount, value);
        }

        /// <summary>
        /// Gets or sets a Key Ingredient boolean property used to show/hide associated view.
        /// </summary>
        public bool Show
        {
            get => _show;
            set => SetProperty(ref _show, value);
        }

        /// <summary>
        /// Gets the size percent for the cell.
        /// </summary>
        public double SizePercent
        {
            get => _sizePercent;
            // The setter is private, so only UpdateProperties changes this value, copying it from
            // the model.
            private set => SetProperty(ref _sizePercent, value);
        }

        /// <summary>
        /// Gets the text height percent for the cell.
        /// </summary>
        public int TextHeightPercent
        {
            get => _textHeightPercent;
            // Like SizePercent, this is copied from the model in UpdateProperties and cannot be
            // set by bindings.
            private set => SetProperty(ref _textHeightPercent, value);
        }

        #endregion

        #region Constructors

        public KeyIngredientSummaryViewModel(ILogger<IKeyIngredientSummaryViewModel> logger, IKeyIngredientSummaryModel model, IKeyIngredientFactory keyIngredientFactory)
        {
            _logger = logger;
            _model = model;
            _keyIngredientFactory = keyIngredientFactory;
            // Starting with an empty list keeps the property non-null before the first Update, for
            // DisposeOfKeyIngredientViewModels and for any binding.
            KeyIngredientViewModels = new List<IKeyIngredientViewModel>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes a cell whose model has row and column index -1 and applies the same summary
        /// styling as real cells. Update appends it after every merged cell, so a successful Update
        /// never leaves the list empty.
        /// </summary>
        private IKeyIngredientViewModel CreateBlankKeyIngredientViewModel()
        {
            var keyIngredientModel = _keyIngredientFactory.CreateKeyIngredientModel();
            keyIngredientModel.RowIndex = -1;
            keyIngredientModel.ColumnIndex = -1;
            var keyIngredientViewModel = _keyIngredientFactory.CreateKeyIngredientViewModel(keyIngredientModel);
            keyIngredientViewModel.UpdateProperties(_model);
            return keyIngredientViewModel;
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // The model reference is dropped and the cells are disposed. The _isDisposed flag
                // is set by the public Dispose, not here.
                _model = null;
                DisposeOfKeyIngredientViewModels();
            }
        }

        public void Dispose()
        {
            // A repeated Dispose is logged and then throws ObjectDisposedException instead of
            // being silently ignored.
            if (_isDisposed)
            {
                _logger.LogError("Kitchen-KeyIngredientSummary: KeyIngredientSummaryViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(KeyIngredientSummaryViewModel));
            }

            Dispose(true);
            _isDisposed = true;
            GC.SuppressFinalize(this);

            _logger.LogDebug("Kitchen-KeyIngredientSummary: KeyIngredientSummaryViewModel has been disposed.");
        }

        /// <summary>
        /// Disposes each cell and clears the same list instance, so no change notification is
        /// raised for KeyIngredientViewModels here. The replacement list is published at the end of
        /// Update.
        /// </summary>
        private void DisposeOfKeyIngredientViewModels()
        {
            if (KeyIngredientViewModels == null)
            {
                return;
            }

            foreach (var keyIngredientViewModel in KeyIngredientViewModels)
            {
                keyIngredientViewModel.Dispose();
            }

            KeyIngredientViewModels.Clear();
        }

        /// <summary>
        ///     Update the key ingredient summary display.
        /// </summary>
        public void Update()
        {
            try
            {
                // While hidden, the existing cells stay as they are and the model is not
                // refreshed.
                if (Show == false)
                {
                    return;
                }

                // The old cells are disposed before the model refresh. If a later step throws, the
                // property still points to the cleared old list until the next successful Update.
                DisposeOfKeyIngredientViewModels();

                _model.Update();
                var keyIngredientViewModels = new List<IKeyIngredientViewModel>();
                foreach (var keyIngredientModel in _model.KeyIngredientModels)
                {
                    // The static Equals compares strings by value, so two null texts also match.
                    // For example, models "Bacon" count 2 and "Bacon" count 3 give one view model
                    // with Count 5. The first model's view model is kept, and the search is linear
                    // for each model.
                    var matchFoundKeyIngredientViewModel = keyIngredientViewModels.FirstOrDefault(x => Equals(x.DisplayText, keyIngredientModel.DisplayText));
                    if (matchFoundKeyIngredientViewModel != null)
                    {
                        matchFoundKeyIngredientViewModel.Count += keyIngredientModel.Count;
                    }
                    else
                    {
                        var newKeyIngredientViewModel = _keyIngredientFactory.CreateKeyIngredientViewModel(keyIngredientModel);
                        // Styling is applied only when a cell is created. A merged duplicate adds
                        // its Count and nothing else.
                        newKeyIngredientViewModel.UpdateProperties(_model);
                        keyIngredientViewModels.Add(newKeyIngredientViewModel);
                    }
                }

                var blankKeyIngredientViewModel = CreateBlankKeyIngredientViewModel();
                keyIngredientViewModels.Add(blankKeyIngredientViewModel);

                // Assigning a new list instance goes through SetProperty, so bindings see the full
                // rebuilt list, blank cell included, in one notification.
                KeyIngredientViewModels = keyIngredientViewModels;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers never see a failed rebuild.
                _logger.LogError(ex, "Kitchen-KeyIngredientSummary: failed to update KeyIngredientViewModels");
            }
        }

        /// <summary>
        ///     Update the key ingredient summary display view from the key configuration file.
        /// </summary>
        public void UpdateProperties()
        {
            // The model reloads its settings first, so every value copied below is current.
            _model.UpdateProperties();
            SizePercent = _model.SizePercent;
            TextHeightPercent = _model.TextHeightPercent;
            DisplayLocation = _model.DisplayLocation;
            // A DisplayLocation of None hides the summary, and Update then returns without
            // rebuilding.
            Show = DisplayLocation != KeyIngredientLocations.None;
            BackgroundColor = _model.DisplayTextBackgroundColor;
            CellBorderColor = _model.CellBorderColor;
            ColumnCount = _model.ColumnCount;
            RowCount = _model.RowCount;
        }

        #endregion
    }
}
