/*
 * Shows one display view, driven by an IDisplayViewModel held in DataContext, and places it as the
 * primary or secondary half of a split screen. OnApplyTemplate finds the border and status bar
 * parts. Once a view model is present, SetupLayout binds visibility and colours, positions the
 * control in its parent Grid, sizes the border and status bar, subscribes to PropertyChanged and
 * picks the main content template. Later property changes rerun the matching layout steps through
 * DispatcherService. The layout methods use the template parts, so they depend on OnApplyTemplate
 * having run first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pos.Common.Mvvm.Converters;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Common.Mvvm.Helpers;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.ViewModels;


namespace Pos.Kitchen.CustomControls
{
	/// <summary>
	/// Both named parts are needed once a view model is present: SetBorder throws when the border
	/// is missing, and SetStatusBarLayout uses the status bar without a null check.
	/// </summary>
	[TemplatePart(Name = "PART_ViewBorder", Type = typeof(Border))]
	[TemplatePart(Name = "PART_ViewStatusBarControl", Type = typeof(ViewStatusBarControl))]
	public class DisplayViewControl : Control
	{
		/// <summary>
		/// Filled by the ActiveViewBorderColor binding in SetCustomBindings, which passes the view
		/// model's colour through ColorToSolidColorBrushValueConverter.
		/// </summary>
		public static readonly DependencyProperty ActiveViewBorderBrushProperty =
			DependencyProperty.Register("ActiveViewBorderBrush",
										typeof(SolidColorBrush),
										typeof(DisplayViewControl),
										new PropertyMetadata(null));

		/// <summary>
		/// Assigned once per view model in SetupLayout from MainContentSelector, so the selector
		/// has to be set before SetupLayout runs.
		/// </summary>
		public static readonly DependencyProperty MainContentProperty =
			DependencyProperty.Register("MainContent",
										typeof(DataTemplate),
										typeof(DisplayViewControl),
										new PropertyMetadata(null));
		
		public static readonly DependencyProperty MainContentSelectorProperty =
			DependencyProperty.Register("MainContentSelector",
										typeof(System.Windows.Controls.DataTemplateSelector),
										typeof(DisplayViewControl),
										new PropertyMetadata(null));

		/// <summary>
		/// Starts as Visible, then follows the view model's ShowNoOrdersOverlay through a
		/// boolean-to-visibility conversion.
		/// </summary>
		public static readonly DependencyProperty NoOrderOverlayVisibilityProperty =
			DependencyProperty.Register("NoOrderOverlayVisibility",
										typeof(Visibility),
										typeof(DisplayViewControl),
										new PropertyMetadata(Visibility.Visible));
		
		/// <summary>
		/// The view model whose PropertyChanged this control listens to. It is replaced, and its
		/// handler detached, whenever a new non-null DataContext is taken up.
		/// </summary>
		private IDisplayViewModel _displayViewModel;

		private Border _viewBorder;

		private ViewStatusBarControl _viewStatusBarControl;

		static DisplayViewControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DisplayViewControl), new FrameworkPropertyMetadata(typeof(DisplayViewControl)));
		}

		/// <summary>
		/// Re-reads every layout input from DataContext rather than from the event arguments, and
		/// routes the work through DispatcherService.Invoke. IsActive and UserInput affect only the
		/// border. Split screen, the primary flag and orientation can move the view in the grid, so
		/// all three layout steps run again for them. Any other property name is ignored.
		/// </summary>
		private void DisplayViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			DispatcherService.Invoke(() =>
			{
				if (string.Equals(e.PropertyName, "IsActive"))
				{
					var dataContext = (IDisplayViewModel)DataContext;
					SetBorder(dataContext.IsPrimaryView, dataContext.IsActive, dataContext.UserInput, dataContext.Orientation, dataContext.IsSplitScreenEnabled);
				}
				else if (string.Equals(e.PropertyName, "IsSplitScreenEnabled") || 
						 string.Equals(e.PropertyName, "IsPrimaryView") ||
						 string.Equals(e.PropertyName, "Orientation"))
				{
					var dataContext = (IDisplayViewModel)DataContext;
					SetGridLayout(dataContext.IsPrimaryView, dataContext.Orientation, dataContext.IsSplitScreenEnabled);
					SetBorder(dataContext.IsPrimaryView, dataContext.IsActive, dataContext.UserInput, dataContext.Orientation, dataContext.IsSplitScreenEnabled);
					SetStatusBarLayout(dataContext.IsPrimaryView, dataContext.Orientation, dataContext.IsSplitScreenEnabled);
				}
				else if (string.Equals(e.PropertyName, "UserInput"))
				{
					var dataContext = (IDisplayViewModel)DataContext;
					SetBorder(dataContext.IsPrimaryView, dataContext.IsActive, dataContext.UserInput, dataContext.Orientation, dataContext.IsSplitScreenEnabled);
				}
			});

		}

		public SolidColorBrush ActiveViewBorderBrush
		{
			get { return (SolidColorBrush)GetValue(ActiveViewBorderBrushProperty); }
			set { SetValue(ActiveViewBorderBrushProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_viewBorder = (Border)Template.FindName("PART_ViewBorder", this);
			_viewStatusBarControl = (ViewStatusBarControl)Template.FindName("PART_ViewStatusBarControl", this);

			// Removing before adding keeps a single DataContextChanged handler when the template
			// is applied more than once.
			DataContextChanged -= OnDataContextChanged;
			DataContextChanged += OnDataContextChanged;

			if (DataContext != null)
			{
				// Detaching first stops the handler from being attached twice, because SetupLayout
				// subscribes again.
				if (_displayViewModel != null)
				{
					_displayViewModel.PropertyChanged -= DisplayViewModelOnPropertyChanged;
				}

				_displayViewModel = (IDisplayViewModel)DataContext;

				SetupLayout();
			}
			else
			{
				// With no view model there is nothing to show. Once one arrives, the Show binding
				// made in SetupLayout replaces this local value.
				Visibility = Visibility.Collapsed;
			}
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// A cleared DataContext is ignored, so the previous view model stays subscribed and
			// the layout stays as it was.
			if (DataContext == null)
			{
				return;
			}

			if (_displayViewModel != null)
			{
				_displayViewModel.PropertyChanged -= DisplayViewModelOnPropertyChanged;
			}

			_displayViewModel = (IDisplayViewModel)DataContext;

			// SetupLayout subscribes to PropertyChanged on the new view model; the earlier one is
			// detached above.
			SetupLayout();
		}

		/// <summary>
		/// Gives the border a 4-unit frame on every side only when the view is active under pointer
		/// input, then sets the edge facing the other view to 2. Example: a primary, vertical,
		/// active pointer view gets left 4, top 4, right 2, bottom 4 with padding 0. The same view
		/// when inactive gets only right 2, with padding 4. Outside split screen nothing is
		/// changed.
		/// </summary>
		private void SetBorder(bool isPrimary, bool isActive, UserInputType userInput, ViewOrientationType orientation, bool isSplitScreenEnabled)
		{
			if (_viewBorder == null)
			{
				throw new System.InvalidOperationException("_viewBorder cannot be null.");
			}


			if (!isSplitScreenEnabled)
			{
				return;
			}

			var thickness = (isActive && userInput == UserInputType.Pointer) ? new Thickness(4) : new Thickness();

			if (isPrimary)
			{
				switch (orientation)
				{
					case ViewOrientationType.Horizontal:
						thickness.Bottom = 2;
						break;
					case ViewOrientationType.Vertical:
						thickness.Right = 2;
						break;
					default:
						throw new System.InvalidOperationException("ViewOrientationType was unknown.");
				}
			}
			else
			{
				switch (orientation)
				{
					case ViewOrientationType.Horizontal:
						thickness.Top = 2;
						break;
					case ViewOrientationType.Vertical:
						thickness.Left = 2;
						break;
					default:
						throw new System.InvalidOperationException("ViewOrientationType was unknown.");
				}
			}

			// Inactive views get 4 units of padding, the same width as the active frame, while
			// active views get none.
			_viewBorder.Padding = !isActive ? new Thickness(4) : new Thickness(0);
			_viewBorder.BorderThickness = thickness;
		}

		private void SetCustomBindings()
		{
			var colorToBrushConverter = new ColorToSolidColorBrushValueConverter();
			var boolToVisibilityConverter = new BooleanToVisibilityConverter();

			BindingHelper.SetBindingWithConverter("Show", VisibilityProperty, DataContext, this, boolToVisibilityConverter);
			BindingHelper.SetBindingWithConverter("ActiveViewBorderColor", ActiveViewBorderBrushProperty, DataContext, this, colorToBrushConverter);
			BindingHelper.SetBindingWithConverter("ShowNoOrdersOverlay", NoOrderOverlayVisibilityProperty, DataContext, this, boolToVisibilityConverter);
		}

		/// <summary>
		/// Acts only when the direct parent is a Grid, whose cells the spans here treat as two rows
		/// by two columns. Outside split screen the primary view spans all four cells, and a
		/// secondary view keeps its cell. In horizontal split the primary view sits in row 0 above
		/// the secondary in row 1, each across both columns. In vertical split they sit side by
		/// side in columns 0 and 1, each across both rows.
		/// </summary>
		private void SetGridLayout(bool isPrimary, ViewOrientationType orientation, bool isSplitScreenEnabled)
		{
			if (!(Parent is Grid))
			{
				return;
			}


			if (!isSplitScreenEnabled)
			{
				if (isPrimary)
				{
					Grid.SetColumnSpan(this, 2);
					Grid.SetRowSpan(this, 2);
				}

				return;
			}

			switch (orientation)
			{
				case ViewOrientationType.Horizontal:
					Grid.SetRow(this, isPrimary ? 0 : 1);
					Grid.SetColumn(this, 0);
					Grid.SetRowSpan(this, 1);
					Grid.SetColumnSpan(this, 2);
					break;
				case ViewOrientationType.Vertical:
					Grid.SetColumn(this, isPrimary ? 0 : 1);
					Grid.SetRow(this, 0);
					Grid.SetRowSpan(this, 2);
					Grid.SetColumnSpan(this, 1);
					break;
				default:
					throw new System.InvalidOperationException("orientation for view could not be established.");
			}
		}

		/// <summary>
		/// Shows the status bar only in split screen. For a secondary view in horizontal split it
		/// is moved to row 0 of its grid; the other cases leave its row untouched.
		/// </summary>
		private void SetStatusBarLayout(bool isPrimary, ViewOrientationType viewOrientation, bool isSplitScreenEnabled)
		{
			if (!isSplitScreenEnabled)
			{
				if (_viewStatusBarControl.Visibility == Visibility.Visible)
				{
					_viewStatusBarControl.Visibility = Visibility.Collapsed;
				}
			}
			else
			{
				if (_viewStatusBarControl.Visibility == Visibility.Collapsed)
				{
					_viewStatusBarControl.Visibility = Visibility.Visible;
				}

				if (!isPrimary && viewOrientation == ViewOrientationType.Horizontal)
				{
					Grid.SetRow(_viewStatusBarControl, 0);
				}
			}
		}

		/// <summary>
		/// Order matters here. The bindings and the status bar's own view model come first, then
		/// layout and border follow from the current values. Only then is PropertyChanged
		/// subscribed, so that later changes repeat the same steps.
		/// </summary>
		private void SetupLayout()
		{
			SetCustomBindings();

			_viewStatusBarControl.DataContext = _displayViewModel.ViewStatusBarViewModel;

			SetStatusBarLayout(_displayViewModel.IsPrimaryView, _displayViewModel.Orientation,_displayViewModel.IsSplitScreenEnabled);

			SetGridLayout(_displayViewModel.IsPrimaryView, _displayViewModel.Orientation, _displayViewModel.IsSplitScreenEnabled);

			SetBorder(_displayViewModel.IsPrimaryView, _displayViewModel.IsActive, _displayViewModel.UserInput, _displayViewModel.Orientation, _displayViewModel.IsSplitScreenEnabled);

			_displayViewModel.PropertyChanged += DisplayViewModelOnPropertyChanged;

			// The selector is called without a null check, so an unset MainContentSelector throws
			// here.
			MainContent = MainContentSelector.SelectTemplate(_displayViewModel, this);
		}

		public DataTemplate MainContent
		{
			get { return (DataTemplate)GetValue(MainContentProperty); }
			set { SetValue(MainContentProperty, value); }
		}

		public System.Windows.Controls.DataTemplateSelector MainContentSelector
		{
			get { return (System.Windows.Controls.DataTemplateSelector)GetValue(MainContentSelectorProperty); }
			set { SetValue(MainContentSelectorProperty, value); }
		}

		public Visibility NoOrderOverlayVisibility
		{
			get { return (Visibility)GetValue(NoOrderOverlayVisibilityProperty); }
			set { SetValue(NoOrderOverlayVisibilityProperty, value); }
		}
	}
}
