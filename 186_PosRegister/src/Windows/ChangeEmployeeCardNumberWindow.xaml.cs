/*
 * Hosts the card-number editor, giving it this window, the client, the employee and the credential
 * writer, and disposes that view model when the window closes.
 */
using System.Windows;
using Pos.Register.Service;
using Pos.Register.Windows.ViewModels;
using Pos.Windows;

namespace Pos.Register.Windows
{
    /// <summary>
    /// Replaces an employee's login card number (ChangeEmployeeCardNumberViewModel).
    /// </summary>
    public partial class ChangeEmployeeCardNumberWindow : PosBaseWindow
    {
        public ChangeEmployeeCardNumberWindow(Window owner, IClientInterface clientInterface, Employee employee, IWriteEmployeeCredentialService writeEmployeeCredentialService)
        {
            // The markup is loaded before Owner and DataContext are set, so its bindings resolve
            // against the new view model.
            InitializeComponent();
            Owner = owner;
            var viewModel = new ChangeEmployeeCardNumberViewModel(this, clientInterface, employee, writeEmployeeCredentialService);
            DataContext = viewModel;
            Closed += (sender, e) => viewModel.Dispose();
        }
    }
}
