/*
 * Shows a configured button panel as a modal window so the operator can pick an item for one
 * component of a combo. The constructor drops OrderItem buttons whose item is missing or inactive,
 * builds the panel into _container, and matches the owner window. Clicks arrive through
 * ProcessControlClick and OnButtonClick, which set SelectedItemId directly, resolve it through the
 * SmartSelectController, toggle smart-select state or cancel. A nonzero id that passes
 * OrderingFunctionHelper.ValidateComponentItem closes the window with a true result.
 */
using Pos.Hardware;
using Pos.State;
using Pos.Windows.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// Interaction logic for ComboComponentSelectWindow.xaml
    /// </summary>
    public partial class ComboComponentSelectWindow : PosBaseWindow, IControlClickHandler
    {
        /// <summary>
        /// The combo component the chosen item is validated against.
        /// </summary>
        private Pos.CompositeComponent _component;
        private Panel _panel;
        private SmartSelectController _smartSelectController;
        /// <summary>
        /// Zero means nothing has been chosen yet. Callers read it after a true dialog result.
        /// </summary>
        public int SelectedItemId { get; set; }
        protected UIPanel _uiPanel;


        public ComboComponentSelectWindow(int panelId, Pos.CompositeComponent component)
        {
            var location = PosWindowsClient.ClientInterface;
            _component = component;

            InitializeComponent();

            Loaded += OnLoaded;

            Panel panel = PosWindowsClient.ClientInterface.Panels.GetById(panelId);

            //Remove any buttons that do not have active items behind them
            List<int> buttonIdsToRemove = new List<int>();
            // Ids are collected first, because removing controls inside this foreach would change
            // the collection being enumerated. The removals act on the Panel object returned by
            // the lookup.
            foreach (KeyValuePair<int, PanelControl> entry in panel.Controls)
            {
                PanelButton button = entry.Value as PanelButton;
                if (button?.ButtonBehaviorParameters is OrderItemParameters)
                {
                    OrderItemParameters parameters = (OrderItemParameters)button.ButtonBehaviorParameters;
                    Item item = location.Items.GetById(parameters.ItemId);
                    // Treats a missing item and an inactive item alike.
                    if (item?.Active != true)
                        buttonIdsToRemove.Add(button.Id);
                }
            }
            foreach (int id in buttonIdsToRemove)
                panel.RemoveControl(id);

            BindPanel(panel);

            //Close on Escape
            KeyDown += (object o, KeyEventArgs k) => {
                if (k.Key == Key.Escape) DialogResult = false;
            };

            Owner = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            // Without an active owner, the window keeps its XAML position and size.
            if (Owner == null)
                return;
            Left = Owner.Left;
            Top = Owner.Top;
            Width = Owner.ActualWidth;
            Height = Owner.ActualHeight;
            WindowState = Owner.WindowState;
        }

        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Created only once the window has loaded, so SmartItem and SmartSelect depend on that
            // having happened.
            _smartSelectController = new SmartSelectController(_container);
        }

        protected void BindPanel(Panel panel)
        {
            _panel = panel;

            if (_panel != null)
            {
                _uiPanel = UIPanel.Create(_panel, this);
                _uiPanel.Background = Syrator.Windows.Utility.ConvertToBrush(_panel.BackgroundColor.ToColor());
                _uiPanel.Visibility = Visibility.Visible;
                _container.Children.Add(_uiPanel);
                _uiPanel.BuildLogicalTree();
            }
        }

        /// <summary>
        /// Only buttons are handled. Returning false leaves other control types unhandled.
        /// </summary>
        bool IControlClickHandler.ProcessControlClick(PanelControl control)
        {
            if (control.ControlType == PanelControlType.Button)
            {
                OnButtonClick(control as PanelButton);
                return true;
            }
            return false;
        }

        void IControlClickHandler.ProcessControlEvent(ButtonBehavior behavior, string parametersText) {}


        /// <summary>
        /// Cancel and unsupported behaviors return early. SmartSelect changes only the highlight
        /// state and leaves SelectedItemId unchanged. The window stays open when validation fails
        /// or the id is 0.
        /// </summary>
        protected internal virtual void OnButtonClick(PanelButton button)
        {
            switch (button.Behavior)
            {
                case ButtonBehavior.SmartSelect:
                    SmartSelect(button.BehaviorParameters);
                    break;
                case ButtonBehavior.SmartItem:
                    SmartItem(button.BehaviorParameters);
                    break;
                case ButtonBehavior.OrderItem:
                    OrderItem(button.BehaviorParameters);
                    break;
                case ButtonBehavior.Cancel:
                    DialogResult = false;
                    return;
                default:
                    PosClientMessageBox.Show(Pos.Windows.Ordering.Resources.UserMessages.BehaviorNotSupportedInContext, MessageBoxButton.OK);
                    return;
            }

            //Check validity of selected item for component
            if (!OrderingFunctionHelper.ValidateComponentItem(SelectedItemId, _component))
                return;

            // An item was selected; close out the dialog
            if (SelectedItemId != 0)
                DialogResult = true;
        }

        public void SmartItem(string parametersText)
        {
            SmartItemParameters parameters = SmartItemParameters.FromXml(parametersText);
            // Resolves the id through the smart-select controller, using the current group and
            // element state.
            SelectedItemId = _smartSelectController.GetSelectedItem(parameters).Item1;
        }

        public void SmartSelect(string parametersText)
        {
            SmartSelectParameters parameters = SmartSelectParameters.FromXml(parametersText);
            // Pressing the already active group and element again clears it. Any other press makes
            // it active.
            if (_smartSelectController.SmartSelectGroup == parameters.SmartGroupId && _smartSelectController.SmartSelectElement == parameters.SmartElement)
                _smartSelectController.ClearSmartSelect();
            else
                _smartSelectController.SetSmartSelectButtonState(parameters.SmartGroupId, parameters.SmartElement);
        }

        public void OrderItem(string parametersText)
        {
            OrderItemParameters parameters = OrderItemParameters.FromXml(parametersText);
            SelectedItemId = parameters.ItemId;
        }
    }
}
