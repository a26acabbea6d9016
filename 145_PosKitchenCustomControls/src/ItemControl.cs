/*
 * Renders one order item and keeps its highlight in step with the item view model. OnApplyTemplate
 * finds the content border, subscribes to DataContextChanged and to the view model's
 * PropertyChanged, and paints the selected brush if the item is already selected. Later IsSelected
 * changes swap between the two fixed brushes. SetCustomBindings connects the text, colour, font
 * and visibility properties to the view model held in _itemViewModel. A left-button release passes
 * the item's bump number to the enclosing ItemPageControl's view model as its selected index.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Pos.Common.Mvvm.Converters;
using Pos.Common.Mvvm.Helpers;
using Pos.Kitchen.Interfaces.ViewModels;


namespace Pos.Kitchen.CustomControls
{
	/// <summary>
	/// PART_ContentBorder carries the selection background. Without it,
	/// UpdateContentBorderBackground does nothing, but the IsSelected handler still uses the border
	/// directly.
	/// </summary>
	[TemplatePart(Name = "PART_ContentBorder", Type = typeof(Border))]
	public class ItemControl : Control
	{
	/// <summary>
	/// Fixed background colours for the content border: selected is the lighter grey (124) and
	/// unselected the darker one (77). Both are used whenever IsSelected changes; the selected one also when a selected view model is taken up.
	/// </summary>
	private readonly SolidColorBrush _unselectedItemBackgroundBrush = new SolidColorBrush(Color.FromArgb(255, 77, 77, 77));
    private readonly SolidColorBrush _selectedItemBackgroundBrush = new SolidColorBrush(Color.FromArgb(255, 124, 124, 124));
		
		/// <summary>
		/// The item view model whose IsSelected is watched. It is replaced on each non-null
		/// DataContext change and serves as the source of every binding in SetCustomBindings.
		/// </summary>
		private IItemViewModel _itemViewModel;
		
		private Border _contentBorder;

		/// <summary>
		/// Starts as Visible; after SetCustomBindings it is Visible when the item is selected and
		/// Collapsed otherwise.
		/// </summary>
		public static readonly DependencyProperty ArrowVisibilityProperty =
			DependencyProperty.Register("ArrowVisibility",
										typeof(Visibility),
										typeof(ItemControl),
										new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Receives the view model's BumpNumber through a plain binding, so the number is shown as
		/// text.
		/// </summary>
		public static readonly DependencyProperty BumpNumberTextProperty =
			DependencyProperty.Register("BumpNumberText",
										typeof(string),
										typeof(ItemControl),
										new PropertyMetadata(null));


		public static readonly DependencyProperty DestinationNameTextProperty =
			DependencyProperty.Register("DestinationNameText",
										typeof(string),
										typeof(ItemControl),
										new PropertyMetadata(null));

		public static readonly DependencyProperty ElapsedTimeTextProperty =
			DependencyProperty.Register("ElapsedTimeText",
										typeof(string),
										typeof(ItemControl),
										new PropertyMetadata(null));
		
		/// <summary>
		/// Starts as Visible, then follows IsFired through the boolean-to-visibility converter.
		/// </summary>
		public static readonly DependencyProperty FireItemImageVisibilityProperty =
			DependencyProperty.Register("FireItemImageVisibility",
										typeof(Visibility),
										typeof(ItemControl),
										new PropertyMetadata(Visibility.Visible));

		public static readonly DependencyProperty IsItemControlSelectedProperty =
			DependencyProperty.Register("IsItemControlSelected",
										typeof(bool),
										typeof(ItemControl),
										new PropertyMetadata(false));

		public static readonly DependencyProperty IsVoidedProperty =
		DependencyProperty.Register("IsVoided",
									typeof(bool),
									typeof(ItemControl),
									new PropertyMetadata(false));

		public static readonly DependencyProperty ItemDescriptionTextProperty =
			DependencyProperty.Register("ItemDescriptionText",
										typeof(string),
										typeof(ItemControl),
										new PropertyMetadata(null));

		public static readonly DependencyProperty ItemModifierViewModelsProperty =
			DependencyProperty.Register("ItemModifierViewModels",
										typeof(ObservableCollection<IItemModifierViewModel>),
										typeof(ItemControl),
										new PropertyMetadata(null));

		public static readonly DependencyProperty NoteForegroundBrushProperty =
			DependencyProperty.Register("NoteForegroundBrush",
										typeof(SolidColorBrush),
										typeof(ItemControl),
										new PropertyMetadata(null));

		public static readonly DependencyProperty OrderItemBackgroundBrushProperty =
			DependencyProperty.Register("OrderItemBackgroundBrush",
										typeof(SolidColorBrush),
										typeof(ItemControl),
										new PropertyMetadata(null));

		/// <summary>
		/// Segoe UI and 18 hold until SetCustomBindings binds OrderItemFontName and
		/// OrderItemFontSize from the view model.
		/// </summary>
		public static readonly DependencyProperty OrderItemFontFamilyProperty =
			DependencyProperty.Register("OrderItemFontFamily",
										typeof(FontFamily),
										typeof(ItemControl),
										new PropertyMetadata(new FontFamily("Segoe UI")));

		public static readonly DependencyProperty OrderItemFontSizeProperty =
			DependencyProperty.Register("OrderItemFontSize",
										typeof(double),
										typeof(ItemControl),
										new PropertyMetadata(18d));

		public static readonly DependencyProperty OrderItemForegroundBrushProperty =
			DependencyProperty.Register("OrderItemForegroundBrush",
										typeof(SolidColorBrush),
										typeof(ItemControl),
										new PropertyMetadata(null));

		public static readonly DependencyProperty OrderItemNoteTextProperty =
			DependencyProperty.Register("OrderItemNoteText",
										typeof(string),
										typeof(ItemControl),
										new PropertyMetadata(null));

		public static readonly DependencyProperty OrderNameTextProperty =
			DependencyProperty.Register("OrderNameText",
										typeof(string),
										typeof(ItemControl),
										new PropertyMetadata(null));

		public static readonly DependencyProperty PageIndexProperty =
			DependencyProperty.Register("PageIndex",
										typeof(int),
										typeof(ItemControl),
										new PropertyMetadata(0));

		/// <summary>
		/// Points the default style key at this type so that its theme style and template are
		/// applied.
		/// </summary>
		static ItemControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemControl), new FrameworkPropertyMetadata(typeof(ItemControl)));
		}

		/// <summary>
		/// Handles only IsSelected changes and switches the border between the two fixed brushes,
		/// so deselecting brings back the darker grey. The border is used without a check, so this
		/// relies on OnApplyTemplate having found PART_ContentBorder.
		/// </summary>
		private void ItemControlViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (string.Equals(e.PropertyName, "IsSelected"))
			{
				_contentBorder.Background = _itemViewModel.IsSelected ? _selectedItemBackgroundBrush : _unselectedItemBackgroundBrush;
			}
		}
		
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_contentBorder = (Border)Template.FindName("PART_ContentBorder", this);

			// Removing before adding keeps one DataContextChanged handler across repeated template
			// applications.
			DataContextChanged -= OnDataContextChanged;
			DataContextChanged += OnDataContextChanged;

			if (DataContext != null)
			{
				_itemViewModel = (IItemViewModel)DataContext;
				// Detaching first avoids a second handler when this same view model was already
				// subscribed.
				_itemViewModel.PropertyChanged -= ItemControlViewModelOnPropertyChanged;
				_itemViewModel.PropertyChanged += ItemControlViewModelOnPropertyChanged;
				UpdateContentBorderBackground();
			}

			// A click selects this item on the enclosing page; see OnMouseLeftButtonUp.
			MouseLeftButtonUp += OnMouseLeftButtonUp;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// A cleared DataContext is ignored, so the earlier view model stays attached.
			if (DataContext == null)
			{
				return;
			}

			if (_itemViewModel != null)
			{
				_itemViewModel.PropertyChanged -= ItemControlViewModelOnPropertyChanged;
			}

			_itemViewModel = (IItemViewModel)DataContext;

			_itemViewModel.PropertyChanged -= ItemControlViewModelOnPropertyChanged;
			_itemViewModel.PropertyChanged += ItemControlViewModelOnPropertyChanged;
			UpdateContentBorderBackground();
		}

		/// <summary>
		/// Applies only the selected brush. An unselected item, a missing border or a missing view
		/// model leaves the current background in place, so the darker brush appears only after an
		/// IsSelected change.
		/// </summary>
		private void UpdateContentBorderBackground()
		{
			if (_contentBorder == null || _itemViewModel == null || !_itemViewModel.IsSelected)
			{
				return;
			}

			_contentBorder.Background = _selectedItemBackgroundBrush;
		}

		/// <summary>
		/// Turns the 1-based bump number into a 0-based index on the page's view model, so an item
		/// with bump number 3 selects index 2. The control must sit below an ItemPageControl whose
		/// DataContext is an IItemDisplayViewModel, and its own DataContext must be an
		/// IItemViewModel, because the lookup and both casts are unchecked.
		/// </summary>
		private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var dataContext = (IItemViewModel) DataContext;
			var pageControlParent = VisualHelper.FindUpVisualTree<ItemPageControl>(this);
			var pageControlDataContext = (IItemDisplayViewModel)pageControlParent.DataContext;

			pageControlDataContext.SetSelectedIndex(dataContext.BumpNumber - 1);
		}

		/// <summary>
		/// Binds the display properties to the held view model and does nothing before one is taken
		/// up. Colours pass through ColorToSolidColorBrushValueConverter, booleans through
		/// BooleanToVisibilityConverter and the font name through StringToFontFamilyValueConverter;
		/// the rest are plain bindings. Each call creates new converter instances.
		/// </summary>
		public void SetCustomBindings()
		{
			if (_itemViewModel == null)
			{
				return;
			}
			
			var colorToBrushConverter = new ColorToSolidColorBrushValueConverter();
			var boolToVisibilityConverter = new BooleanToVisibilityConverter();
			var stringToFontFamilyConverter = new StringToFontFamilyValueConverter();
            
			BindingHelper.SetBindingWithConverter("OrderItemForegroundColor", OrderItemForegroundBrushProperty, _itemViewModel, this, colorToBrushConverter);
			BindingHelper.SetBindingWithConverter("NoteForegroundColor", NoteForegroundBrushProperty, _itemViewModel, this, colorToBrushConverter);
			BindingHelper.SetBindingWithConverter("OrderItemBackgroundColor", OrderItemBackgroundBrushProperty, _itemViewModel, this, colorToBrushConverter);

			BindingHelper.SetBasicBinding("ElapsedTimeText", ElapsedTimeTextProperty, _itemViewModel, this);
			// BumpNumber lands in a string property here; the same number drives the selection
			// index in OnMouseLeftButtonUp.
			BindingHelper.SetBasicBinding("BumpNumber", BumpNumberTextProperty, _itemViewModel, this);
			
			BindingHelper.SetBindingWithConverter("OrderItemFontName", OrderItemFontFamilyProperty, _itemViewModel, this, stringToFontFamilyConverter);
			BindingHelper.SetBasicBinding("OrderItemFontSize", OrderItemFontSizeProperty, _itemViewModel, this);

			BindingHelper.SetBasicBinding("OrderName", OrderNameTextProperty, _itemViewModel, this);
			BindingHelper.SetBasicBinding("ItemDescription", ItemDescriptionTextProperty, _itemViewModel, this);
			BindingHelper.SetBasicBinding("DestinationName", DestinationNameTextProperty, _itemViewModel, this);
			BindingHelper.SetBindingWithConverter("IsFired", FireItemImageVisibilityProperty, _itemViewModel, this, boolToVisibilityConverter);
			// IsVoided is bound as a plain bool, unlike IsFired, so the template decides how a
			// voided item looks.
			BindingHelper.SetBasicBinding("IsVoided",IsVoidedProperty, _itemViewModel, this);
			BindingHelper.SetBasicBinding("NoteText", OrderItemNoteTextProperty, _itemViewModel, this);
			BindingHelper.SetBasicBinding("ItemModifierViewModels", ItemModifierViewModelsProperty, _itemViewModel, this);

			// ArrowVisibility follows IsSelected, so the arrow marks the same selection that also
			// switches the border background.
			BindingHelper.SetBindingWithConverter("IsSelected", ArrowVisibilityProperty, _itemViewModel, this, boolToVisibilityConverter);
		}

		public Visibility ArrowVisibility
		{
			get { return (Visibility)GetValue(ArrowVisibilityProperty); }
			set { SetValue(ArrowVisibilityProperty, value); }
		}

		public string BumpNumberText
		{
			get { return (string)GetValue(BumpNumberTextProperty); }
			set { SetValue(BumpNumberTextProperty, value); }
		}

		public string DestinationNameText
		{
			get { return (string)GetValue(DestinationNameTextProperty); }
			set { SetValue(DestinationNameTextProperty, value); }
		}

		public string ElapsedTimeText
		{
			get { return (string)GetValue(ElapsedTimeTextProperty); }
			set { SetValue(ElapsedTimeTextProperty, value); }
		}

		public Visibility FireItemImageVisibility
		{
			get { return (Visibility)GetValue(FireItemImageVisibilityProperty); }
			set { SetValue(FireItemImageVisibilityProperty, value); }
		}

		public bool IsItemControlSelected
		{
			get { return (bool)GetValue(IsItemControlSelectedProperty); }
			set { SetValue(IsItemControlSelectedProperty, value); }
		}

		public bool IsVoided
		{
			get { return (bool)GetValue(IsVoidedProperty); }
			set { SetValue(IsVoidedProperty, value); }
		}

		public string ItemDescriptionText
		{
			get { return (string)GetValue(ItemDescriptionTextProperty); }
			set { SetValue(ItemDescriptionTextProperty, value); }
		}

		public ObservableCollection<IItemModifierViewModel> ItemModifierViewModels
		{
			get { return (ObservableCollection<IItemModifierViewModel>)GetValue(ItemModifierViewModelsProperty); }
			set { SetValue(ItemModifierViewModelsProperty, value); }
		}

		public SolidColorBrush NoteForegroundBrush
		{
			get { return (SolidColorBrush)GetValue(NoteForegroundBrushProperty); }
			set { SetValue(NoteForegroundBrushProperty, value); }
		}

		public SolidColorBrush OrderItemBackgroundBrush
		{
			get { return (SolidColorBrush)GetValue(OrderItemBackgroundBrushProperty); }
			set { SetValue(OrderItemBackgroundBrushProperty, value); }
		}

		public FontFamily OrderItemFontFamily
		{
			get { return (FontFamily)GetValue(OrderItemFontFamilyProperty); }
			set { SetValue(OrderItemFontFamilyProperty, value); }
		}

		public double OrderItemFontSize
		{
			get { return (double)GetValue(OrderItemFontSizeProperty); }
			set { SetValue(OrderItemFontSizeProperty, value); }
		}

		public SolidColorBrush OrderItemForegroundBrush
		{
			get { return (SolidColorBrush)GetValue(OrderItemForegroundBrushProperty); }
			set { SetValue(OrderItemForegroundBrushProperty, value); }
		}

		public string OrderItemNoteText
		{
			get { return (string)GetValue(OrderItemNoteTextProperty); }
			set { SetValue(OrderItemNoteTextProperty, value); }
		}

		public string OrderNameText
		{
			get { return (string)GetValue(OrderNameTextProperty); }
			set { SetValue(OrderNameTextProperty, value); }
		}

		public int PageIndex
		{
			get { return (int)GetValue(PageIndexProperty); }
			set { SetValue(PageIndexProperty, value); }
		}
	}
}
