/*
 * Describes a disposable dialog with settable display text and timer text, an IsDisposed check, a
 * HideDialog method and a PropertyChanged event.
 */
using System;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.Models;

public interface IDialogModel : IDisposable
{
    #region Properties
    string DisplayText { get; set; }
    bool IsDisposed { get; }
    string TimerText { get; set; }
    #endregion
    #region Methods
    void HideDialog();
    #endregion
    #region Events
    event PropertyChangedEventHandler PropertyChanged;
    #endregion
}
