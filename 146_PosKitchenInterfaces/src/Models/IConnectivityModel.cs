/*
 * Exposes a settable status message and a HandleConnected method, and lets listeners subscribe to
 * Connected and PropertyChanged events.
 */
using System;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.Models;

public interface IConnectivityModel : IDisposable
{
    #region Other Properties
    string StatusMessage { get; set; }
    #endregion
    #region Other Methods
    void HandleConnected();
    #endregion
    #region Other Events
    event EventHandler Connected;
    event PropertyChangedEventHandler PropertyChanged;
    #endregion
}
