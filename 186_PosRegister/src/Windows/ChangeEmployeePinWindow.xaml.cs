/*
 * Hosts the PIN editor. Password boxes are not bound, so the view model pushes values in through
 * the three setters, which update the box and the view model property together. A mouse-down on a
 * box does not focus it directly; it tells the view model which of the three fields is active.
 */
using System.Windows;
using System.Windows.Input;
using Pos.Register.Service;
using Pos.Register.Windows.ViewModels;
using Pos.Windows;

namespace Pos.Register.Windows
{
    /// <summary>
    /// Sets an employee's PIN (ChangeEmployeePinViewModel): the PIN fields are password boxes the
    /// view model fills through SetCurrentPin, SetNewPin and SetNewPinRepeat.
    /// </summary>
    public partial class ChangeEmployeePinWindow : PosBaseWindow
    {
        private readonly ChangeEmployeePinViewModel _viewModel;

        public ChangeEmployeePinWindow(Window owner, IClientInterface clientInterface, Employee employee, IWriteEmployeeCredentialService writeEmployeeCredentialService)
        {
            InitializeComponent();
            Owner = owner;
            // A single field holds the view model, so the setters and the mouse handler reach the
            // same instance that is the DataContext.
            DataContext = _viewModel = new ChangeEmployeePinViewModel(this, clientInterface, employee, writeEmployeeCredentialService);
            Closed += (sender, e) => _viewModel.Dispose();
        }

        internal void SetCurrentPin(string pin)
        {
            // A null pin is written to the box as empty text, while the view model receives the
            // value exactly as given. The same holds for the two setters below.
            _currentPin.Password = pin ?? string.Empty;
            _viewModel.CurrentPin = pin;
        }

        internal void SetNewPin(string pin)
        {
            _newPin.Password = pin ?? string.Empty;
            _viewModel.NewPin = pin;
        }

        internal void SetNewPinRepeat(string pin)
        {
            _newPinRepeat.Password = pin ?? string.Empty;
            _viewModel.NewPinRepeat = pin;
        }

        private void OnFieldMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The current PIN is index 0 and the new PIN is 1; any other sender, the repeat box,
            // is 2. Marking the event handled stops it from routing further.
            _viewModel.FocusedFieldIndex = (byte)(sender == _currentPin ? 0 : sender == _newPin ? 1 : 2);
            e.Handled = true;
        }
    }
}
