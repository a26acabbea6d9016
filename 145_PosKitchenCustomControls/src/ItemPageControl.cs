using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Pos.Common.Mvvm.Helpers;
using Pos.Kitchen.CustomControls.Converters;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.CustomControls
{
	[TemplatePart(Name = "PART_MainStackPanel", Type = typeof(StackPanel))]
	public class ItemPageControl : Control
	{
		#region Properties

		/// <summary>
		/// The metadata default is a single shared List instance, so each ItemPageControl assigns
		/// its own in the constructor.
		/// </summary>
		public static readonly DependencyProperty ItemControlsProperty = DependencyProperty.Register("ItemControls", typeof(List<ItemControl>), typeof(ItemPageControl), new PropertyMetadata(new List<ItemControl>()));

		public static readonly DependencyProperty PageIndexProperty = DependencyProperty.Register("PageIndex", typeof(int), typeof(ItemPageControl), new PropertyMetadata(1));

		public static readonly DependencyProperty PageVisibilityProperty = DependencyProperty.Register("PageVisibility", typeof(Visibility), typeof(ItemPageControl), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Running total of the heights of items placed, compared with _height.
		/// </summary>
		private double _currentHeight;

		/// <summary>
		/// Height limit, read from Tag on the first add after it is reset.
		/// </summary>
		private double _height;

		private StackPanel _mainStackPanel;

		/// <summary>
		/// Measured once from the first item without modifiers and reused for later ones, on the
		/// rule that such items share one height.
		/// </summary>
		private double _standardItemHeight;

		public List<ItemControl> ItemControls
		{
			get { return (List<ItemControl>)GetValue(ItemControlsProperty); }
			set { SetValue(ItemControlsProperty, value); }
		}

		public int PageIndex
		{
			get { return (int)GetValue(PageIndexProperty); }
			set { SetValue(PageIndexProperty, value); }
		}

		public Visibility PageVisibility
		{
			get { return (Visibility)GetValue(PageVisibilityProperty); }
			set { SetValue(PageVisibilityProperty, value); }
		}

		#endregion

		#region Constructor

		static ItemPageControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ItemPageControl), new FrameworkPropertyMetadata(typeof(ItemPageControl)));
		}

		public ItemPageControl()
		{
			SetCurrentValue(ItemControlsProperty, new List<ItemControl>());
		}

		#endregion

		#region Methods

		/// <summary>
		/// Clear all page and grid controls
		/// </summary>
		public void CleanPage()
		{
			// Zeroed so the next add rereads Tag and measures a fresh standard height. The
			// template must already be applied.
			_height = 0;
			_currentHeight = 0;
			_standardItemHeight = 0;
			ItemControls.Clear();
			_mainStackPanel.Children.Clear();
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_mainStackPanel = (StackPanel)Template.FindName("PART_MainStackPanel", this);
		}

		/// <summary>
		/// Wire up some custom properties to pass values from the view model to the control
		/// </summary>
		public void SetCustomBindings()
		{
			var converter = new PageIndexToVisibilityConverter();

			// Visibility follows the view model's CurrentPageIndex through the converter.
			BindingHelper.SetBindingWithConverter("CurrentPageIndex", PageVisibilityProperty, DataContext, this, converter, BindingMode.TwoWay, this);
		}

		/// <summary>
		/// Attempt to add item controls, measure the height, and determine if the control can fit on the page or not
		/// </summary>
		/// <param name="itemControl">The item control to measure</param>
		/// <param name="bumpIndex">The order item bump index</param>
		/// <param name="insertOnTop">A true/false value to determine add lower or higher number item controls</param>
		/// <returns>A true/false value to determine if the control fits on the page</returns>
		public bool TryAddItemControl(ItemControl itemControl, int bumpIndex, bool insertOnTop = false)
		{
			if (_mainStackPanel == null) _mainStackPanel = (StackPanel) Template.FindName("PART_MainStackPanel", this);
			// Tag must hold a boxed double, or this cast throws.
			if (_height <= 0) _height = (double)Tag;

			// && binds tighter than ||, so the control is appended unless it is inserting on top
			// into a page that already has items. In that case it goes to index 0.
			if (!insertOnTop || !ItemControls.Any() && _mainStackPanel.Children.Count == 0)
			{
				ItemControls.Add(itemControl);
				_mainStackPanel.Children.Add(itemControl);
			}
			else
			{
				ItemControls.Insert(0, itemControl);
				_mainStackPanel.Children.Insert(0, itemControl);
			}

			// The template and bindings are applied before measuring so the height reflects the
			// bound content.
			itemControl.ApplyTemplate();
			itemControl.SetCustomBindings();

			var viewModel = (IItemViewModel)itemControl.DataContext;
			var previousHeight = _currentHeight;

			if (viewModel.ItemModifierViewModels.Count == 0)
			{
				if (_standardItemHeight <= 0)
				{
					itemControl.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
					_standardItemHeight = itemControl.DesiredSize.Height;
					_currentHeight += _standardItemHeight;
				}
				else
				{
					_currentHeight += _standardItemHeight;
				}
			}
			else
			{
				// Items with modifiers vary in height, so a full layout pass gives the real
				// height.
				itemControl.UpdateLayout();
				_currentHeight += itemControl.ActualHeight;
			}

			// For example, with a limit of 600 and a total of 560, a 60-high item makes 620 and is
			// rejected. A rejected item is removed from both lists, and its view model is not
			// changed.
			if (_currentHeight > _height)
			{
				_mainStackPanel.Children.Remove(itemControl);
				ItemControls.Remove(itemControl);
				_currentHeight = previousHeight;
				return false;
			}

			// Only items that fit get a bump number and a page index.
			viewModel.BumpNumber = bumpIndex;
			viewModel.PageIndex = PageIndex;

			return true;
		}

		#endregion
	}
}
