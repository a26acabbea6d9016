/*
 * Holds the key-ingredient grid settings: colors, row and column counts, display location, size
 * and text-height percentages, the zero-count flag, and the cell models. Every property is
 * settable, and Update and UpdateProperties are two separate methods that take no arguments.
 */
using Pos.Kitchen.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Pos.Kitchen.Interfaces.Models;

public interface IKeyIngredientSummaryModel : IDisposable
{
    #region Properties
    Color CellBorderColor { get; set; }
    int ColumnCount { get; set; }
    Color CountBackgroundColor { get; set; }
    Color CountTextColor { get; set; }
    KeyIngredientLocations DisplayLocation { get; set; }
    Color DisplayTextBackgroundColor { get; set; }
    Color DisplayTextColor { get; set; }
    List<IKeyIngredientModel> KeyIngredientModels { get; set; }
    int RowCount { get; set; }
    bool ShowZeroCount { get; set; }
    /// <summary>
    /// SizePercent is a double and TextHeightPercent is an int, the same types as the repository's
    /// KeyIngredientSizePercentage and KeyIngredientTextHeightPercentage.
    /// </summary>
    double SizePercent { get; set; }
    int TextHeightPercent { get; set; }
    #endregion
    #region Methods
    void Update();
    void UpdateProperties();
    #endregion
}
