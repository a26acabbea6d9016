/*
 * Declares a dialog view model: its display text and visibility, an optional cancel button tied to
 * CancelCommand, and an optional timer text line. Change notification is provided for binding.
 */
using Pos.Common.Mvvm.Commands;
using System;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IDialogViewModel : IDisposable
    {
        DelegateCommand CancelCommand { get; }

        event PropertyChangedEventHandler PropertyChanged;

        string DisplayText { get; set; }

        bool Show { get; set; }

        bool ShowCancelButton { get; set; }

        bool ShowTimerText { get; set; }

        string TimerText { get; set; }
    }
}
