namespace Pos.Windows
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Syrator.Foundation;
    using Syrator.Windows;

    using Pos.Settings;
    using Pos.Windows.Controls.Automation;
    using Pos.Windows.CustomControls;
    using Pos.Windows.Factories;
    using Pos.Windows.Interfaces.Factories;
    using Pos.Windows.Interfaces.ViewModels;

    /// <summary>
    /// Interaction logic for UITenders.xaml
    /// </summary>
    public partial class UITenders : BaseUserControl, INotifyPropertyChanged, IUIControl
    {
        #region Fields

        /// <summary>
        /// The source control.
        /// </summary>
        private TenderControl _sourceControl;

        /// <summary>
        /// The _user defined control factory
        /// </summary>
        private readonly IUserDefinedControlFactory _userDefinedControlFactory;

        /// <summary>
        /// The delegate for clicking a button.
        /// </summary>
        public EventHandler ButtonClick;

        #endregion

        #region Initialization and Termination

        /// <summary>
        /// The initializes a new instance of the <see cref="UITenders"/> class.
        /// </summary>
        /// <param name="control">
        /// The control.
        /// </param>
        public UITenders(TenderControl control)
        {
            // The XAML parts must exist before SourceControl is assigned, because its setter
            // styles the border.
            this.InitializeComponent();

            this._userDefinedControlFactory = new UserDefinedControlFactory();
            this.DataContext = this;
            this.SourceControl = control;
            // The first enabled tender is selected only after loading, once SetButtons may have
            // filled the panel.
            this.Loaded += this.OnLoaded;
        }

        #endregion

        #region Properties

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
                // The height is truncated to a short when copied back into the source control.
                this._sourceControl.Height = (short)base.Height;
            }
        }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        public short Left
        {
            get
            {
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
        /// Gets the selected tender.
        /// </summary>
        public Tender SelectedTender
        {
            get
            {
                // Returns the Tag of the first sticky-selected button, or null when nothing is
                // selected or the Tag is not a Tender.
                foreach (var child in this.m_mainWrapPanel.Children)
                {
                    var button = child as UserDefinedButtonControl;

                    if (button != null
                        && ((IUserDefinedButtonViewModel)button.DataContext).IsStickySelected)
                    {
                        var tender = button.Tag as Tender;

                        return tender;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the source control.
        /// </summary>
        public TenderControl SourceControl
        {
            get
            {
                return this._sourceControl;
            }

            set
            {
                this._sourceControl = value;
                this.BindVisualAttributes();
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
                base.Width = value;
                this._sourceControl.Width = (short)base.Width;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add a button
        /// </summary>
        /// <param name="panelButton">
        /// The panel button.
        /// </param>
        /// <param name="tender">
        /// The tender.
        /// </param>
        private void AddButton(PanelButton panelButton, Tender tender)
        {
            var buttonModel = this._userDefinedControlFactory.CreateUserDefinedButtonModel(panelButton);
            var viewModel = this._userDefinedControlFactory.CreateUserDefinedButtonViewModel(buttonModel);
            // Sticky buttons stay pressed, which is how the current choice is shown and later read
            // back by SelectedTender.
            viewModel.IsSticky = true;

            UserDefinedButtonControl userDefinedButton = new UserDefinedButtonControl(AutomationNameGenerator.GetUserDefinedButtonName(panelButton.Id))
            {
                DataContext = viewModel,
                Margin = new Thickness(5, 5, 0, 0),
                Tag = tender
            };

            viewModel.ClickCommand.SetExecutedWithParameter(this.ClickCommandExecuted);

            this.m_mainWrapPanel.Children.Add(userDefinedButton);
        }

        /// <summary>
        /// Add a tender button
        /// </summary>
        /// <param name="tender">
        /// The tender.
        /// </param>
        /// <param name="name">
        /// The tender name.
        /// </param>
        private void AddTenderButton(Tender tender, string name)
        {
            PanelButton panelButton = PanelButton.CreateFromTemplate(this._sourceControl.ButtonTemplate);
            panelButton.Behavior = ButtonBehavior.ExecuteFunction;
            panelButton.Left = 0;
            panelButton.Top = 0;
            panelButton.Text = name;
            // Each call adds to the source control's button collection, and SetButtons clears only
            // the on-screen panel, so repeated calls keep adding entries there.
            this.SourceControl.PanelButtons.AddNew(panelButton);

            this.AddButton(panelButton, tender);
        }

        /// <summary>
        /// Bind the visual attributes from the datamodel to the control
        /// </summary>
        private void BindVisualAttributes()
        {
            this.Width = this.SourceControl.Width;
            this.Height = this.SourceControl.Height;

            this.SetValue(Canvas.LeftProperty, (double)this.SourceControl.Left);
            this.SetValue(Canvas.TopProperty, (double)this.SourceControl.Top);

            // set color of backgound
            this._outerBorder.CornerRadius = new CornerRadius(this.SourceControl.CornerRadius);
            this._outerBorder.Background = new SolidColorBrush(
                System.Windows.Media.Color.FromArgb(
                    (byte)((double)0xff * this.SourceControl.BackgroundOpacity), this.SourceControl.BackgroundColor.R, this.SourceControl.BackgroundColor.G, this.SourceControl.BackgroundColor.B));
        }

        /// <summary>
        /// The on tender button clicked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        private void ClickCommandExecuted(object sender)
        {
            var control = sender as UserDefinedButtonControl;

            if (control != null)
            {
                // A direct cast, so a button whose Tag is not a Tender throws here.
                var tender = (Tender)control.Tag;
                this.SelectTender(tender);
            }
        }

        /// <summary>
        /// When loaded fire the first tender
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Auto click the first tender if there is no value set
            if (this.SelectedTender == null)
            {
                // Clicking goes through the normal handler so that ButtonClick fires for the
                // chosen tender.
                foreach (var child in this.m_mainWrapPanel.Children)
                {
                    var button = child as UserDefinedButtonControl;

                    if (button != null && button.IsEnabled)
                    {
                        this.ClickCommandExecuted(button);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The select button.
        /// </summary>
        /// <param name="selectMe">
        /// The select me.
        /// </param>
        private void SelectButton(Tender selectMe)
        {
            // Clearing every button first keeps at most one selected.
            this.UnCheckAll();

            foreach (var child in m_mainWrapPanel.Children)
            {
                var button = child as UserDefinedButtonControl;

                // Tenders are matched by reference, so only the exact instance stored in a
                // button's Tag is found.
                if (button != null && button.Tag as Tender == selectMe)
                {
                    ((IUserDefinedButtonViewModel)button.DataContext).IsStickySelected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// The select tender.
        /// </summary>
        /// <param name="tender">
        /// The tender.
        /// </param>
        private void SelectTender(Tender tender)
        {
            // A null tender leaves the current selection alone and raises no event.
            if (tender == null)
            {
                return;
            }

            this.SelectButton(tender);
            // The tender itself is passed as the sender, so listeners take it from the sender
            // argument.
            this.ButtonClick?.Invoke(tender, EventArgs.Empty);
        }

        /// <summary>
        /// Set buttons
        /// </summary>
        public void SetButtons()
        {
            // Removing the old buttons also drops the previous selection.
            this.m_mainWrapPanel.Children.Clear();

            // Only active, undeleted gift card or tab tenders that need authorization and allow
            // tips get a button.
            var queriedTenders = ((LocationSettings)PosWindowsClient.ClientInterface).Tenders.Values
                .Where(i => i.Active
                    && !i.IsDeleted
                    && i.RequiresAuthorization
                    && i.AllowTips
                    && (i.Type == TenderType.GiftCard || i.Type == TenderType.Tab));

            foreach (Tender tender in queriedTenders)
            {
                this.AddTenderButton(tender, tender.Name);
            }

            // Add and select the "All" tender
            if (this.m_mainWrapPanel.Children.Count > 0)
            {
                // The "All" choice is a new Tender whose Id is 0, which listeners can use to tell
                // it apart from real tenders.
                Tender tender = new Tender() { Id = 0 };
                this.AddTenderButton(tender, "All");
                this.SelectTender(tender);
            }
        }

        /// <summary>
        /// Uncheck all buttons
        /// </summary>
        private void UnCheckAll()
        {
            foreach (var child in this.m_mainWrapPanel.Children)
            {
                var button = child as UserDefinedButtonControl;

                if (button != null)
                {
                    ((IUserDefinedButtonViewModel)button.DataContext).IsStickySelected = false;
                }
            }
        }
        #endregion
    }
}
