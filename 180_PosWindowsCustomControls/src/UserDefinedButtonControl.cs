/*
 * A WPF templated control draws a point-of-sale button whose text, visibility flags, size, command
 * and position all come from an IUserDefinedButtonViewModel supplied as its DataContext. When the
 * template is applied or the DataContext changes to a non-null value, it caches that view model,
 * subscribes to its tooltip view model, rebuilds the tooltip on the dispatcher, binds its
 * dependency properties to view-model properties and places itself on a Canvas. A left press and
 * release run ClickCommand only when IsButtonEnabled is true and the release follows a press
 * recorded on this control. While disabled, presses just open the tooltip, and hover or touch open
 * and close it. Dispose releases the view model and tooltip and detaches the input handlers, and a
 * second call throws.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Pos.Common.Mvvm.Commands;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Common.Mvvm.Helpers;
using Pos.Windows.CustomControls.Converters;
using Pos.Windows.Interfaces.Controls;
using Pos.Windows.Interfaces.ViewModels;

namespace Pos.Windows.CustomControls
{
  /// <summary>
  /// The template must contain a ContentControl with this name: OnApplyTemplate stores it, and
  /// SetProperties writes its Content and ContentTemplate as soon as a view model is present.
  /// </summary>
  [TemplatePart(Name = "PART_ButtonContentControl", Type = typeof(ContentControl))]
  public class UserDefinedButtonControl : Control, IUserDefinedButtonControl, IDisposable
  {

    #region Dependency Properties

    /// <summary>
    /// All fields are assigned in the static constructor, where text properties default to null,
    /// visibility properties to Visible and IsButtonEnabled to true.
    /// </summary>
    public static readonly DependencyProperty AvailableQuantityTextProperty;
    public static readonly DependencyProperty AvailableQuantityVisibilityProperty;
    public static readonly DependencyProperty ClickCommandProperty;
    public static readonly DependencyProperty ContentTextProperty;
    public static readonly DependencyProperty ImageSourceProperty;
    public static readonly DependencyProperty ImageVisibilityProperty;
    public static readonly DependencyProperty IsButtonEnabledProperty;
    public static readonly DependencyProperty ModifierWeightTextProperty;
    public static readonly DependencyProperty ModifierWeightVisibilityProperty;
    public static readonly DependencyProperty OrderQuantityTextProperty;
    public static readonly DependencyProperty OrderQuantityVisibilityProperty;
    public static readonly DependencyProperty PriceTextProperty;
    public static readonly DependencyProperty PriceVisibilityProperty;

    #endregion Dependency Properties

    #region Public Data Members

    public string AvailableQuantityText
    {
      get
      {
        return (string)GetValue(AvailableQuantityTextProperty);
      }
      set
      {
        SetValue(AvailableQuantityTextProperty, value);
      }
    }

    public Visibility AvailableQuantityVisibility
    {
      get
      {
        return (Visibility)GetValue(AvailableQuantityVisibilityProperty);
      }
      set
      {
        SetValue(AvailableQuantityVisibilityProperty, value);
      }
    }

    /// <summary>
    /// SetCustomBindings binds this from the view model, and OnMouseLeftButtonUp calls Execute on
    /// it without a null check, so the view model must supply a command before a click completes.
    /// </summary>
    public DelegateCommand ClickCommand
    {
      get
      {
        return (DelegateCommand)GetValue(ClickCommandProperty);
      }
      set
      {
        SetValue(ClickCommandProperty, value);
      }
    }

    public string ContentText
    {
      get
      {
        return (string)GetValue(ContentTextProperty);
      }
      set
      {
        SetValue(ContentTextProperty, value);
      }
    }
    public string ImageSource
    {
      get
      {
        return (string)GetValue(ImageSourceProperty);
      }
      set
      {
        SetValue(ImageSourceProperty, value);
      }
    }

    public Visibility ImageVisibility
    {
      get
      {
        return (Visibility)GetValue(ImageVisibilityProperty);
      }
      set
      {
        SetValue(ImageVisibilityProperty, value);
      }
    }

    /// <summary>
    /// This is the flag the mouse handlers check, bound two-way in SetCustomBindings; it is
    /// distinct from the inherited IsEnabled.
    /// </summary>
    public bool IsButtonEnabled
    {
      get
      {
        return (bool)GetValue(IsButtonEnabledProperty);
      }
      set
      {
        SetValue(IsButtonEnabledProperty, value);
      }
    }

    public string ModifierWeightText
    {
      get
      {
        return (string)GetValue(ModifierWeightTextProperty);
      }
      set
      {
        SetValue(ModifierWeightTextProperty, value);
      }
    }

    public Visibility ModifierWeightVisibility
    {
      get
      {
        return (Visibility)GetValue(ModifierWeightVisibilityProperty);
      }
      set
      {
        SetValue(ModifierWeightVisibilityProperty, value);
      }
    }

    public string OrderQuantityText
    {
      get
      {
        return (string)GetValue(OrderQuantityTextProperty);
      }
      set
      {
        SetValue(OrderQuantityTextProperty, value);
      }
    }

    public Visibility OrderQuantityVisibility
    {
      get
      {
        return (Visibility)GetValue(OrderQuantityVisibilityProperty);
      }
      set
      {
        SetValue(OrderQuantityVisibilityProperty, value);
      }
    }

    public string PriceText
    {
      get
      {
        return (string)GetValue(PriceTextProperty);
      }
      set
      {
        SetValue(PriceTextProperty, value);
      }
    }

    public Visibility PriceVisibility
    {
      get
      {
        return (Visibility)GetValue(PriceVisibilityProperty);
      }
      set
      {
        SetValue(PriceVisibilityProperty, value);
      }
    }

    /// <summary>
    /// These explicit implementations expose the inherited FrameworkElement members through
    /// IUserDefinedButtonControl, so callers holding only the interface can read size and set
    /// DataContext, IsEnabled and Visibility.
    /// </summary>
    double IUserDefinedButtonControl.ActualHeight
    {
      get
      {
        return ActualHeight;
      }
    }

    double IUserDefinedButtonControl.ActualWidth
    {
      get
      {
        return ActualWidth;
      }
    }

    object IUserDefinedButtonControl.DataContext
    {
      get
      {
        return DataContext;
      }
      set
      {
        DataContext = value;
      }
    }

    /// <summary>
    /// IsEnabled is separate from the bound IsButtonEnabled that the click handlers check.
    /// </summary>
    bool IUserDefinedButtonControl.IsEnabled
    {
      get
      {
        return IsEnabled;
      }

      set
      {
        IsEnabled = value;
      }
    }

    Visibility IUserDefinedButtonControl.Visibility
    {
      get
      {
        return Visibility;
      }
      set
      {
        Visibility = value;
      }
    }

    #endregion Public Data Members

    #region Private Data Members

    /// <summary>
    /// Built by SetToolTipControl and also assigned to ToolTip; it is replaced and disposed
    /// whenever the tooltip is rebuilt.
    /// </summary>
    private IButtonToolTipControl _buttonToolTipControl;
    private ContentControl _contentControl;
    private bool _isDisposed;
    /// <summary>
    /// Holds the sender of the last press accepted while enabled; OnMouseLeftButtonUp reads and
    /// clears it to pair each release with a press.
    /// </summary>
    private object _mouseLeftButtonDownSender;
    /// <summary>
    /// Cached cast of DataContext, null until the template is applied or a non-null DataContext
    /// arrives; Dispose disposes it, so the control treats the view model as its own.
    /// </summary>
    private IUserDefinedButtonViewModel _userDefinedButtonViewModel;

    #endregion Private Data Members

    #region Constructors

    /// <summary>
    /// Overriding the DefaultStyleKey makes WPF look up the default style, and so the template, by
    /// this type rather than by Control.
    /// </summary>
    static UserDefinedButtonControl()
    {
      AvailableQuantityTextProperty = DependencyProperty.Register("AvailableQuantityText", typeof(string), typeof(UserDefinedButtonControl), new PropertyMetadata(null));
      AvailableQuantityVisibilityProperty = DependencyProperty.Register("AvailableQuantityVisibility", typeof(Visibility), typeof(UserDefinedButtonControl), new PropertyMetadata(Visibility.Visible));
      ClickCommandProperty = DependencyProperty.Register("ClickCommand", typeof(DelegateCommand), typeof(UserDefinedButtonControl), new PropertyMetadata(null));
      ContentTextProperty = DependencyProperty.Register("ContentText", typeof(string), typeof(UserDefinedButtonControl), new PropertyMetadata(null));
      ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(string), typeof(UserDefinedButtonControl), new PropertyMetadata(null));
      ImageVisibilityProperty = DependencyProperty.Register("ImageVisibility", typeof(Visibility), typeof(UserDefinedButtonControl), new PropertyMetadata(Visibility.Visible));
      IsButtonEnabledProperty = DependencyProperty.Register("IsButtonEnabled", typeof(bool), typeof(UserDefinedButtonControl), new PropertyMetadata(true));
      ModifierWeightTextProperty = DependencyProperty.Register("ModifierWeightText", typeof(string), typeof(UserDefinedButtonControl), new PropertyMetadata(null));
      ModifierWeightVisibilityProperty = DependencyProperty.Register("ModifierWeightVisibility", typeof(Visibility), typeof(UserDefinedButtonControl), new PropertyMetadata(Visibility.Visible));
      OrderQuantityTextProperty = DependencyProperty.Register("OrderQuantityText", typeof(string), typeof(UserDefinedButtonControl), new PropertyMetadata(null));
      OrderQuantityVisibilityProperty = DependencyProperty.Register("OrderQuantityVisibility", typeof(Visibility), typeof(UserDefinedButtonControl), new PropertyMetadata(Visibility.Visible));
      PriceTextProperty = DependencyProperty.Register("PriceText", typeof(string), typeof(UserDefinedButtonControl), new PropertyMetadata(null));
      PriceVisibilityProperty = DependencyProperty.Register("PriceVisibility", typeof(Visibility), typeof(UserDefinedButtonControl), new PropertyMetadata(Visibility.Visible));
      DefaultStyleKeyProperty.OverrideMetadata(typeof(UserDefinedButtonControl), new FrameworkPropertyMetadata(typeof(UserDefinedButtonControl)));
    }

    /// <summary>
    /// Every instance gets the same element Name, while the automation name passed in is what tells
    /// instances apart to UI automation clients.
    /// </summary>
    public UserDefinedButtonControl(string automationName)
    {
      SetValue(AutomationProperties.NameProperty, automationName);
      SetValue(NameProperty, "_button");
    }

    #endregion Constructors

    #region Private Methods

    /// <summary>
    /// Only a ToolTipText change rebuilds the tooltip; other tooltip view-model changes reach the
    /// existing tooltip through its own DataContext.
    /// </summary>
    private void ButtonToolTipViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (string.Equals("ToolTipText", e.PropertyName))
      {
        SetToolTipControl();
      }
    }

    private void CloseToolTip()
    {
      if (_buttonToolTipControl != null)
      {
        _buttonToolTipControl.IsOpen = false;
      }
    }

    /// <summary>
    /// The PropertyChanged subscription on the tooltip view model is not removed here;
    /// UnsubscribeFromButtonToolTipViewModelEventHandler does that, reading DataContext rather than
    /// the field cleared below.
    /// </summary>
    protected virtual void Dispose(bool isDisposing)
    {
      if (isDisposing)
      {
        if (_userDefinedButtonViewModel != null)
        {
          _userDefinedButtonViewModel.Dispose();
          _userDefinedButtonViewModel = null;
        }
        if (_buttonToolTipControl != null)
        {
          _buttonToolTipControl.Dispose();
          _buttonToolTipControl = null;
        }
        DataContextChanged -= OnDataContextChanged;
        MouseLeftButtonUp -= OnMouseLeftButtonUp;
        TouchEnter -= OnTouchEnter;
        TouchLeave -= OnTouchLeave;
        MouseEnter -= OnMouseEnter;
        MouseLeave -= OnMouseLeave;
        MouseLeftButtonDown -= OnMouseLeftButtonDown;
      }
    }

    /// <summary>
    /// A change to null does nothing, so the previous view model, bindings, tooltip and Canvas
    /// position stay in place.
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (DataContext != null)
      {
        if (_userDefinedButtonViewModel != null)
        {
          // Detaches from the previous view model so its tooltip changes no longer rebuild this
          // control's tooltip.
          _userDefinedButtonViewModel.ButtonToolTipViewModel.PropertyChanged -= ButtonToolTipViewModelOnPropertyChanged;
        }
        // A DataContext that does not implement IUserDefinedButtonViewModel throws
        // InvalidCastException here.
        _userDefinedButtonViewModel = (IUserDefinedButtonViewModel)DataContext;
        // Removing before adding keeps one subscription even when the same view model is assigned
        // again or OnApplyTemplate already subscribed it.
        _userDefinedButtonViewModel.ButtonToolTipViewModel.PropertyChanged -= ButtonToolTipViewModelOnPropertyChanged;
        _userDefinedButtonViewModel.ButtonToolTipViewModel.PropertyChanged += ButtonToolTipViewModelOnPropertyChanged;
        SetToolTipControl();
        SetCustomBindings();
        SetProperties();
      }
    }

    private void OnMouseEnter(object sender, MouseEventArgs e)
    {
      OpenToolTipIfContentExists();
    }

    /// <summary>
    /// Leaving resets IsPressed so a press dragged off the button no longer shows as pressed; the
    /// recorded press sender is kept.
    /// </summary>
    private void OnMouseLeave(object sender, MouseEventArgs e)
    {
      e.Handled = true;
      if (_userDefinedButtonViewModel == null)
      {
        return;
      }
      CloseToolTip();
      _userDefinedButtonViewModel.IsPressed = false;
    }

    /// <summary>
    /// When disabled, the press is swallowed and only the tooltip opens, so no press is recorded.
    /// </summary>
    private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (!IsButtonEnabled)
      {
        OpenToolTipIfContentExists();
        e.Handled = true;
        return;
      }
      // Recorded even without a view model, so pairing works the same either way.
      _mouseLeftButtonDownSender = sender;
      if (_userDefinedButtonViewModel == null)
      {
        return;
      }
      _userDefinedButtonViewModel.IsPressed = true;
    }

    /// <summary>
    /// A release while disabled also leaves the recorded press in place.
    /// </summary>
    private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      if (!IsButtonEnabled)
      {
        OpenToolTipIfContentExists();
        e.Handled = true;
        return;
      }
      // The stored value is read and cleared first so one press can trigger at most one click. The
      // handler is attached only to this control, so a mismatch means no press was recorded; for
      // example, a press started elsewhere and released over the button leaves null here and runs
      // no command.
      object pressedSender = _mouseLeftButtonDownSender;
      _mouseLeftButtonDownSender = null;
      if (pressedSender != sender)
      {
        return;
      }
      e.Handled = true;
      if (_userDefinedButtonViewModel == null)
      {
        return;
      }
      // The control itself is the command parameter, and IsPressed is reset only after Execute
      // returns.
      ClickCommand.Execute(this);
      _userDefinedButtonViewModel.IsPressed = false;
    }

    private void OnTouchEnter(object sender, TouchEventArgs e)
    {
      OpenToolTipIfContentExists();
    }

    private void OnTouchLeave(object sender, TouchEventArgs e)
    {
      CloseToolTip();
    }

    /// <summary>
    /// The check reads the button view model's ContentText, not the tooltip text, so a button with
    /// blank content never opens its tooltip even when the tooltip view model is visible.
    /// </summary>
    private void OpenToolTipIfContentExists()
    {
      if (_buttonToolTipControl != null && _userDefinedButtonViewModel != null && _userDefinedButtonViewModel.ButtonToolTipViewModel.IsVisible &&
        !string.IsNullOrWhiteSpace(_userDefinedButtonViewModel.ContentText))
      {
        _buttonToolTipControl.IsOpen = true;
      }
    }

    /// <summary>
    /// Each call binds view-model property names to this control's dependency properties. The Show
    /// flags pass through one shared BooleanToVisibilityConverter, true giving Visible and false
    /// giving Collapsed, and ModifierWeight passes through ModifierWeightConverter. Height and
    /// Width bind to the inherited FrameworkElement properties.
    /// </summary>
    private void SetCustomBindings()
    {
      if (_userDefinedButtonViewModel == null)
      {
        return;
      }
      var toVisibilityConverter = new BooleanToVisibilityConverter();
      var converter = new ModifierWeightConverter();
      BindingHelper.SetBasicBinding("ImageSource", ImageSourceProperty, _userDefinedButtonViewModel, this);
      BindingHelper.SetBindingWithConverter("ShowImage", ImageVisibilityProperty, _userDefinedButtonViewModel,
        this, toVisibilityConverter);
      BindingHelper.SetBasicBinding("AvailableQuantityText", AvailableQuantityTextProperty, _userDefinedButtonViewModel, this);
      BindingHelper.SetBindingWithConverter("ShowAvailableQuantity", AvailableQuantityVisibilityProperty,
        _userDefinedButtonViewModel, this, toVisibilityConverter);
      BindingHelper.SetBasicBinding("OrderQuantityText", OrderQuantityTextProperty, _userDefinedButtonViewModel, this);
      BindingHelper.SetBindingWithConverter("ShowOrderQuantity", OrderQuantityVisibilityProperty, _userDefinedButtonViewModel,
        this, toVisibilityConverter);
      BindingHelper.SetBasicBinding("PriceText", PriceTextProperty, _userDefinedButtonViewModel, this);
      BindingHelper.SetBindingWithConverter("ShowPrice", PriceVisibilityProperty, _userDefinedButtonViewModel,
        this, toVisibilityConverter);
      BindingHelper.SetBindingWithConverter("ModifierWeight", ModifierWeightTextProperty, _userDefinedButtonViewModel,
        this, converter);
      BindingHelper.SetBindingWithConverter("ShowModifierWeight", ModifierWeightVisibilityProperty, _userDefinedButtonViewModel,
        this, toVisibilityConverter);
      BindingHelper.SetBasicBinding("Height", HeightProperty, _userDefinedButtonViewModel, this);
      BindingHelper.SetBasicBinding("Width", WidthProperty, _userDefinedButtonViewModel, this);
      BindingHelper.SetBasicBinding("ClickCommand", ClickCommandProperty, _userDefinedButtonViewModel, this);
      BindingHelper.SetBasicBinding("ContentText", ContentTextProperty, _userDefinedButtonViewModel, this);
      // Two-way so a change to IsButtonEnabled on the control is also written back to the view
      // model.
      BindingHelper.SetBasicBinding("IsButtonEnabled", IsButtonEnabledProperty, _userDefinedButtonViewModel, this, BindingMode.TwoWay);
    }

    /// <summary>
    /// The ContentControl part must already be found and must have a ContentTemplateSelector, since
    /// both are dereferenced without checks.
    /// </summary>
    private void SetProperties()
    {
      if (_userDefinedButtonViewModel == null)
      {
        return;
      }
      _contentControl.Content = _userDefinedButtonViewModel;
      _contentControl.ContentTemplate = _contentControl.ContentTemplateSelector.
        SelectTemplate(_userDefinedButtonViewModel, this);
      // The attached Canvas coordinates only take effect when the parent panel is a Canvas.
      Canvas.SetLeft(this, _userDefinedButtonViewModel.LeftPosition);
      Canvas.SetTop(this, _userDefinedButtonViewModel.TopPosition);
    }

    /// <summary>
    /// The rebuild is queued through DispatcherService.BeginInvoke, so the tooltip does not exist
    /// yet when this returns, and the lambda reads whatever view model is cached when it runs. If
    /// IsCompatibleControl is false, any existing tooltip is kept unchanged.
    /// </summary>
    private void SetToolTipControl()
    {
      DispatcherService.BeginInvoke(() =>
      {
        if (_userDefinedButtonViewModel != null && _userDefinedButtonViewModel.ButtonToolTipViewModel != null &&
          _userDefinedButtonViewModel.ButtonToolTipViewModel.IsCompatibleControl)
        {
          if (_buttonToolTipControl != null)
          {
            _buttonToolTipControl.Dispose();
            _buttonToolTipControl = null;
          }
          _buttonToolTipControl = new ButtonToolTipControl();
          ToolTip = _buttonToolTipControl;
          _buttonToolTipControl.DataContext = _userDefinedButtonViewModel.ButtonToolTipViewModel;
          // The template is applied directly after DataContext is set, before WPF would show the
          // tooltip.
          _buttonToolTipControl.OnApplyTemplate();
        }
      });
    }

    #endregion Private Methods

    #region Public Methods

    /// <summary>
    /// A second call throws ObjectDisposedException; the flag is set only after Dispose(true)
    /// returns, so an exception inside it leaves the object not marked disposed.
    /// </summary>
    public void Dispose()
    {
      if (_isDisposed)
      {
        throw new ObjectDisposedException("UserDefinedButtonControl");
      }
      Dispose(isDisposing: true);
      _isDisposed = true;
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs every time a template is applied, so each handler is removed before being added to keep
    /// exactly one subscription. The content part is found first because SetProperties below writes
    /// to it.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      _contentControl = (ContentControl)Template.FindName("PART_ButtonContentControl", this);
      DataContextChanged -= OnDataContextChanged;
      DataContextChanged += OnDataContextChanged;
      MouseLeftButtonUp -= OnMouseLeftButtonUp;
      MouseLeftButtonUp += OnMouseLeftButtonUp;
      MouseLeave -= OnMouseLeave;
      MouseLeave += OnMouseLeave;
      MouseEnter -= OnMouseEnter;
      MouseEnter += OnMouseEnter;
      MouseLeftButtonDown -= OnMouseLeftButtonDown;
      MouseLeftButtonDown += OnMouseLeftButtonDown;
      TouchEnter -= OnTouchEnter;
      TouchEnter += OnTouchEnter;
      TouchLeave -= OnTouchLeave;
      TouchLeave += OnTouchLeave;
      // DataContextChanged is only wired above, so a DataContext assigned before the template was
      // applied is picked up here instead.
      if (DataContext != null)
      {
        _userDefinedButtonViewModel = (IUserDefinedButtonViewModel)DataContext;
        _userDefinedButtonViewModel.ButtonToolTipViewModel.PropertyChanged -= ButtonToolTipViewModelOnPropertyChanged;
        _userDefinedButtonViewModel.ButtonToolTipViewModel.PropertyChanged += ButtonToolTipViewModelOnPropertyChanged;
        SetToolTipControl();
        SetCustomBindings();
        SetProperties();
      }
    }

    /// <summary>
    /// The as-cast makes a DataContext of any other type a no-op, and bindings, tooltip and cached
    /// view model are left untouched.
    /// </summary>
    public void UnsubscribeFromButtonToolTipViewModelEventHandler()
    {
      if (DataContext != null)
      {
        IUserDefinedButtonViewModel viewModel = DataContext as IUserDefinedButtonViewModel;
        if (viewModel != null)
        {
          viewModel.ButtonToolTipViewModel.PropertyChanged -= ButtonToolTipViewModelOnPropertyChanged;
        }
      }
    }

    #endregion Public Methods
  }
}
