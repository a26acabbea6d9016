/*
 * Exposes summary screen settings and the list of summary item models, with Update and
 * UpdateProperties methods that take no arguments.
 */
using System;
using System.Collections.Generic;

namespace Pos.Kitchen.Interfaces.Models;

public interface ISummaryDisplayModel : IDisposable
{
    #region Properties
    bool IsTouchScreenEnabled { get; }
    string OrderItemFontName { get; }
    double OrderItemFontSize { get; }
    List<ISummaryItemModel> SummaryItemModels { get; }
    #endregion
    #region Methods
    void Update();
    void UpdateProperties();
    #endregion
}
