/*
 * Holds the bank deposits that the deposit service returns for the store, plus a list of the
 * deposit types that are not deleted. Add only creates a local deposit with the next number and
 * selects it; nothing reaches the service until Save. Save and Delete first check access, then
 * call the service and reload the whole list from it. A reload therefore drops local deposits that
 * were never saved.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Settings;
using Pos.State;
using Pos.Windows;

namespace Pos.Register.ViewModels
{
    /// <summary>
    /// The business date's bank deposits of the store (through the in-store service): they are
    /// listed, a new one is added, the selected one is saved or deleted. Each change first checks
    /// the above-store access the deposits need.
    /// </summary>
    public class BankDepositsViewModel : BindableBase
    {
        private readonly Func<bool> _checkAboveStoreAccess;
        private readonly ClientInterface _depositService;
        private readonly IState _state;
        private Deposit _selectedDeposit;

        public BankDepositsViewModel(Func<bool> checkAboveStoreAccess, ClientInterface depositService, ILocationSettings settings, IState state)
        {
            _checkAboveStoreAccess = checkAboveStoreAccess;
            _depositService = depositService;
            _state = state;
            // Deleted deposit types are left out so that new deposits cannot pick them.
            DepositTypes = settings.DepositTypes.Values.Where(t => !t.IsDeleted).ToList();
            AddCommand = new DelegateCommand(Add);
            // Save and Delete can run only while a deposit is selected.
            SaveCommand = new DelegateCommand(Save, () => SelectedDeposit != null);
            DeleteCommand = new DelegateCommand(Delete, () => SelectedDeposit != null);
            Load();
        }

        public ObservableCollection<Deposit> Deposits { get; } = new ObservableCollection<Deposit>();

        public System.Collections.Generic.List<DepositType> DepositTypes { get; }

        public Deposit SelectedDeposit
        {
            get => _selectedDeposit;
            set => SetProperty(ref _selectedDeposit, value);
        }

        public ICommand AddCommand { get; }

        public ICommand SaveCommand { get; }

        public ICommand DeleteCommand { get; }

        private void Load()
        {
            Deposits.Clear();
            // A null reply from the service is treated as an empty list.
            foreach (var deposit in _depositService.GetDeposits() ?? new Deposits())
            {
                Deposits.Add(deposit);
            }
        }

        private void Add()
        {
            // Number is one more than the highest existing number, not the count. For example,
            // deposits numbered 1, 2 and 5 give 6, and an empty list gives 1. With no deposit
            // types, DepositTypeId is 0.
            var deposit = new Deposit
            {
                BusinessDate = _state.BusinessDate,
                Number = Deposits.Count == 0 ? 1 : Deposits.Max(d => d.Number) + 1,
                DepositTypeId = DepositTypes.FirstOrDefault()?.Id ?? 0,
                Time = DateTime.Now
            };
            Deposits.Add(deposit);
            SelectedDeposit = deposit;
        }

        private void Save()
        {
            if (!_checkAboveStoreAccess())
            {
                return;
            }

            // When access is refused, the edits stay only in the local list until a later Save or
            // reload.
            _depositService.UpsertDeposit(SelectedDeposit);
            Load();
        }

        private void Delete()
        {
            if (!_checkAboveStoreAccess())
            {
                return;
            }

            // An Id of 0 marks a deposit that was never saved. It exists only in the local list,
            // so the reload below removes it without a service call.
            if (SelectedDeposit.Id != 0)
            {
                _depositService.DeleteDeposits(new IdList { SelectedDeposit.Id });
            }

            Load();
        }
    }
}
