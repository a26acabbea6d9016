/*
 * Declares the vehicle id panel's view model: cancel, custom and done commands, the entered text,
 * a cancel flag, and a settable Close action.
 */
using System;
using Pos.Common.Mvvm.Commands;

namespace Pos.Windows.Interfaces.VehicleIdPanel
{
    /// <summary>
    /// The vehicle id panel view model.
    /// </summary>
    public interface IVehicleIdPanelViewModel
    {
        DelegateCommand CancelButtonDelegateCommand { get; }
        DelegateCommand CustomButtonDelegateCommand { get; }
        DelegateCommand DoneButtonDelegateCommand { get; }

        Action Close { get; set; }

        string Text { get; set; }

        bool Cancel { get; set; }
    }
}
