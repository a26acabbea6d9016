/*
 * Exposes a kitchen client's connectivity model and an EventProcessed event that passes
 * PosEventArgs to its subscribers.
 */
using System;
using Pos.Kitchen.Interfaces.EventArguments;
using Pos.Windows.Interfaces.Models;
using Pos.Windows;

namespace Pos.Kitchen.Interfaces;

public interface IKitchenClient
{
    #region Other Properties
    IBaseConnectivityModel ConnectivityViewModel { get; }
    #endregion
    #region Other Events
    event EventHandler<PosEventArgs> EventProcessed;
    #endregion
}
