/*
 * Draws a soft drop shadow along the right and bottom sides of the decorated child, reaching a
 * fixed ten units past the element's bounds. The constructor builds five gradient brushes from the
 * stored corner radius. When ShadowEnabled is true, OnRender fills five rectangles with them: the
 * top-right corner, the right edge, the bottom-right corner, the bottom edge and the bottom-left
 * corner. ParentCornerRadius sets the stored radius, and both brush creation and rendering scale
 * from it.
 */
namespace Pos.Windows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ShadowChrome : Decorator
    {
        /// <summary>
        /// Starts at 40, so the constructor's brushes use 40; the property default of 7 raises no
        /// change callback and never reaches this field.
        /// </summary>
        private double _cornerRadius = 40;

        public static readonly DependencyProperty ShadowSizeProperty = DependencyProperty.Register("ShadowSize", typeof(double), typeof(ShadowChrome), new FrameworkPropertyMetadata(Convert.ToDouble(10), new PropertyChangedCallback(ShadowChrome.OnShadowSizeChanged)));

        public static readonly DependencyProperty ParentCornerRadiusProperty = DependencyProperty.Register("ParentCornerRadius", typeof(double), typeof(ShadowChrome), new FrameworkPropertyMetadata(Convert.ToDouble(7), new PropertyChangedCallback(ShadowChrome.OnParentCornerRadiusChanged)));

        public static readonly DependencyProperty ShadowEnabledProperty = DependencyProperty.Register("ShadowEnabled", typeof(bool), typeof(ShadowChrome), new FrameworkPropertyMetadata(Convert.ToBoolean(false), FrameworkPropertyMetadataOptions.None));

        public ShadowChrome()
            : base()
        {
            CreateBrushes();
        }

        public double ShadowSize
        {
            get { return (double)GetValue(ShadowSizeProperty); }
            set { SetValue(ShadowSizeProperty, value); }
        }

        private static void OnShadowSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ShadowChrome)d).OnShadowSizeChanged(e);
        }

        protected virtual void OnShadowSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is double)
            {
                this.InvalidateVisual();
            }
        }

        public double ParentCornerRadius
        {
            get { return (double)GetValue(ParentCornerRadiusProperty); }
            set { SetValue(ParentCornerRadiusProperty, value); }
        }

        private static void OnParentCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ShadowChrome)d).OnParentCornerRadiusChanged(e);
        }

        protected virtual void OnParentCornerRadiusChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is double)
            {
                // The new radius is used from the next render onward; the brushes keep the line
                // size computed from the radius at construction.
                _cornerRadius = (double)e.NewValue;
            }
        }

        public bool ShadowEnabled
        {
            get { return (bool)GetValue(ShadowEnabledProperty); }
            set { SetValue(ShadowEnabledProperty, value); }
        }

        /// <summary>
        /// What this method draws sits beneath the child, since an element's own render content
        /// lies under its visual children.
        /// </summary>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            if (ShadowEnabled)
            {
                double fullShadowSize = 10;
                // The radius is scaled to 70 percent and then clamped. With the initial 40 it is
                // 28; on a 40-wide element 28 exceeds 20, so it becomes 20 - 10 = 10.
                double cornerRadius = _cornerRadius * 0.7;

                if (cornerRadius > ActualWidth / 2)
                {
                    cornerRadius = ActualWidth / 2 - fullShadowSize;
                }
                if (cornerRadius > ActualHeight / 2)
                {
                    cornerRadius = ActualHeight / 2 - fullShadowSize;
                }
                // Small elements can push the clamped value low or negative, so it is raised to 4.
                if (cornerRadius < 4)
                {
                    cornerRadius = 4;
                }

                // top right
                Rect rectTopRight = new Rect(ActualWidth - cornerRadius, 0, fullShadowSize + cornerRadius, cornerRadius + fullShadowSize);
                // Each corner square starts r inside the element's edge, reaches 10 beyond it and
                // is r+10 on a side. The brush is centred at its bottom-left, so the shadow fades
                // up and to the right.
                drawingContext.DrawRectangle(_topRightBrush, null, rectTopRight);

                // right
                Rect rectRight = new Rect(ActualWidth - cornerRadius, cornerRadius + fullShadowSize, fullShadowSize + cornerRadius, ActualHeight - (2 * cornerRadius) - fullShadowSize < 0 ? 0 : (ActualHeight - (2 * cornerRadius) - fullShadowSize));
                // The right strip starts below the top-right corner at y = r+10, and its height
                // H-2r-10 is clamped at 0. For W=200, H=100 and r=28 it runs from y=38 for 34
                // units. The horizontal gradient is darkest at the strip's inner edge.
                drawingContext.DrawRectangle(_rightBrush, null, rectRight);

                // bottom right
                Rect rectBottomRight = new Rect(ActualWidth - cornerRadius, ActualHeight - cornerRadius, fullShadowSize + cornerRadius, fullShadowSize + cornerRadius);
                // The brush is centred at this square's top-left, inside the element's corner, so
                // the shadow fades outward both down and to the right.
                drawingContext.DrawRectangle(_bottomRightBrush, null, rectBottomRight);

                // bottom
                Rect rectBottom = new Rect(fullShadowSize + cornerRadius, ActualHeight - cornerRadius, ActualWidth - (2 * cornerRadius) - fullShadowSize < 0 ? 0 : ActualWidth - (2 * cornerRadius) - fullShadowSize, fullShadowSize + cornerRadius);
                // Mirrors the right strip: it starts at x = r+10 with width W-2r-10 clamped at 0,
                // which is 134 in the example above. The vertical gradient fades downward.
                drawingContext.DrawRectangle(_bottomBrush, null, rectBottom);

                // bottom left
                Rect rectBottomLeft = new Rect(0, ActualHeight - cornerRadius, fullShadowSize + cornerRadius, fullShadowSize + cornerRadius);
                // The brush is centred at this square's top-right, so the shadow fades down and to
                // the left.
                drawingContext.DrawRectangle(_bottomLeftBrush, null, rectBottomLeft);
            }
        }

        /// <summary>
        /// These fields are static, so every constructor call rebuilds the brushes for all
        /// instances, using that instance's radius.
        /// </summary>
        private static LinearGradientBrush _rightBrush;
        private static LinearGradientBrush _bottomBrush;

        private static RadialGradientBrush _bottomRightBrush;
        private static RadialGradientBrush _topRightBrush;
        private static RadialGradientBrush _bottomLeftBrush;

        private void CreateBrushes()
        {
            // Moves the middle gradient stop outward as the radius grows. A radius of 20 gives
            // 0.1, putting the stop at 0.6; a radius of 40 gives 0.2, putting it at 0.7, which is
            // the cap.
            double lineSize = 0.05 * (_cornerRadius / 10);

            // tweaking the line size based on corner radius so it doesn't protrude to far.
            if (lineSize > 0.2)
            {
                lineSize = 0.2;
            }

            // All three colours are black and differ only in alpha: opaque, 100 of 255, and fully
            // transparent.
            Color dark = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
            Color light = System.Windows.Media.Color.FromArgb(100, 0, 0, 0);
            Color invis = System.Windows.Media.Color.FromArgb(0, 0, 0, 0);

            // All five brushes share this one stop collection: opaque at 0, semi-transparent at
            // 0.5 + lineSize, and transparent from 0.9 outward.
            var gradCollection = new GradientStopCollection(3);
            gradCollection.Add(new GradientStop(dark, 0));
            gradCollection.Add(new GradientStop(light, 0.5 + lineSize));
            gradCollection.Add(new GradientStop(invis, 0.9));

            _rightBrush = new System.Windows.Media.LinearGradientBrush(gradCollection, new Point(0, 0), new Point(1, 0));
            _bottomBrush = new System.Windows.Media.LinearGradientBrush(gradCollection, new Point(0, 0), new Point(0, 1));

            _bottomRightBrush = new System.Windows.Media.RadialGradientBrush(gradCollection);
            // With both radii at 1 in relative units, the gradient spans the whole square from the
            // chosen corner, producing a quarter-circle fade.
            _bottomRightBrush.GradientOrigin = new Point(0, 0);
            _bottomRightBrush.Center = new Point(0, 0);
            _bottomRightBrush.RadiusX = 1;
            _bottomRightBrush.RadiusY = 1;

            _topRightBrush = new System.Windows.Media.RadialGradientBrush(gradCollection);
            _topRightBrush.GradientOrigin = new Point(0, 1);
            _topRightBrush.Center = new Point(0, 1);
            _topRightBrush.RadiusX = 1;
            _topRightBrush.RadiusY = 1;

            _bottomLeftBrush = new System.Windows.Media.RadialGradientBrush(gradCollection);
            _bottomLeftBrush.GradientOrigin = new Point(1, 0);
            _bottomLeftBrush.Center = new Point(1, 0);
            _bottomLeftBrush.RadiusX = 1;
            _bottomLeftBrush.RadiusY = 1;
        }
    }
}
