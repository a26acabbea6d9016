/*
 * Shows one key ingredient as a display text and a count, each with its own text brush and
 * background brush, plus a cell border brush. All seven dependency properties are filled in
 * SetCustomBindings, which OnApplyTemplate calls with whatever DataContext holds at that moment.
 * Unlike ItemModifierControl, this control has no DataContextChanged handler, so it makes no new
 * binding calls when DataContext changes later.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pos.Common.Mvvm.Converters;
using Pos.Common.Mvvm.Helpers;

namespace Pos.Kitchen.CustomControls
{
	public class KeyIngredientContentControl : Control
	{
		/// <summary>
		/// All five brush properties default to null. Each is set through
		/// ColorToSolidColorBrushValueConverter from a DataContext property whose name ends in
		/// Color.
		/// </summary>
		public static readonly DependencyProperty CellBorderBrushProperty = DependencyProperty.Register("CellBorderBrush", typeof(SolidColorBrush), typeof(KeyIngredientContentControl), new PropertyMetadata(null));

		public static readonly DependencyProperty CountBackgroundBrushProperty = DependencyProperty.Register("CountBackgroundBrush", typeof(SolidColorBrush), typeof(KeyIngredientContentControl), new PropertyMetadata(null));

		public static readonly DependencyProperty CountTextBrushProperty = DependencyProperty.Register("CountTextBrush", typeof(SolidColorBrush), typeof(KeyIngredientContentControl), new PropertyMetadata(null));

		/// <summary>
		/// CountText and DisplayText are bound without a converter to the DataContext properties of
		/// the same names.
		/// </summary>
		public static readonly DependencyProperty CountTextProperty = DependencyProperty.Register("CountText", typeof(string), typeof(KeyIngredientContentControl), new PropertyMetadata(null));

		public static readonly DependencyProperty DisplayTextBackgroundBrushProperty = DependencyProperty.Register("DisplayTextBackgroundBrush", typeof(SolidColorBrush), typeof(KeyIngredientContentControl), new PropertyMetadata(null));

		public static readonly DependencyProperty DisplayTextBrushProperty = DependencyProperty.Register("DisplayTextBrush", typeof(SolidColorBrush), typeof(KeyIngredientContentControl), new PropertyMetadata(null));

		public static readonly DependencyProperty DisplayTextProperty = DependencyProperty.Register("DisplayText", typeof(string), typeof(KeyIngredientContentControl), new PropertyMetadata(null));

		public SolidColorBrush CellBorderBrush
		{
			get { return (SolidColorBrush)GetValue(CellBorderBrushProperty); }
			set { SetValue(CellBorderBrushProperty, value); }
		}

		public SolidColorBrush CountBackgroundBrush
		{
			get { return (SolidColorBrush)GetValue(CountBackgroundBrushProperty); }
			set { SetValue(CountBackgroundBrushProperty, value); }
		}

		public string CountText
		{
			get { return (string)GetValue(CountTextProperty); }
			set { SetValue(CountTextProperty, value); }
		}

		public SolidColorBrush CountTextBrush
		{
			get { return (SolidColorBrush)GetValue(CountTextBrushProperty); }
			set { SetValue(CountTextBrushProperty, value); }
		}

		public string DisplayText
		{
			get { return (string)GetValue(DisplayTextProperty); }
			set { SetValue(DisplayTextProperty, value); }
		}

		public SolidColorBrush DisplayTextBackgroundBrush
		{
			get { return (SolidColorBrush)GetValue(DisplayTextBackgroundBrushProperty); }
			set { SetValue(DisplayTextBackgroundBrushProperty, value); }
		}

		public SolidColorBrush DisplayTextBrush
		{
			get { return (SolidColorBrush)GetValue(DisplayTextBrushProperty); }
			set { SetValue(DisplayTextBrushProperty, value); }
		}

		static KeyIngredientContentControl()
		{
			// Overriding DefaultStyleKey makes WPF look up the default style, and so the template,
			// keyed by this type instead of by Control.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(KeyIngredientContentControl), new FrameworkPropertyMetadata(typeof(KeyIngredientContentControl)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Bindings are made after base.OnApplyTemplate, so they are set again each time a
			// template is applied.
			SetCustomBindings();
		}

		private void SetCustomBindings()
		{
			// A single converter instance is shared by all five color-to-brush bindings.
			var converter = new ColorToSolidColorBrushValueConverter();

			// DataContext is passed as an untyped object with no interface cast, so the
			// property-name strings must match properties on whatever object it holds when the
			// template is applied.
			BindingHelper.SetBindingWithConverter("CellBorderColor", CellBorderBrushProperty, DataContext, this, converter);
			BindingHelper.SetBasicBinding("DisplayText", DisplayTextProperty, DataContext, this);
			BindingHelper.SetBindingWithConverter("DisplayTextColor", DisplayTextBrushProperty, DataContext, this, converter);
			BindingHelper.SetBindingWithConverter("CountBackgroundColor", CountBackgroundBrushProperty, DataContext, this, converter);
			BindingHelper.SetBasicBinding("CountText", CountTextProperty, DataContext, this);
			BindingHelper.SetBindingWithConverter("CountTextColor", CountTextBrushProperty, DataContext, this, converter);
			BindingHelper.SetBindingWithConverter("DisplayTextBackgroundColor", DisplayTextBackgroundBrushProperty, DataContext, this, converter);
		}
	}
}
