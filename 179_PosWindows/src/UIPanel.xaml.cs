/*
 * Turns one layout Panel description into a WPF panel whose canvas holds one view per control in
 * it, with clicks from those views passed on to a handler. The constructor fills the canvas
 * through AddChildControls. BuildLogicalTree must then be called to apply size, position, border
 * and background and to wire item group navigators and tables. Create picks a specialised subclass
 * for a few negative panel ids. Child views that take this panel as their ParentClickHandler or
 * ParentPanel reach the outer handler through it. The Width and Height setters write their values
 * back into SourceControl.
 */
namespace Pos.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Syrator.FeatureFlags.Abstractions;
    using Syrator.Foundation;
    using Syrator.Services;
    using Syrator.Windows;
    using Pos.Windows.Controls.Automation;
    using Pos.Windows.CustomControls;
    using Pos.Windows.Factories;
    using Pos.Windows.Interfaces;
    using Pos.Windows.Interfaces.Factories;
    using Pos.Windows.Interfaces.ViewModels;
    using Menu = Pos.Menu;
    using Panel = Pos.Panel;

    /// <summary>
    /// Interaction logic for UIPanel.xaml.
    /// </summary>
    [DebuggerDisplay("SourceControl.Id: {SourceControl.Id}")]
    public partial class UIPanel : BaseUserControl, IControlClickHandler
    {
        /// <summary>
        /// The _client interface.
        /// </summary>
        private readonly ClientInterface _clientInterface = PosWindowsClient.ClientInterface;
        /// <summary>
        /// The _control click handler.
        /// </summary>
        private readonly IControlClickHandler _controlClickHandler;
        /// <summary>
        /// The _feature flag service.
        /// </summary>
        private readonly IFeatureFlagValueService _featureFlagService;
        /// <summary>
        /// The _menu.
        /// </summary>
        private readonly Menu _menu;
        /// <summary>
        /// The _order.
        /// </summary>
        private readonly Pos.State.Order _order;
        /// <summary>
        /// The _screen id.
        /// </summary>
        private readonly int _screenId;

        /// <summary>
        /// The _user defined control factory.
        /// </summary>
        private readonly IUserDefinedControlFactory _userDefinedControlFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIPanel"/> class.
        /// </summary>
        /// <param name="sourceControl">
        /// The source control.
        /// </param>
        /// <param name="handler">
        /// The handler.
        /// </param>
        /// <param name="screenId">
        /// The screen Id.
        /// </param>
        /// <param name="menu">
        /// The menu.
        /// </param>
        /// <param name="order">
        /// The order.
        /// </param>
        protected UIPanel(Panel sourceControl, IControlClickHandler handler, int screenId, Menu menu, Pos.State.Order order)
        {
            // Runs first because PanelCanvas and PanelRootBorder come from the XAML and are null
            // until this call. AddChildControls, at the end of the constructor, writes into
            // PanelCanvas.
            InitializeComponent();

            _userDefinedControlFactory = new UserDefinedControlFactory();
            _order = order;

            // Lets bindings in the XAML resolve against this panel's own properties.
            DataContext = this;

           // The automation name and id both come from the panel's Id, so UI automation can find a
           // panel by its layout id.
           SetValue(AutomationProperties.NameProperty, AutomationNameGenerator.GetUserDefinedPanelName(sourceControl.Id));
            SetValue(AutomationProperties.AutomationIdProperty, sourceControl.Id.ToString());

            SourceControl = sourceControl;
            _controlClickHandler = handler;
            _screenId = screenId;
            _menu = menu;

            _featureFlagService = ServiceProvider.Instance.ResolveInstance<IFeatureFlagValueService>(false);
            // Runs last because the children need SourceControl, _menu, _order and the factory set
            // above. Size, position and background are not applied here; that waits for
            // BuildLogicalTree.
            AddChildControls();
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
                // The base property changes the actual WPF layout size. The next line mirrors it
                // into the layout model.
                base.Height = value;

                // The cast to short drops any fractional part, so 120.7 is stored as 120 while the
                // WPF height stays 120.7.
                SourceControl.Height = (short)Height;
            }
        }
        /// <summary>
        /// Gets or sets the source control.
        /// </summary>
        public Panel SourceControl { get; set; }

        /// <summary>
        /// Gets the ui controls.
        /// </summary>
        public UIElementCollection UIControls => PanelCanvas.Children;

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

                // As with Height, the value is truncated when stored, so 80.9 becomes 80 in
                // SourceControl.Width.
                SourceControl.Width = (short)Width;
            }
        }


        /// <summary>
        /// The build logical tree.
        /// </summary>
        public void BuildLogicalTree()
        {
            // Applies size, position and background before the event wiring. Its Width and Height
            // assignments pass through this class's setters, so SourceControl receives the same
            // values back.
            BindVisualAttributes();

            // Item group navigators are created in AddChildControls without a click handler; their
            // ButtonClick is attached only here.
            InitializeItemGroupNavigatorControls(SourceControl);
            InitializeTables();
        }

        /// <summary>
        /// Creates the specified source control.
        /// </summary>
        /// <param name="sourceControl">
        /// The source control.
        /// </param>
        /// <param name="handler">
        /// The handler.
        /// </param>
        /// <param name="screenId">
        /// The screen Id.
        /// </param>
        /// <param name="menu">
        /// The menu.
        /// </param>
        /// <param name="order">
        /// The order.
        /// </param>
        /// <returns>
        /// The created panel.
        /// </returns>
        public static UIPanel Create(Panel sourceControl, IControlClickHandler handler = null, int screenId = 0, Menu menu = null, Pos.State.Order order = null)
        {
            // Four special ids get a subclass and every other id gets a plain UIPanel. Every
            // branch receives the same five arguments, so the default parameters (no handler,
            // screen 0, no menu, no order) pass through unchanged.
            switch (sourceControl.Id)
            {
                case -14:
                    return new Controls.Panels.HomeScreenUIPanel(sourceControl, handler, screenId, menu, order);
                case -6:
                    return new Controls.Panels.OpenTablesUIPanel(sourceControl, handler, screenId, menu, order);
                case -2:
                    return new Controls.Panels.ModifierUIPanel(sourceControl, handler, screenId, menu, order);
                case -4:
                    return new Controls.Panels.AdjustTipsUIPanel(sourceControl, handler, screenId, menu, order);
                default:
                    return new UIPanel(sourceControl, handler, screenId, menu, order);
            }
        }

        /// <summary>
        /// The get control.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the control.
        /// </typeparam>
        /// <returns>
        /// The control.
        /// </returns>
        public T GetControl<T>()
        {
            // The choice depends on the panel id. For a negative id the first match in canvas
            // order is returned. For any other id SingleOrDefault throws InvalidOperationException
            // if two matches exist. For example, two UIMenuCategory views on panel 5 throw, while
            // on panel -2 the lower one in canvas order is returned. Both return default(T) when
            // nothing matches.
            return SourceControl.Id < 0 ? PanelCanvas.Children.OfType<T>().FirstOrDefault() : PanelCanvas.Children.OfType<T>().SingleOrDefault();
        }

        /// <summary>
        /// The get controls.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the controls.
        /// </typeparam>
        /// <returns>
        /// The panel controls.
        /// </returns>
        public List<T> GetControls<T>()
        {
            // Returns a new list in canvas order, which follows ZOrder except for group
            // decorations; it is empty when no child matches.
            return PanelCanvas.Children.OfType<T>().ToList();
        }

        /// <summary>
        /// The hide.
        /// </summary>
        public void Hide()
        {
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The initialize tables.
        /// </summary>
        public void InitializeTables()
        {
            // Removing the handler before adding it keeps each table subscribed exactly once,
            // however often this method or BuildLogicalTree is called.
            foreach (var table in GetControls<UITable>())
            {
                table.OnTableClick -= OnTableClick;
                table.OnTableClick += OnTableClick;
            }
        }

        /// <summary>
        /// The on menu item click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        public void OnMenuItemClick(object sender, EventArgs e)
        {
            // The sender must be a PanelControl; any other type makes the explicit cast throw
            // InvalidCastException. The result of the handler is discarded here.
            _controlClickHandler.ProcessControlClick((PanelControl)sender);
        }

        /// <summary>
        /// The process control click.
        /// </summary>
        /// <param name="control">
        /// The control.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        bool IControlClickHandler.ProcessControlClick(PanelControl control)
        {
            // Child button view models get this panel as ParentClickHandler, so their clicks
            // arrive here and are handed to the handler given to the constructor.
            return _controlClickHandler.ProcessControlClick(control);
        }

        /// <summary>
        /// The process control event.
        /// </summary>
        /// <param name="behavior">
        /// The behavior.
        /// </param>
        /// <param name="parametersText">
        /// The parameters text.
        /// </param>
        void IControlClickHandler.ProcessControlEvent(ButtonBehavior behavior, string parametersText)
        {
            // Forwards control events from children the same way, without changing the behavior or
            // its parameter text.
            this._controlClickHandler.ProcessControlEvent(behavior, parametersText);
        }

        /// <summary>
        /// The show.
        /// </summary>
        public virtual void Show()
        {
            // After the panel is made visible, each menu category navigator on it is reset.
            // Children of any other type give null from the as-cast and are skipped.
            this.Visibility = Visibility.Visible;

            foreach (object control in UIControls)
            {
                var categories = control as UIMenuCategory;
                categories?.Reset();
            }
        }

        /// <summary>
        /// The add child controls.
        /// </summary>
        private void AddChildControls()
        {
            // Clearing first means the canvas holds only the children built from the current
            // SourceControl.
            PanelCanvas.Children.Clear();

            // Deleted controls are skipped and the rest are added in ascending ZOrder. Canvas
            // children added later are drawn over earlier ones at equal ZIndex, so a higher ZOrder
            // usually ends up on top. A control type with no case here adds nothing.
            foreach (var panelControl in SourceControl.Controls.Values.Where(i => !i.IsDeleted).OrderBy(i => i.ZOrder))
            {
                switch (panelControl.ControlType)
                {
                    case PanelControlType.Button:
                        var buttonControl = panelControl as PanelButton;
                        if (buttonControl != null)
                        {
                            // The factory builds a model from the layout button and then a view
                            // model from that model; the view is bound to the view model through
                            // DataContext.
                            var model = this._userDefinedControlFactory.CreateUserDefinedButtonModel(buttonControl);
                            var viewModel = this._userDefinedControlFactory.CreateUserDefinedButtonViewModel(model);
                            
                            // Only buttons whose action is OverrideOrderConfirmationDisplay and
                            // whose parameters have that exact type go into this branch.
                            if (viewModel.ActionType == ButtonBehavior.OverrideOrderConfirmationDisplay
                                && viewModel.ActionParametersModel is Pos.Settings.Layout.Buttons.Parameters.OverrideOrderConfirmationDisplayParameters parameters)

                            {
                                // IsSticky and IsStickySelected are both set to whether the client
                                // says this terminal can claim the display identified by the
                                // parameters' options id.
                                viewModel.IsSticky = viewModel.IsStickySelected 
                                    = _clientInterface.IsOrderConfirmationDisplayClaimableForCurrentTerminal(parameters.OrderConfirmationDisplayOptionsId);
                            }

                            viewModel.ParentClickHandler = this;
                            var item = new UserDefinedButtonControl(AutomationNameGenerator.GetUserDefinedButtonName(panelControl.Id)) { DataContext = viewModel };

                            // Prices appear only when the ordering option is on and the button
                            // orders an item; other actions never show a price.
                            if (_clientInterface.Options.Ordering.ShowItemPriceOnButton && viewModel.ActionType == ButtonBehavior.OrderItem)
                            {
                                // The item id is read from the button's XML action parameters and
                                // then looked up in the client's item list.
                                OrderItemParameters parameterToCheck = OrderItemParameters.FromXml(viewModel.ActionParameters);

                                var orderedItem = _clientInterface.Items.GetById(parameterToCheck.ItemId);

                                // When the item is not found the price keeps whatever the view
                                // model already held, yet ShowPrice is still turned on below.
                                if (orderedItem != null)
                                {
                                    viewModel.PriceValue = orderedItem.Price;
                                }

                                viewModel.ShowPrice = true; 
                            }

                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.Clock:
                        var clockControl = panelControl as PanelClock;
                        if (clockControl != null)
                        {
                            var item = new UIClock(clockControl) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;
                    case PanelControlType.Image:
                        var imageControl = panelControl as PanelImage;
                        if (imageControl != null)
                        {
                            var item = new UIImage(imageControl) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;
                    case PanelControlType.KeyIngredientSummary:
                        // Uses a direct cast instead of as, so a control of another type with this
                        // ControlType throws InvalidCastException rather than being skipped.
                        var kis = new Pos.Windows.Controls.UIKeyIngredientSummaryViewModel((KeyIngredientSummaryControl)panelControl);
                        var kisView = new Pos.Windows.Controls.UIKeyIngredientSummaryView { DataContext = kis };
                        // This view is placed on the canvas here from the control's Top and Left.
                        Canvas.SetTop(kisView, panelControl.Top);
                        Canvas.SetLeft(kisView, panelControl.Left);
                        PanelCanvas.Children.Add(kisView);

                        break;
                    case PanelControlType.Order:
                        var panelOrder = panelControl as PanelOrder;
                        if (panelOrder != null)
                        {
                            var item = new UIOrderList(panelOrder, _order) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;
                    case PanelControlType.ModOrder:
                        var panelModOrder = panelControl as PanelModOrder;
                        if (panelModOrder != null)
                        {
                            var item = new Pos.Windows.Controls.UIModOrderList(panelModOrder) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;
                    case PanelControlType.Label:
                        var label = panelControl as LabelControl;
                        if (label != null)
                        {
                            var control = new UILabel(label) { ParentPanel = this };
                            PanelCanvas.Children.Add(control);
                        }

                        break;

                    case PanelControlType.Lane:
                        var panelLane = panelControl as LaneControl;
                        if (panelLane != null)
                        {
                            var item = new UILane(panelLane) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.PartyList:
                        var panelParty = panelControl as PartyListControl;
                        if (panelParty != null)
                        {
                            var item = new UIPartyList(panelParty) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.GroupDecoration:
                        var groupDecoration = panelControl as GroupDecoration;
                        if (groupDecoration != null)
                        {
                            var item = new UIGroupDecoration(groupDecoration);
                            // Inserting at index 0 puts every group decoration behind all other
                            // children, even those added later. Among decorations the order is
                            // reversed: with ZOrder 1 then 3, the canvas ends up as [3, 1, ...],
                            // so 3 is drawn beneath 1.
                            PanelCanvas.Children.Insert(0, item);
                        }

                        break;

                    case PanelControlType.ModGroup:
                        {
                            // Unlike the cases above, no null check guards this as-cast. A control
                            // of another type reaches the constructor as null. The same holds for
                            // the navigator cases below.
                            var item = new UIModGroup(panelControl as PanelModGroup);
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.CategoryNavigator:
                        {
                            var item = new UIMenuCategory(panelControl as PanelMenuCategoryNavigator, _menu) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.ItemGroupNavigator:
                        {
                            // No ParentPanel is set for this navigator; its clicks are wired by
                            // InitializeItemGroupNavigatorControls during BuildLogicalTree.
                            var panelItemGroupNavigator = panelControl as PanelItemGroupNavigator;
                            
                            var item = new UIItemGroupNavigator(panelItemGroupNavigator);
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.ModItemNavigator:
                        {
                            var item = new UIPanelModItemNavigator(panelControl as PanelModItemNavigator) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.MenuItemNavigator:
                        {
                            // MenuId is 0 when the panel was created without a menu.
                            var item = new UIPanelMenuItemNavigator(panelControl as PanelMenuItemNavigator)
                            {
                                MenuId = _menu?.Id ?? 0
                            };

                            this.PanelCanvas.Children.Add(item);
                            break;
                        }

                    case PanelControlType.PivotSeat:
                        {
                            var panelPivotSeat = panelControl as PivotSeatControl;
                            if (panelPivotSeat != null)
                            {
                                var item = new UIPivotSeat(panelPivotSeat) { ParentPanel = this };
                                PanelCanvas.Children.Add(item);
                            }
                        }

                        break;

                    case PanelControlType.Tenders:
                        var tenderControl = panelControl as TenderControl;
                        if (tenderControl != null)
                        {
                            var item = new UITenders(tenderControl) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.NumPad:
                        var numPad = panelControl as PanelNumPad;
                        if (numPad != null)
                        {
                            var item = new UINumPad(numPad) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.TippablePayments:
                        var tipPayment = panelControl as TippablePayments;
                        if (tipPayment != null)
                        {
                            var item = new UITippablePayments(tipPayment) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;
                    case PanelControlType.Separator:

                        var separatorControl = panelControl as PanelSeparator;
                        if (separatorControl != null)
                        {
                            var item = new UISeparator(separatorControl);
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.Table:
                        var panelTable = panelControl as PanelTable;
                        if (panelTable != null)
                        {
                            var item = new UITable(panelTable) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.WaitList:
                        var waitListControl = panelControl as PanelWaitList;
                        if (waitListControl != null)
                        {
                            // The wait list is shown through a ContentPresenter, so its look comes
                            // from whatever template resolves for WaitListViewModel. It listens to
                            // the client only while the presenter is loaded.
                            var waitList = new ViewModels.WaitListViewModel(waitListControl);
                            var item = new System.Windows.Controls.ContentPresenter() { Content = waitList };
                            // These two handlers are the only calls to Resume and Pause, so every
                            // load and unload of the presenter switches the wait list.
                            item.Loaded += (sender, e) => waitList.Resume();
                            item.Unloaded += (sender, e) => waitList.Pause();
                            PanelCanvas.Children.Add(item);
                        }

                        break;

                    case PanelControlType.LanePreview:
                        var panelLanePreview = panelControl as LanePreview;
                        if (panelLanePreview != null)
                        {
                            var item = new Controls.LanePreviewPanelView(panelLanePreview) { ParentPanel = this };
                            PanelCanvas.Children.Add(item);
                        }

                        break;
                }
            }

            // GetControl relies on the canvas being filled, so this pairing runs only after the
            // loop. For a panel with a non-negative id, two category navigators or two menu item
            // navigators make it throw.
            var categoryNavigatorControl = GetControl<UIMenuCategory>();
            var menuNavigatorControl = GetControl<UIPanelMenuItemNavigator>();
            // Wiring happens only when both navigators exist. A category click then changes what
            // the item navigator shows, and an item click reaches the outer handler through
            // OnMenuItemClick.
            if (categoryNavigatorControl != null && menuNavigatorControl != null)
            {
                categoryNavigatorControl.ButtonClick += menuNavigatorControl.OnCategoryChanged;
                menuNavigatorControl.ButtonClick += OnMenuItemClick;
            }
        }

        /// <summary>
        /// Binds the visual attributes.
        /// </summary>
        private void BindVisualAttributes()
        {
            // Goes through this class's setters, which store the truncated values back into
            // SourceControl.
            Width = SourceControl.Width;
            Height = SourceControl.Height;

            // Canvas attached properties place this panel inside the parent canvas at the layout's
            // Left and Top.
            SetValue(Canvas.LeftProperty, (double)SourceControl.Left);
            SetValue(Canvas.TopProperty, (double)SourceControl.Top);

            // Single gives a 1-pixel border and Double gives 2; any other border type keeps the
            // thickness set in the XAML.
            switch (SourceControl.BorderType)
            {
                case BorderType.Single:
                    PanelRootBorder.BorderThickness = new Thickness(1);
                    break;
                case BorderType.Double:
                    PanelRootBorder.BorderThickness = new Thickness(2);
                    break;
            }

            if (!SourceControl.InheritBackgroundFromScreen)
            {
                if (SourceControl.BackgroundImage != null)
                {
                    // The stored background image is converted to a bitmap, and that bitmap is
                    // loaded into a WPF image source for the brush.
                    var imageBrush = new ImageBrush(ImageHelper.LoadBitmap(SourceControl.BackgroundImage.ToBitmap()));
                    switch (SourceControl.BackgroundImageDisplayMode)
                    {
                        // With an absolute viewport of the image's own width and height and
                        // Stretch.None, the image keeps its native size. Only the Tile case
                        // repeats it over the panel. Any other display mode keeps the ImageBrush
                        // defaults.
                        case BackgroundImageDisplayMode.Stretch:
                            imageBrush.TileMode = TileMode.None;
                            imageBrush.Stretch = System.Windows.Media.Stretch.None;
                            imageBrush.ViewportUnits = BrushMappingMode.Absolute;
                            imageBrush.Viewport = new Rect(0, 0, SourceControl.BackgroundImage.Width, SourceControl.BackgroundImage.Height);
                            break;
                        case BackgroundImageDisplayMode.Tile:
                            imageBrush.TileMode = TileMode.Tile;
                            imageBrush.Stretch = System.Windows.Media.Stretch.None;
                            imageBrush.ViewportUnits = BrushMappingMode.Absolute;
                            imageBrush.Viewport = new Rect(0, 0, SourceControl.BackgroundImage.Width, SourceControl.BackgroundImage.Height);
                            break;
                    }

                    Background = imageBrush;
                }
                else
                {
                    // Without a background image, the panel's own background colour is used.
                    Background = SourceControl.BackgroundColor.ToColor().ConvertToBrush();
                }
            }
            else
            {
                // Inheriting means taking the default panel colour of the screen this panel was
                // created for.
                var defaultScreenForLocation = _clientInterface.Screens.GetById(_screenId);
                // When the screen id is not found and exactly one screen exists, that screen is
                // used. For example, Create's default screen id 0 with a single configured screen
                // still gets that screen's colour. With several screens and no match, Background
                // is left unchanged.
                if (defaultScreenForLocation == null && _clientInterface.Screens.Count == 1)
                {
                    defaultScreenForLocation = _clientInterface.Screens.First().Value;
                }

                if (defaultScreenForLocation != null)
                {
                    Background = defaultScreenForLocation.DefaultPanelColor.ToColor().ConvertToBrush();
                }

            }

            // Corner radius and border colour are applied in every background case.
            PanelRootBorder.CornerRadius = new CornerRadius(SourceControl.CornerRadius);
            PanelRootBorder.BorderBrush = SourceControl.BorderColor.ToColor().ConvertToBrush();
        }

        /// <summary>
        /// The initialize item group navigator controls.
        /// </summary>
        /// <param name="panel">
        /// The panel.
        /// </param>
        private void InitializeItemGroupNavigatorControls(Panel panel)
        {
            foreach (var group in GetControls<UIItemGroupNavigator>())
            {
                // Clicks on item group navigator buttons go through OnMenuItemClick to the outer
                // handler.
                group.ButtonClick += OnMenuItemClick;
            }
        }

        /// <summary>
        /// The on table click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnTableClick(object sender, EventArgs e)
        {
            // The current employee's job decides the behaviour; the job is looked up by the job id
            // of the employee's current job.
            var employeeState = _clientInterface.CurrentEmployeeState;
            var job = _clientInterface.Settings.Jobs.GetById(employeeState.CurrentJob.JobId);
            // For a hostess job this handler changes nothing, so selections made earlier stay in
            // place.
            if (!job.IsHostess)
            {
                // The list is materialized before any table changes, so the set to clear is fixed.
                // The clicked table is not excluded: any table selected at this moment is cleared,
                // the sender included.
                var otherSelectedTables = this.GetControls<UITable>().Where(i => null != i && i.IsSelected).ToList();
                foreach (var table in otherSelectedTables)
                {
                    if (null != table)
                    {
                        table.IsSelected = false;
                    }
                }
            }
        }
    }
}
