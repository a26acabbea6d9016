using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Pos.Common.Mvvm.Commands;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Common.Mvvm.Helpers;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.CustomControls
{
    /// <summary>
    /// Interaction logic for BumpBar.
    /// </summary>
    [TemplatePart(Name = "PART_ContentGrid", Type = typeof(Grid))]
    public class BumpBarControl : Control
    {
        /// <summary>
        /// The default commands for ActionMenuCommand and BumpExpanderCommand are created once in
        /// the property metadata, so every BumpBarControl shares the same instances. They therefore
        /// hold no per-control state and reach their control only through the execute argument,
        /// which must be the BumpBarControl itself.
        /// </summary>
        public static readonly DependencyProperty ActionMenuCommandProperty = DependencyProperty.Register("ActionMenuCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata(new DelegateCommand(ActionMenuCommandExecuted)));
        public static readonly DependencyProperty BumpCommandProperty = DependencyProperty.Register("BumpCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty BumpExpanderCommandProperty = DependencyProperty.Register("BumpExpanderCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata(new DelegateCommand(BumpExpanderCommandExecuted)));
        public static readonly DependencyProperty BumpIndexProperty = DependencyProperty.Register("BumpIndex", typeof(int), typeof(BumpBarControl), new PropertyMetadata(0));
        public static readonly DependencyProperty FireCommandProperty = DependencyProperty.Register("FireCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty IsActionMenuActivatedProperty = DependencyProperty.Register("IsActionMenuActivated", typeof(bool), typeof(BumpBarControl), new PropertyMetadata(false));
        public static readonly DependencyProperty IsBumpExpanderActivatedProperty = DependencyProperty.Register("IsBumpExpanderActivated", typeof(bool), typeof(BumpBarControl), new PropertyMetadata(false));
        public static readonly DependencyProperty IsFireEnabledProperty = DependencyProperty.Register("IsFireEnabled", typeof(bool), typeof(BumpBarControl), new PropertyMetadata(false));
        public static readonly DependencyProperty MainContentProperty = DependencyProperty.Register("MainContent", typeof(DataTemplate), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty MainContentSelectorProperty = DependencyProperty.Register("MainContentSelector", typeof(System.Windows.Controls.DataTemplateSelector), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty MoveDownCommandProperty = DependencyProperty.Register("MoveDownCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty MoveUpCommandProperty = DependencyProperty.Register("MoveUpCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty PageDownCommandProperty = DependencyProperty.Register("PageDownCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty PageUpCommandProperty = DependencyProperty.Register("PageUpCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty RecallCommandProperty = DependencyProperty.Register("RecallCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty SummaryCommandProperty = DependencyProperty.Register("SummaryCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());
        public static readonly DependencyProperty ToggleActiveViewCommandProperty = DependencyProperty.Register("ToggleActiveViewCommand", typeof(DelegateCommand), typeof(BumpBarControl), new PropertyMetadata());

        #region Constructor

        static BumpBarControl()
        {
            // This points the default style key at this type so WPF finds the template, and with
            // it PART_ContentGrid, in the theme dictionary.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BumpBarControl), new FrameworkPropertyMetadata(typeof(BumpBarControl)));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the action menu command.
        /// </summary>
        /// <value>The action menu command.</value>
        public DelegateCommand ActionMenuCommand
        {
            get { return (DelegateCommand)GetValue(ActionMenuCommandProperty); }
            set { SetValue(ActionMenuCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the bump command.
        /// </summary>
        /// <value>The bump command.</value>
        public DelegateCommand BumpCommand
        {
            get { return (DelegateCommand)GetValue(BumpCommandProperty); }
            set { SetValue(BumpCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the bump expander command.
        /// </summary>
        /// <value>The bump expander command.</value>
        public DelegateCommand BumpExpanderCommand
        {
            get { return (DelegateCommand)GetValue(BumpExpanderCommandProperty); }
            set { SetValue(BumpExpanderCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the bump.
        /// </summary>
        /// <value>The index of the bump.</value>
        public int BumpIndex
        {
            get { return (int)GetValue(BumpIndexProperty); }
            set { SetValue(BumpIndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets the fire command.
        /// </summary>
        /// <value>The fire command.</value>
        public DelegateCommand FireCommand
        {
            get { return (DelegateCommand)GetValue(FireCommandProperty); }
            set { SetValue(FireCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is action menu activated.
        /// </summary>
        /// <value><c>true</c> if this instance is action menu activated; otherwise, <c>false</c>.</value>
        public bool IsActionMenuActivated
        {
            get { return (bool)GetValue(IsActionMenuActivatedProperty); }
            set { SetValue(IsActionMenuActivatedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is bump expander activated.
        /// </summary>
        /// <value><c>true</c> if this instance is bump expander activated; otherwise, <c>false</c>.</value>
        public bool IsBumpExpanderActivated
        {
            get { return (bool)GetValue(IsBumpExpanderActivatedProperty); }
            set { SetValue(IsBumpExpanderActivatedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is fire button enabled].
        /// </summary>
        /// <value><c>true</c> if [is fire button enabled]; otherwise, <c>false</c>.</value>
        public bool IsFireEnabled
        {
            get { return (bool)GetValue(IsFireEnabledProperty); }
            set { SetValue(IsFireEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the main content.
        /// </summary>
        /// <value>The main content.</value>
        public DataTemplate MainContent
        {
            get { return (DataTemplate)GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the main content selector.
        /// </summary>
        /// <value>The main content selector.</value>
        public System.Windows.Controls.DataTemplateSelector MainContentSelector
        {
            get { return (System.Windows.Controls.DataTemplateSelector)GetValue(MainContentSelectorProperty); }
            set { SetValue(MainContentSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the move down command.
        /// </summary>
        /// <value>The move down command.</value>
        public DelegateCommand MoveDownCommand
        {
            get { return (DelegateCommand)GetValue(MoveDownCommandProperty); }
            set { SetValue(MoveDownCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the move up command.
        /// </summary>
        /// <value>The move up command.</value>
        public DelegateCommand MoveUpCommand
        {
            get { return (DelegateCommand)GetValue(MoveUpCommandProperty); }
            set { SetValue(MoveUpCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the page down command.
        /// </summary>
        /// <value>The page down command.</value>
        public DelegateCommand PageDownCommand
        {
            get { return (DelegateCommand)GetValue(PageDownCommandProperty); }
            set { SetValue(PageDownCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the page up command.
        /// </summary>
        /// <value>The page up command.</value>
        public DelegateCommand PageUpCommand
        {
            get { return (DelegateCommand)GetValue(PageUpCommandProperty); }
            set { SetValue(PageUpCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the recall command.
        /// </summary>
        /// <value>The recall command.</value>
        public DelegateCommand RecallCommand
        {
            get { return (DelegateCommand)GetValue(RecallCommandProperty); }
            set { SetValue(RecallCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the summary command.
        /// </summary>
        /// <value>The summary command.</value>
        public DelegateCommand SummaryCommand
        {
            get { return (DelegateCommand)GetValue(SummaryCommandProperty); }
            set { SetValue(SummaryCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the toggle active view command.
        /// </summary>
        /// <value>The toggle active view command.</value>
        public DelegateCommand ToggleActiveViewCommand
        {
            get { return (DelegateCommand)GetValue(ToggleActiveViewCommandProperty); }
            set { SetValue(ToggleActiveViewCommandProperty, value); }
        }

        #endregion

        #region Private Fields

        private IBumpBarViewModel _bumpBarViewModel;
        private Grid _contentGrid;

        #endregion

        #region Private Methods

        /// <summary>
        /// Actions the menu command executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private static void ActionMenuCommandExecuted(object sender)
        {
            // Any argument that is not a BumpBarControl, including null, makes this a no-op rather
            // than an error.
            var bumpBarControl = sender as BumpBarControl;
            if (bumpBarControl != null) bumpBarControl.IsActionMenuActivated = !bumpBarControl.IsActionMenuActivated;
        }

        /// <summary>
        /// Bumps the bar view model on property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void BumpBarViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two property names trigger work; every other change from the view model
            // is ignored.
            if (Equals(e.PropertyName, "VisibleOrderCount"))
            {
                SetDisabledButtons();
            }
            else if (Equals(e.PropertyName, "IsSplitScreenEnabled"))
            {
                SetColumnSpan();
            }
        }

        /// <summary>
        /// Bumps the expander command executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private static void BumpExpanderCommandExecuted(object sender)
        {
            // The same rule as the action menu toggle applies: only a BumpBarControl argument
            // flips the flag.
            var bumpBarControl = sender as BumpBarControl;
            if (bumpBarControl != null) bumpBarControl.IsBumpExpanderActivated = !bumpBarControl.IsBumpExpanderActivated;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // FindName returns null when the template has no part of this name. The cast only
            // throws when the part exists and is not a Grid.
            _contentGrid = (Grid)Template.FindName("PART_ContentGrid", this);

            // Removing before adding keeps a single handler when the template is applied more than
            // once. Removing a handler that was never added does nothing.
            DataContextChanged -= OnDataContextChanged;
            DataContextChanged += OnDataContextChanged;

            if (DataContext != null)
            {
                // The DataContext must implement IBumpBarViewModel; anything else throws
                // InvalidCastException here.
                _bumpBarViewModel = (IBumpBarViewModel)DataContext;
                SetColumnSpan();

                // The same remove-then-add pattern means re-running this for the same view model
                // never doubles the PropertyChanged handler.
                _bumpBarViewModel.PropertyChanged -= BumpBarViewModelOnPropertyChanged;
                _bumpBarViewModel.PropertyChanged += BumpBarViewModelOnPropertyChanged;

                SetCustomBinding();
            }
        }

        /// <summary>
        /// This covers a DataContext that arrives or changes after the template was applied,
        /// repeating the wiring done in OnApplyTemplate. A null DataContext changes nothing, so
        /// _bumpBarViewModel keeps the previous view model.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext != null)
            {
                _bumpBarViewModel = (IBumpBarViewModel)DataContext;
                SetColumnSpan();

                _bumpBarViewModel.PropertyChanged -= BumpBarViewModelOnPropertyChanged;
                _bumpBarViewModel.PropertyChanged += BumpBarViewModelOnPropertyChanged;

                SetCustomBinding();
            }
        }

        /// <summary>
        /// Sets the column span.
        /// </summary>
        private void SetColumnSpan()
        {
            // Nothing happens without a view model or when the control is not a direct child of a
            // Grid, since the column span is a Grid attached property.
            if (_bumpBarViewModel == null || !(Parent is Grid))
            {
                return;
            }

            // The span is applied on the dispatcher, and IsSplitScreenEnabled is read when the
            // callback runs, not when it is queued.
            DispatcherService.BeginInvoke(() =>
            {
                // Split screen takes one column; otherwise the control stretches across two.
                if (_bumpBarViewModel.IsSplitScreenEnabled)
                {
                    Grid.SetColumnSpan(this, 1);
                }
                else
                {
                    Grid.SetColumnSpan(this, 2);
                }
            });
        }

        /// <summary>
        /// Sets the custom binding.
        /// </summary>
        private void SetCustomBinding()
        {
            // Only the navigation and order commands are bound to the view model.
            // ActionMenuCommand and BumpExpanderCommand keep their built-in toggles unless set
            // from outside, and ToggleActiveViewCommand is left as it is.
            BindingHelper.SetBasicBinding("BumpCommand", BumpCommandProperty, _bumpBarViewModel, this, BindingMode.Default);
            BindingHelper.SetBasicBinding("FireCommand", FireCommandProperty, _bumpBarViewModel, this);
            BindingHelper.SetBasicBinding("SummaryCommand", SummaryCommandProperty, _bumpBarViewModel, this);
            BindingHelper.SetBasicBinding("PageUpCommand", PageUpCommandProperty, _bumpBarViewModel, this);
            BindingHelper.SetBasicBinding("PageDownCommand", PageDownCommandProperty, _bumpBarViewModel, this);
            BindingHelper.SetBasicBinding("RecallCommand", RecallCommandProperty, _bumpBarViewModel, this);
            BindingHelper.SetBasicBinding("MoveUpCommand", MoveUpCommandProperty, _bumpBarViewModel, this);
            BindingHelper.SetBasicBinding("MoveDownCommand", MoveDownCommandProperty, _bumpBarViewModel, this);
        }

        /// <summary>
        /// Sets the disabled buttons.
        /// </summary>
        private void SetDisabledButtons()
        {
            // This runs on the dispatcher and reads VisibleOrderCount when it runs. Buttons with
            // neither a numeric CommandParameter nor the expander name keep their current
            // IsEnabled.
            DispatcherService.BeginInvoke(() =>
            {
                foreach (var button in VisualHelper.FindVisualChildren<Button>(_contentGrid))
                {
                    int commandParam;
                    // CommandParameter is parsed from its string form, so both an int and a XAML
                    // string such as "3" count as a slot number.
                    if (button.CommandParameter != null && int.TryParse(button.CommandParameter.ToString(), out commandParam))
                    {
                        // A slot is enabled when its number does not exceed the visible count.
                        // With 3 visible orders, slots 1 to 3 are enabled and slot 4 onward is
                        // disabled. With 0, every slot from 1 up is disabled.
                        button.IsEnabled = commandParam <= _bumpBarViewModel.VisibleOrderCount;
                    }
                    else if (button.Name == "PART_BumpExpanderButton")
                    {
                        // The expander is enabled only when the orders exceed the threshold for
                        // the current layout. In split screen, 9 orders enable it and 8 do not. In
                        // full screen it needs 16, so 15 still leave it disabled.
                        if (_bumpBarViewModel.IsSplitScreenEnabled)
                        {
                            button.IsEnabled = 8 < _bumpBarViewModel.VisibleOrderCount;
                        }
                        else
                        {
                            button.IsEnabled = 15 < _bumpBarViewModel.VisibleOrderCount;
                        }
                    }
                }
            });
        }

        #endregion
    }
}
