/*
 * Declares the view model for one terminal under one order confirmation display: read-only
 * claimable and auto-claimable flags, a command for each, and SetModel to attach the terminal
 * model it reflects.
 */
using System.ComponentModel;
using Pos.Common.Mvvm.Commands;

namespace Pos.Windows.Interfaces.OrderConfirmationDisplay
{
    public interface IOrderConfirmationDisplayTerminalViewModel : INotifyPropertyChanged
    {
        bool IsTerminalClaimable { get; }
        bool IsAutoClaimable { get; }
        int OrderConfirmationDisplayId { get; }
        DelegateCommand TerminalClaimableDelegateCommand { get; }
        DelegateCommand TerminalAutoClaimableDelegateCommand { get; }
        int TerminalId { get; }
        string TerminalName { get; }

        void SetModel(IOrderConfirmationDisplayTerminalModel model);
    }
}
