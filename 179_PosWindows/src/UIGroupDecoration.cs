/*
 * Places a GroupDecoration on the panel canvas at its left and top with its size. It draws a
 * Border with no child whose fill, edge colour, uniform thickness and corner radius come straight
 * from the source.
 */
using System.Windows;
using System.Windows.Controls;
using Syrator.Windows;

namespace Pos.Windows
{
    /// <summary>
    /// A panel's group decoration: a bordered, filled area behind a group of controls.
    /// </summary>
    public class UIGroupDecoration : BaseUserControl, IUIControl
    {
        public UIGroupDecoration(GroupDecoration sourceControl)
        {
            SourceControl = sourceControl;
            Width = sourceControl.Width;
            Height = sourceControl.Height;
            // The source coordinates are cast to double because the Canvas attached properties
            // hold doubles.
            SetValue(Canvas.LeftProperty, (double)sourceControl.Left);
            SetValue(Canvas.TopProperty, (double)sourceControl.Top);

            Content = new Border
            {
                Background = sourceControl.BackgroundColor.ToColor().ConvertToBrush(),
                BorderBrush = sourceControl.BorderColor.ToColor().ConvertToBrush(),
                BorderThickness = new Thickness(sourceControl.BorderThickness),
                CornerRadius = new CornerRadius(sourceControl.CornerRadius)
            };
        }

        public GroupDecoration SourceControl { get; }
    }
}
