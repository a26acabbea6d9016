using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syrator.Windows
{
    /// <summary>
    /// A border that clips its content to its rounded corners, so a child's background does not
    /// show past them.
    /// </summary>
    public class ClippingBorder : Border
    {
        private readonly RectangleGeometry _clip = new RectangleGeometry();

        protected override void OnRender(DrawingContext dc)
        {
            var child = Child;
            if (child != null)
            {
                // The content sits inside the border line, so its corners are rounded by the
                // radius less half the line.
                var radius = Math.Max(0.0, CornerRadius.TopLeft - BorderThickness.Left * 0.5);
                _clip.RadiusX = radius;
                _clip.RadiusY = radius;
                _clip.Rect = new Rect(child.RenderSize);
                child.Clip = _clip;
            }

            base.OnRender(dc);
        }
    }
}
