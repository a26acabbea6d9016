/*
 * Declares the key ingredient summary panel: a grid of IKeyIngredientViewModel cells sized by
 * RowCount and ColumnCount. The panel is placed by DisplayLocation and scaled by SizePercent and
 * TextHeightPercent, with colors, a Show flag and change notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Pos.Kitchen.Interfaces.Enums;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IKeyIngredientSummaryViewModel : IDisposable
    {
        #region Properties

        Color BackgroundColor { get; }

        Color CellBorderColor { get; }

        int ColumnCount { get; }

        KeyIngredientLocations DisplayLocation { get; }

        /// <summary>
        /// Callers can replace this list, while the grid dimensions are read-only.
        /// </summary>
        List<IKeyIngredientViewModel> KeyIngredientViewModels { get; set; }

        int RowCount { get; }

        bool Show { get; set; }

        double SizePercent { get; }

        int TextHeightPercent { get; }

        #endregion

        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        void Update();

        void UpdateProperties();

        #endregion
    }
}
