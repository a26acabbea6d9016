/*
 * Declares keyboard handling. KeyDownCommand takes key input, GetKeyModel maps an integer key
 * value to an IKeyModel, GetTargetDisplayViewModel picks the display a key applies to, and
 * HandleAction acts on the key model. UpdateProperties hands over the primary and secondary
 * displays, and KeyPressed reports presses to listeners.
 */
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.EventArguments;
using Pos.Kitchen.Interfaces.Models;
using System;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IKeyboardViewModel : IDisposable
    {
        #region Properties

        bool IsDisposed { get; }

        DelegateCommand KeyDownCommand { get; }

        #endregion

        #region Events

        event EventHandler<KeyPressedEventArgs> KeyPressed;

        event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        IKeyModel GetKeyModel(int keyValue);

        IDisplayViewModel GetTargetDisplayViewModel(IKeyModel keyModel);

        void HandleAction(IKeyModel keyModel);

        void UpdateProperties(IDisplayViewModel primaryDisplayViewModel, IDisplayViewModel secondaryDisplayViewModel);

        #endregion
    }
}
