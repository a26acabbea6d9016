/*
 * Declares the top-level view model. It exposes the dialog, keyboard, key ingredient summary,
 * recall, status bar and summary view models next to a primary and a secondary display.
 * CustomWidth and CustomHeight are nullable, so null can stand for no custom size.
 */
using System;
using System.ComponentModel;

namespace Pos.Kitchen.Interfaces.ViewModels
{
    public interface IMainViewModel : IDisposable
    {
        #region Properties

        double? CustomHeight { get; set; }

        double? CustomWidth { get; set; }

        IDialogViewModel DialogViewModel { get; }

        bool IsTouchScreenEnabled { get; }

        IKeyboardViewModel KeyboardViewModel { get; }

        IKeyIngredientSummaryViewModel KeyIngredientSummaryViewModel { get; }

        IDisplayViewModel PrimaryDisplayViewModel { get; }

        IRecallOrderViewModel RecallOrderViewModel { get; }

        IDisplayViewModel SecondaryDisplayViewModel { get; }

        IDisplayStatusBarViewModel StatusBarViewModel { get; }

        ISummaryDisplayViewModel SummaryViewModel { get; }

        #endregion

        #region Events

        event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
