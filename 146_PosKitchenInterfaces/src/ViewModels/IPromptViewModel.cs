/*
 * Declares a prompt with yes, no, ok and cancel buttons, plus display text, font size and
 * visibility. Each button has its own command and its own show flag, so any combination of buttons
 * can appear.
 */
using Pos.Common.Mvvm.Commands;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IPromptViewModel
    {
        #region Properties

        DelegateCommand CancelCommand { get; }

        string DisplayText { get; set; }

        DelegateCommand NoCommand { get; }

        DelegateCommand OkCommand { get; }

        bool Show { get; set; }

        bool ShowCancelButton { get; set; }

        bool ShowNoButton { get; set; }

        bool ShowOkButton { get; set; }

        bool ShowYesButton { get; set; }

        DelegateCommand YesCommand { get; }

        double FontSize { get; set; }

        #endregion
    }
}
