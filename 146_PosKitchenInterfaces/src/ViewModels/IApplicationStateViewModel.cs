/*
 * Describes a disposable view model whose only member is UpdateProperties, which takes no
 * arguments.
 */
using System;

namespace Pos.Kitchen.Interfaces.ViewModels;

public interface IApplicationStateViewModel : IDisposable
{
    #region Methods
    void UpdateProperties();
    #endregion
}
