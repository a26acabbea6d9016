/*
 * Wraps a cash drawer and its live state as bindable display values: the owner or status text, a
 * background brush and the cash amount. The constructor and each later UpdateProperties call
 * recompute all of them from the drawer and state passed in. Location settings are used to turn
 * the till owner's id into a name.
 */
using System.Windows.Media;
using Syrator.Foundation.Extensions;
using Pos.Common.Mvvm.Base;
using Pos.Settings;
using Pos.State;
namespace Pos.Register.Models
{
    /// <summary>
    /// This class is used to handle updating the Cash Drawer Balance when that value is updated in real time.
    /// </summary>
    public class CashDrawerBinder : ComputedBindableBase
    {
        #region Fields

        private CashDrawer _cashDrawer;
        private CashDrawerState _cashDrawerState;
        private string _drawerState;
        private SolidColorBrush _drawerBackground;
        private string fieldName;

        private decimal _cashInDrawer;

        #endregion
        private readonly ILocationSettings _settings;

        #region Properties

        public CashDrawer CashDrawer
        {
            get => _cashDrawer;
            set => SetProperty(ref _cashDrawer, value);
        }

        public CashDrawerState CashDrawerState
        {
            get => _cashDrawerState;
            set => SetProperty(ref _cashDrawerState, value);
        }

        public string DrawerStateText
        {
            get => _drawerState;
            set => SetProperty(ref _drawerState, value);
        }

        public SolidColorBrush DrawerBackground
        {
            get => _drawerBackground;
            set => SetProperty(ref _drawerBackground, value);
        }

        public string PropertyName
        {
            get => fieldName;
            set => SetProperty(ref fieldName, value);
        }

        public decimal CashInDrawer
        {
            get => _cashInDrawer;
            set => SetProperty(ref _cashInDrawer, value);
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, "Name"); }
        }

        #endregion

        #region Constructors

        public CashDrawerBinder(CashDrawer cashDrawer, CashDrawerState cashDrawerState, ILocationSettings settings)
        {
            CashDrawer = cashDrawer;
            CashDrawerState = cashDrawerState;
            _settings = settings;
            UpdateProperties(cashDrawer, cashDrawerState);
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Replaces both objects and recomputes every display value. The drawer must not be null,
        /// because its Name is read directly. A null state is allowed and gives empty text, a black
        /// background and zero cash.
        /// </summary>
        public void UpdateProperties(CashDrawer cashDrawer, CashDrawerState cashDrawerState)
        {
            CashDrawer = cashDrawer;
            CashDrawerState = cashDrawerState;

            Name = CashDrawer.Name;
            DrawerStateText = GetDrawerStateText(cashDrawerState);
            DrawerBackground = GetDrawerBackground(CashDrawer, cashDrawerState);

            if (CashDrawerState == null)
            {
                CashInDrawer = 0;
                return;
            }

            CashInDrawer = CashDrawerState.CashInDrawer;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Checks run in priority order. A missing drawer or state gives black. An enabled cash
        /// limit that is exceeded gives red whatever the till is. Otherwise, no till gives black, a
        /// public till blue and an owned till green. Example: with a limit of 500 and 520.00 in the
        /// drawer, the result is red even for a public till.
        /// </summary>
        private SolidColorBrush GetDrawerBackground(CashDrawer cashDrawer, CashDrawerState drawerState)
        {
            if ((cashDrawer == null) || (drawerState == null))
            {
                return Brushes.Black;
            }

            // The decimal balance is cast to double to compare with the limit; a balance exactly
            // equal to the limit does not count as over it.
            if (cashDrawer.CashLimitWarningEnabled && ((double)drawerState.CashInDrawer > cashDrawer.CashInDrawerLimit))
            {
                return new SolidColorBrush(Color.FromRgb(255, 65, 65));
            }

            if (drawerState.CurrentTill == null)
            {
                return Brushes.Black;
            }

            return drawerState.CurrentTill.IsPublic ? Brushes.Blue : Brushes.Green;
        }

        /// <summary>
        /// Returns empty text when there is no state, and "Available" when no till is assigned or
        /// its owner is not found among the location's employees. A public till gives "Public";
        /// otherwise the text is the owner's full name.
        /// </summary>
        private string GetDrawerStateText(CashDrawerState drawerState)
        {
            if (drawerState == null)
            {
                return "";
            }

            if (drawerState.CurrentTill == null)
            {
                return "Available";
            }

            if (drawerState.CurrentTill.IsPublic)
            {
                return "Public";
            }

            var employee = _settings.Employees.GetById(drawerState.CurrentTill.OwnerEmployeeId);
            if (employee != null)
            {
                return employee.FullName;
            }

            return "Available";
        }

        #endregion
    }
}
