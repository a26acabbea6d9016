/*
 * Extends IStatusBarModel with a display name, a split-screen flag and version text, and adds an
 * UpdateProperties method and a PropertyChanged event.
 */
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.Models;

public interface IDisplayStatusBarModel : IStatusBarModel
{
    #region Properties
    string DisplayName { get; }
    bool IsSplitScreenEnabled { get; }
    string VersionText { get; }
    #endregion
    #region Methods
    void UpdateProperties();
    #endregion
    #region Events
    event PropertyChangedEventHandler PropertyChanged;
    #endregion
}
