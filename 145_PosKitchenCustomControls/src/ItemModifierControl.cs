/*
 * Shows one item modifier. Its description text, background and foreground brushes, font family
 * and font size are dependency properties filled from an IItemModifierViewModel taken from
 * DataContext. OnApplyTemplate and the DataContextChanged handler both cast the DataContext to
 * that interface, store it and call SetCustomBindings. SetCustomBindings hands each view-model
 * property name and its target property to BindingHelper.
 */
using Pos.Common.Mvvm.Converters;
using Pos.Common.Mvvm.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.CustomControls
{
	public class ItemModifierControl : Control
	{
		#region Properties

		public static readonly DependencyProperty DescriptionTextProperty = DependencyProperty.Register("DescriptionText", typeof(string), typeof(ItemModifierControl), new PropertyMetadata(null));

		/// <summary>
		/// Both brush properties default to null. SetCustomBindings fills them from the view
		/// model's BackgroundColor and ForegroundColor through
		/// ColorToSolidColorBrushValueConverter.
		/// </summary>
		public static readonly DependencyProperty OrderItemBackgroundBrushProperty = DependencyProperty.Register("OrderItemBackgroundBrush", typeof(SolidColorBrush), typeof(ItemModifierControl), new PropertyMetadata(null));

		public static readonly DependencyProperty OrderItemFontFamilyProperty = DependencyProperty.Register("OrderItemFontFamily", typeof(FontFamily), typeof(ItemModifierControl), new PropertyMetadata(null));

		/// <summary>
		/// Defaults to 0.0 until SetCustomBindings links it to the view model's OrderItemFontSize,
		/// which is passed to SetBasicBinding without a converter.
		/// </summary>
		public static readonly DependencyProperty OrderItemFontSizeProperty = DependencyProperty.Register("OrderItemFontSize", typeof(double), typeof(ItemModifierControl), new PropertyMetadata(default(double)));

		public static readonly DependencyProperty OrderItemForegroundBrushProperty = DependencyProperty.Register("OrderItemForegroundBrush", typeof(SolidColorBrush), typeof(ItemModifierControl), new PropertyMetadata(null));

		/// <summary>
		/// Set from DataContext by OnApplyTemplate and OnDataContextChanged; SetCustomBindings
		/// returns without doing anything while it is null.
		/// </summary>
		private IItemModifierViewModel _itemModifierViewModel;

		public string DescriptionText
		{
			get { return (string)GetValue(DescriptionTextProperty); }
			set { SetValue(DescriptionTextProperty, value); }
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

		#endregion

		#region Constructor

		static ItemModifierControl()
		{
			// Overriding DefaultStyleKey makes WPF look up the default style, and so the template,
			// keyed by this type instead of by Control.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemModifierControl), new FrameworkPropertyMetadata(typeof(ItemModifierControl)));
		}

		#endregion

		#region Methods

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Removing the handler before adding it keeps a single subscription even when the
			// template is applied more than once.
			DataContextChanged -= OnDataContextChanged;
			DataContextChanged += OnDataContextChanged;

			if (DataContext != null)
			{
				// This is a direct cast, so a DataContext that does not implement
				// IItemModifierViewModel throws InvalidCastException here instead of being
				// skipped.
				_itemModifierViewModel = (IItemModifierViewModel)DataContext;
				SetCustomBindings();
			}
		}

		/// <summary>
		/// Called when the data context changes
		/// </summary>
		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// A null DataContext leaves the stored view model and the bindings made for it in
			// place.
			if (DataContext == null) return;

			_itemModifierViewModel = (IItemModifierViewModel)DataContext;
			SetCustomBindings();
		}

		/// <summary>
		/// Wire up some custom properties to pass values from the view model to the control
		/// </summary>
		private void SetCustomBindings()
		{
			if (_itemModifierViewModel == null) return;

			// New converter instances are made on each call, and one color converter serves both
			// brush bindings.
			var colorConverter = new ColorToSolidColorBrushValueConverter();
			var fontConverter = new StringToFontFamilyValueConverter();

			BindingHelper.SetBindingWithConverter("BackgroundColor", OrderItemBackgroundBrushProperty, _itemModifierViewModel, this, colorConverter);
			BindingHelper.SetBindingWithConverter("ForegroundColor", OrderItemForegroundBrushProperty, _itemModifierViewModel, this, colorConverter);
			BindingHelper.SetBindingWithConverter("OrderItemFontName", OrderItemFontFamilyProperty, _itemModifierViewModel, this, fontConverter);
			BindingHelper.SetBasicBinding("Description", DescriptionTextProperty, _itemModifierViewModel, this);
			BindingHelper.SetBasicBinding("OrderItemFontSize", OrderItemFontSizeProperty, _itemModifierViewModel, this);
		}

		#endregion
	}
}
