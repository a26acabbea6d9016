/*
 * Exposes two read-only flags and UpdateProperties, which is the only member here that can change
 * them.
 */
namespace Pos.Kitchen.Interfaces.Models;

public interface IApplicationStateModel
{
    #region Properties
    bool HasElevatedPrivileges { get; }
    bool IsTopmostDisabled { get; }
    #endregion
    #region Methods
    void UpdateProperties();
    #endregion
}
