using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Pos.Common.Mvvm.Converters;
using Pos.Common.Mvvm.Helpers;

namespace Pos.Kitchen.CustomControls
{
    /// <summary>
    /// One order card on a page of the order-card grid: a border in the card's colours around a
    /// content grid that gets one column (an OrderCardContentControl) for each cell the card
    /// spans. Its DataContext is the card's IOrderCardViewModel.
    /// </summary>
    [TemplatePart(Name = "PART_ContentGrid", Type = typeof(Grid))]
    public class OrderCardControl : Control, IDisposable
    {
        static OrderCardControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrderCardControl), new FrameworkPropertyMetadata(typeof(OrderCardControl)));
        }

        public Grid ContentGrid { get; private set; }

        public int StartingColumnIndex { get; set; }

        public int StartingRowIndex { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ContentGrid = (Grid)Template.FindName("PART_ContentGrid", this);
            if (ContentGrid.ColumnDefinitions.Count == 0)
            {
                ContentGrid.ColumnDefinitions.Add(new ColumnDefinition());
            }
        }

        public void AddColumnDefinition()
        {
            ContentGrid.ColumnDefinitions.Add(new ColumnDefinition());
        }

        /// <summary>
        /// The card takes one more column of the page grid.
        /// </summary>
        public void IncrementColumnSpan()
        {
            Grid.SetColumnSpan(this, Grid.GetColumnSpan(this) + 1);
        }

        /// <summary>
        /// Lets go of the card's view model when the grid clears its pages.
        /// </summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
            ContentGrid?.Children.Clear();
            DataContext = null;
        }

        public void SetCustomBindings()
        {
            var colorToBrushConverter = new ColorToSolidColorBrushValueConverter();

            BindingHelper.SetBindingWithConverter("BackgroundColor", BackgroundProperty, DataContext, this, colorToBrushConverter);
            BindingHelper.SetBindingWithConverter("BorderColor", BorderBrushProperty, DataContext, this, colorToBrushConverter);
        }
    }
}
