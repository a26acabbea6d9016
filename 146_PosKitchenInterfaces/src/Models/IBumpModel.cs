/*
 * Exposes bump actions for a whole order or a single item, along with settable auto-bump state: a
 * countdown in seconds and an enable flag. PropertyChanged is declared here directly rather than
 * by extending INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.Models;

public interface IBumpModel : IDisposable
{
    #region Properties
    int AutoBumpCountdownSeconds { get; set; }
    bool IsAutoBumpEnabled { get; set; }
    #endregion
    #region Other Methods
    void BumpOrder(int viewId, int kitchenOrderId);
    void BumpOrderItem(int viewId, int kitchenOrderId, int orderItemId);
    void UpdateProperties(int viewId);
    #endregion
    #region Other Events
    event PropertyChangedEventHandler PropertyChanged;
    #endregion
}
