/*
 * Extends IStatusBarModel with a view's name, orientation and toggle flag. UpdateProperties takes
 * a bool isPrimary flag, and the interface declares a PropertyChanged event.
 */
using Pos.Kitchen.Interfaces.Enums;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.Models;

public interface IViewStatusBarModel : IStatusBarModel
{
    #region Properties
    bool IsToggleActiveViewEnabled { get; }
    string ViewName { get; }
    ViewOrientationType ViewOrientation { get; }
    #endregion
    #region Methods
    void UpdateProperties(bool isPrimary);
    #endregion
    #region Events
    event PropertyChangedEventHandler PropertyChanged;
    #endregion
}
