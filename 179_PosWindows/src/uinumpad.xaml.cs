/*
 * Turns a panel's numeric-pad settings into a touch keypad that builds a currency amount from
 * typed digits and reports when OK is pressed. Assigning SourceControl lays the pad out from the
 * stored settings, creates default buttons when the settings hold none, and wires every button to
 * one click handler. Digits are appended to a private string that GetDecimalValue reads as
 * hundredths. The result is shown through ActualAmount in the current culture's currency format.
 * Width, Height, Left and Top write back into the source settings object, so layout changes made
 * here stay with that object.
 */
namespace Pos.Windows
{
    using System;
    using System.Globalization;
    using System.Media;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Syrator.Foundation;
    using Syrator.Windows;

    using Pos.Windows.Controls.Automation;
    using Pos.Windows.CustomControls;
    using Pos.Windows.Factories;
    using Pos.Windows.Interfaces.Factories;
    using Pos.Windows.Interfaces.ViewModels;

    /// <summary>
    /// Interaction logic for UINumPad.xaml
    /// </summary>
    public partial class UINumPad : BaseUserControl, IUIControl
    {
        #region Fields

        /// <summary>
        /// Contains the actual amount
        /// </summary>
        private decimal _actualAmount;

        /// <summary>
        /// The source control.
        /// </summary>
        private PanelNumPad _sourceControl;

        /// <summary>
        /// The _user defined control factory
        /// </summary>
        private readonly IUserDefinedControlFactory _userDefinedControlFactory;

        /// <summary>
        /// Represents a delegate which is used to send notice that the OK button was pressed.
        /// </summary>
        public EventHandler OkButtonClick;

        #endregion

        #region Initialization and Termination

        /// <summary>
        /// Initializes a new instance of the <see cref="UINumPad"/> class.
        /// </summary>
        /// <param name="control">
        /// The control.
        /// </param>
        public UINumPad(PanelNumPad control)
        {
            this.InitializeComponent();

            // The factory must exist before SourceControl is assigned below, because that setter
            // runs BindVisualAttributes and InitButtons, which use it.
            this._userDefinedControlFactory = new UserDefinedControlFactory();
            // Bindings in the markup resolve against this control itself.
            this.DataContext = this;
            this.SourceControl = control;
            this.MinWidth = 100;
            this.MinHeight = 100;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Amount value
        /// </summary>
        public decimal ActualAmount
        {
            get
            {
                return this._actualAmount;
            }

            set
            {
                this._actualAmount = value;
                // The "c" format follows the current culture, so under a US-style culture 12.5
                // shows as $12.50; the displayed text is refreshed only through this setter.
                this._amount.Text = this._actualAmount.ToString("c");
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public new double Height
        {
            get
            {
                return base.Height;
            }

            set
            {
                base.Height = value;
                // The cast to short truncates any fraction, so 250.7 is stored in the settings as
                // 250.
                this._sourceControl.Height = (short)base.Height;

                // Four rows of buttons share the height: 300 gives each button 300 / 4 - 16 = 59.
                // On the first call from BindVisualAttributes no buttons exist yet, so this loop
                // changes nothing until the height is set again after InitButtons.
                foreach (var child in this.m_mainWrapPanel.Children)
                {
                    var button = child as UserDefinedButtonControl;
                    if (button != null)
                    {
                        ((IUserDefinedButtonViewModel)button.DataContext).Height = (Height / 4) - 16;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        public short Left
        {
            get
            {
                // Setting Left or Top does not move the control on screen; the Canvas position is
                // applied only in BindVisualAttributes.
                return this._sourceControl.Left;
            }

            set
            {
                this._sourceControl.Left = value;
            }
        }

        /// <summary>
        /// Gets or sets the parent panel.
        /// </summary>
        public UIPanel ParentPanel { get; set; }

        /// <summary>
        /// Gets or sets the source control.
        /// </summary>
        public PanelNumPad SourceControl
        {
            get
            {
                return this._sourceControl;
            }

            set
            {
                this._sourceControl = value;
                // Each assignment runs the whole layout pass, including InitButtons, which appends
                // buttons to the wrap panel.
                this.BindVisualAttributes();
            }
        }

        /// <summary>
        /// Gets the source control width.
        /// </summary>
        public short SourceControlWidth
        {
            get
            {
                return this._sourceControl.Width;
            }
        }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        public short Top
        {
            get
            {
                return this._sourceControl.Top;
            }

            set
            {
                this._sourceControl.Top = value;
            }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public new double Width
        {
            get
            {
                return base.Width;
            }

            set
            {
                // assign width to this control
                base.Width = value;

                // assign width to source control
                this._sourceControl.Width = (short)base.Width;

                // force the amount panel to adjust its width according to this
                this._amountPanel.Width = this._sourceControl.Width;

                // Three buttons share a row: a width of 330 gives each button 330 / 3 - 11 = 99.
                foreach (var child in this.m_mainWrapPanel.Children)
                {
                    var db = child as UserDefinedButtonControl;
                    if (db != null)
                    {
                        ((IUserDefinedButtonViewModel)db.DataContext).Width = (Width / 3) - 11;
                    }
                }
            }
        }

        /// <summary>
        /// The amount string
        /// </summary>
        private string _amountString = string.Empty;

        #endregion

        /// <summary>
        /// Clear the value
        /// </summary>
        public void ClearValue()
        {
            // Only the digit string is reset. ActualAmount and the displayed text keep their value
            // until the next key press, and the next digit then starts a new amount.
            this._amountString = string.Empty;
        }

        /// <summary>
        /// Binds the visual attributes.
        /// </summary>
        private void BindVisualAttributes()
        {
            this.Width = this.SourceControl.Width;
            this.Height = this.SourceControl.Height;

            // Settings coordinates are shorts and are widened to double for the Canvas attached
            // properties, which take effect only when the parent is a Canvas.
            this.SetValue(Canvas.LeftProperty, (double)this.SourceControl.Left);
            this.SetValue(Canvas.TopProperty, (double)this.SourceControl.Top);

            // set color of backgound
            this._outerBorder.CornerRadius = new CornerRadius(this.SourceControl.CornerRadius);
            // Opacity is a fraction scaled to the alpha byte: 0.5 gives 255 * 0.5 = 127.5,
            // truncated to 127.
            this._outerBorder.Background = new SolidColorBrush(
                Color.FromArgb(
                    (byte)((double)0xff * this.SourceControl.BackgroundOpacity), this.SourceControl.BackgroundColor.R, this.SourceControl.BackgroundColor.G, this.SourceControl.BackgroundColor.B));
            // When Width is set again at the end of this method, its setter resizes the amount
            // panel to the full width, replacing this value.
            this._amountPanel.Width = this.SourceControl.Width - 10;

            this.InitButtons();

            // Sizes are applied again now that the buttons exist, so the Width and Height setters
            // can resize each button's view model. The first pass above ran before any buttons
            // were added.
            this.Width = this.SourceControl.Width;
            this.Height = this.SourceControl.Height;
        }

        /// <summary>
        /// Reads a string of digits as an amount in hundredths by inserting a decimal point before
        /// the last two characters: "5" becomes "0.05", "12" becomes "0.12" and "1234" becomes
        /// "12.34".
        /// </summary>
        public static decimal GetDecimalValue(string sValue)
        {
            string returnedValue;
            if (sValue.Length == 1)
            {
                returnedValue = "0.0" + sValue;
            }
            else if (sValue.Length == 2)
            {
                returnedValue = "0." + sValue;
            }
            else
            {
                returnedValue = sValue.Substring(0, sValue.Length - 2) + "." + sValue.Substring(sValue.Length - 2);
            }

            // The invariant culture keeps '.' as the decimal separator whatever the machine
            // locale. If parsing fails, value keeps its default of 0.
            decimal value; decimal.TryParse(returnedValue, NumberStyles.Number, CultureInfo.InvariantCulture, out value);

            return value;
        }

        /// <summary>
        /// Initializes the buttons.
        /// </summary>
        private void InitButtons()
        {
            FontInfo popUpButtonFontInfo = new FontInfo("Arial", 30, true, false, false, false);
            // Defaults are created only when the settings hold no buttons. They are stored in the
            // settings object, so later passes reuse them. They are added as "1" to "9", then
            // Clear, 0 and OK, which the three-wide wrap panel lays out as a four-row grid.
            if (this.SourceControl.PanelButtons.Count == 0)
            {
                // create 9 buttons
                for (int i = 0; i < 9; i++)
                {
                    PanelButton panelButton = PanelButton.CreateFromTemplate(this._sourceControl.ButtonTemplate);
                    panelButton.Height = 50;
                    panelButton.Width = 50;
                    panelButton.Behavior = ButtonBehavior.ExecuteFunction;
                    panelButton.Text = (i + 1).ToString(CultureInfo.InvariantCulture);
                    panelButton.Font = popUpButtonFontInfo;
                    this.SourceControl.PanelButtons.AddNew(panelButton);
                }

                // Button for cleaning the accumulated input
                PanelButton clearButton = PanelButton.CreateFromTemplate(this._sourceControl.ButtonTemplate);
                clearButton.Behavior = ButtonBehavior.ExecuteFunction;
                clearButton.Text = "Clear";
                clearButton.Font = new FontInfo("Arial", 20, true, false, false, false);
                this.SourceControl.PanelButtons.AddNew(clearButton);

                // Button for 0
                PanelButton zeroButton = PanelButton.CreateFromTemplate(this._sourceControl.ButtonTemplate);
                zeroButton.Behavior = ButtonBehavior.ExecuteFunction;
                zeroButton.Text = "0";
                zeroButton.Font = popUpButtonFontInfo;
                this.SourceControl.PanelButtons.AddNew(zeroButton);

                PanelButton okButton = PanelButton.CreateFromTemplate(this._sourceControl.ButtonTemplate);
                okButton.BackgroundColor = new ColorInfo(Colors.YellowGreen.R, Colors.YellowGreen.G, Colors.YellowGreen.B);
                // ClickCommandExecuted recognises OK by this Close behavior, not by its text.
                okButton.Behavior = ButtonBehavior.Close;
                okButton.Text = "OK";
                okButton.Font = new FontInfo("Arial", 20, true, false, false, false);
                this.SourceControl.PanelButtons.AddNew(okButton);
            }

            foreach (PanelControl pButton in this.SourceControl.PanelButtons.Values)
            {
                SettingsObjectBase plu = pButton;
                // Every stored button must be a PanelButton; otherwise the cast throws
                // InvalidCastException.
                PanelButton panelButton = (PanelButton)plu;
                var buttonModel = this._userDefinedControlFactory.CreateUserDefinedButtonModel(panelButton);
                var viewModel = this._userDefinedControlFactory.CreateUserDefinedButtonViewModel(buttonModel);
                // These sizes are provisional. The Width and Height setters replace them with
                // sizes derived from the control's own size.
                viewModel.Width = 100;
                viewModel.Height = 50;

                // The automation name comes from the button's settings Id, so each button gets a
                // stable name for UI automation.
                UserDefinedButtonControl userDefinedButton = new UserDefinedButtonControl(AutomationNameGenerator.GetUserDefinedButtonName(plu.Id))
                {
                    DataContext = viewModel,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Margin = new Thickness(5, 5, 5, 0)
                };

                // All buttons share one handler. It expects the clicked UserDefinedButtonControl
                // as its parameter and ignores anything else.
                viewModel.ClickCommand.SetExecutedWithParameter(this.ClickCommandExecuted);

                this.m_mainWrapPanel.Children.Add(userDefinedButton);
            }
        }

        private void ClickCommandExecuted(object sender)
        {
            var control = sender as UserDefinedButtonControl;
            if (control != null)
            {
                var vm = (IUserDefinedButtonViewModel)control.DataContext;

                // OK raises OkButtonClick with null sender and arguments and leaves the amount
                // unchanged, so subscribers read ActualAmount themselves.
                if (vm.ActionType == ButtonBehavior.Close)
                {
                    this.OkButtonClick?.Invoke(null, null);
                    return;
                }

                // After Clear, int.TryParse on "Clear" fails, so the digit step below is skipped.
                if (vm.ContentText == "Clear")
                {
                    this._amountString = string.Empty;
                    this.ActualAmount = 0;
                }

                // Digit buttons carry their digit as text. Pressing 1, 2 and 5 builds "125", which
                // GetDecimalValue turns into 1.25. A leading 0 gives "0", which shows as 0.00.
                if (int.TryParse(vm.ContentText, out var amountInteger))
                {
                    this._amountString += amountInteger.ToString();
                    this.ActualAmount = UINumPad.GetDecimalValue(this._amountString);
                }
            }
        }
    }
}
