/*
 * Wraps a Party for list display and adds an IsSelected flag that notifies bindings when it
 * changes.
 */
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.State;

namespace Pos.Windows.ViewModels
{
    public class PartyViewModel : ComputedBindableBase
    {
        private bool _isSelected;

        public PartyViewModel(Party party)
        {
            Party = party;
        }

        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        public Party Party { get; }
    }
}
