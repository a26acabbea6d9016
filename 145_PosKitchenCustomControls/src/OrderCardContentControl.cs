using System;
using System.Windows;
using System.Windows.Controls;
using Pos.Common.Mvvm.Converters;
using Pos.Common.Mvvm.Helpers;

namespace Pos.Kitchen.CustomControls
{
    /// <summary>
    /// One cell's worth of an order card: the card's header and a grid of rows that holds its
    /// OrderCardRowControls. Its DataContext is the card's IOrderCardViewModel.
    /// </summary>
    [TemplatePart(Name = "PART_OrderItemsGrid", Type = typeof(Grid))]
    public class OrderCardContentControl : Control
    {
        static OrderCardContentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrderCardContentControl), new FrameworkPropertyMetadata(typeof(OrderCardContentControl)));
        }

        public Grid OrderItemsGrid { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            OrderItemsGrid = (Grid)Template.FindName("PART_OrderItemsGrid", this);
        }

        public void AddRowDefinition()
        {
            OrderItemsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(GetRowHeight()) });
        }

        /// <summary>
        /// How many item rows fit in the rows area once the control is laid out in its cell.
        /// </summary>
        public int GetMaxRowsPerCell()
        {
            ApplyTemplate();
            UpdateLayout();
            return (int)Math.Floor(OrderItemsGrid.ActualHeight / GetRowHeight());
        }

        public void SetCustomBindings()
        {
            BindingHelper.SetBasicBinding("OrderItemFontSize", FontSizeProperty, DataContext, this);
            BindingHelper.SetBindingWithConverter("OrderItemFontFamily", FontFamilyProperty, DataContext, this, new StringToFontFamilyValueConverter());
        }

        private double GetRowHeight()
        {
            return Math.Ceiling(FontSize * FontFamily.LineSpacing);
        }
    }
}
