/*
 * Describes one key-ingredient cell: its grid row and column, count, quantity, display text and a
 * list of item ids, all of which are settable.
 */
using System;
using System.Collections.Generic;

namespace Pos.Kitchen.Interfaces.Models;

public interface IKeyIngredientModel : IDisposable
{
    #region Properties
    int ColumnIndex { get; set; }
    int Count { get; set; }
    int Quantity { get; set; }
    List<int> ItemIds { get; set; }
    #endregion
    #region Other Properties
    string DisplayText { get; set; }
    int RowIndex { get; set; }
    #endregion
}
