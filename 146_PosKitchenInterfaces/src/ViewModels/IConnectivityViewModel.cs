/*
 * Declares a disposable view model that holds connection status text, which callers can both read
 * and set.
 */
using System;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IConnectivityViewModel : IDisposable
    {
        #region Properties

        string ConnectionStatusText { get; set; }

        bool IsDisposed { get; }

        #endregion
    }
}
