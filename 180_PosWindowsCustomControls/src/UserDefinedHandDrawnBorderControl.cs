using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pos.Windows.CustomControls
{
    /// <summary>
    /// User Defined Hand Drawn Border Control
    /// </summary>
    public class UserDefinedHandDrawnBorderControl : Border
    {
        // We need a mechanism to generate "random" numbers that do not change. We don't want the "jitter" jumpy effect when new points are generated
        private static readonly Random _random = new Random();

        /// <summary>
        /// Filled by GetGeometry only in the multi-stroke branch; it stays null when Messiness is
        /// at most 1 and StrokeOffsetRandomness is 0, which makes OnRender rebuild the geometry on
        /// every render.
        /// </summary>
        private StrokeGeometry[] _strokeGeometries;

        /// <summary>
        /// Gets the geometry.
        /// </summary>
        public PathGeometry Geometry { get; private set; }

        /// <summary>
        /// Gets the geometry.
        /// </summary>
        /// <param name="strokeGeometries">The stroke geometries.</param>
        /// <returns></returns>
        public PathGeometry GetGeometry(out StrokeGeometry[] strokeGeometries)
        {
            strokeGeometries = null;

            PathGeometry mainGeometry = null;
            
            var maxBorderThickness = Math.Max(BorderThickness.Left, Math.Max(BorderThickness.Top, Math.Max(BorderThickness.Right, BorderThickness.Bottom)));

            // Single-stroke path: one outline drawn with one pen. OnRender repeats this same test,
            // so the two conditions must stay identical or the render branch will read stroke
            // geometries that were never built.
            if (Messiness <= 1 && StrokeOffsetRandomness == 0)
            {
                mainGeometry = GetRectangleGeometry(ActualWidth, ActualHeight, Seed, Randomness, CornerRadius, BorderThickness);

                var pen = new Pen(BorderBrush, maxBorderThickness);

                if (ScaleToBounds)
                {
                    // Scale is control size over the pen-inflated bounds, e.g. 200 wide with
                    // bounds 210 gives about 0.952. Bounds of zero width or height give an
                    // infinite scale.
                    var scaleHorizontal = ActualWidth / mainGeometry.GetRenderBounds(pen).Width;
                    var scaleVertical = ActualHeight / mainGeometry.GetRenderBounds(pen).Height;
                    // The translation is ActualWidth * (1 - scale); for 200 and 0.952 that is
                    // about 9.5, so the scaled shape is shifted right and down.
                    var scaleLeft = ActualWidth * (1 - scaleHorizontal);
                    var scaleTop = ActualHeight * (1 - scaleVertical);
                    var scaleGroup = new TransformGroup();

                    scaleGroup.Children.Add(new ScaleTransform(scaleHorizontal, scaleVertical));
                    scaleGroup.Children.Add(new TranslateTransform(scaleLeft, scaleTop));

                    mainGeometry.Transform = scaleGroup;
                }
            }
            else
            {
                // The base seed is used to shape the overall geometry
                var seed = Seed;

                // The base offset is used to randomly transform the overall geometry
                double offsetX = 0;
                double offsetY = 0;

                // Only here is the shared offset nonzero; X and Y get the same value, so every
                // stroke is shifted along the diagonal.
                if (StrokeOffsetRandomness > 0)
                {
                    // This creates a new seed so we don't overlay strokes
                    seed += 100;

                    var random = new Random(seed);

                    offsetX = RandomScale(0, random, StrokeOffsetRandomness, 100);
                    offsetY = offsetX;
                }

                // The fill outline uses the unshifted Seed, while strokes use the advanced seed,
                // so fill and strokes differ slightly in shape.
                mainGeometry = GetRectangleGeometry(ActualWidth, ActualHeight, Seed, Randomness, CornerRadius, BorderThickness);

                // Ensure we always have at least 1 stroke geometry
                var loops = Math.Max(Messiness, 1);

                // StrokeGeometry is a struct, so the array elements are written in place through
                // the index; copying an element into a local would lose the assignments.
                strokeGeometries = new StrokeGeometry[loops];

                for (var i = 0; i < loops; i++)
                {
                    // This creates a new seed so we don't overlay strokes
                    seed += 100;

                    var random = new Random(seed + 50);

                    // Each stroke gets a share of the thickness but never less than a third, e.g.
                    // thickness 6 with 4 loops gives max(1.5, 2) = 2.
                    var thickness = Math.Max(maxBorderThickness / loops, maxBorderThickness / 3);

                    strokeGeometries[i].Geometry = GetRectangleGeometry(ActualWidth, ActualHeight, seed, Randomness, CornerRadius, BorderThickness);
                    strokeGeometries[i].Pen = new Pen(BorderBrush, thickness);
                    // loops / 3 is integer division, so it adds nothing until there are 3 or more
                    // loops.
                    strokeGeometries[i].OffsetX = offsetX + RandomScale(1, random, maxBorderThickness + loops / 3, 1);
                    strokeGeometries[i].OffsetY = offsetY + RandomScale(1, random, maxBorderThickness + loops / 3, 1);
                }

                var scaleHorizontal = 1d;
                var scaleVertical = 1d;

                // When scaling is off the scale stays 1, and the translation below works out to 0.
                if (ScaleToBounds)
                {
                    // Gather up all the geometry bounds so we can adjust our scaling of the geometry to match the area of the control
                    var rect = mainGeometry.Bounds;

                    foreach (var sg in strokeGeometries)
                    {
                        var bounds = sg.Geometry.GetRenderBounds(sg.Pen);

                        // The rectangle only grows: each stroke's render bounds plus the size of
                        // its offset are compared against it, so the widest stroke sets the scale.
                        if (bounds.Width + Math.Abs(sg.OffsetX) > rect.Width) { rect.Width = bounds.Width + Math.Abs(sg.OffsetX); }
                        if (bounds.Height + Math.Abs(sg.OffsetY) > rect.Height) { rect.Height = bounds.Height + Math.Abs(sg.OffsetY); }
                    }

                    scaleHorizontal = ActualWidth / rect.Width;
                    scaleVertical = ActualHeight / rect.Height;
                }

                // The transform here applies only to the fill geometry; OnRender builds a separate
                // transform for each stroke.
                var scaleLeft = ActualWidth * (1 - scaleHorizontal);
                var scaleTop = ActualHeight * (1 - scaleVertical);
                var scaleGroup = new TransformGroup();

                scaleGroup.Children.Add(new ScaleTransform(scaleHorizontal, scaleVertical));
                scaleGroup.Children.Add(new TranslateTransform(scaleLeft, scaleTop));

                mainGeometry.Transform = scaleGroup;
            }

            return mainGeometry;
        }

        /// <summary>
        /// Gets a rectangle geometry.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="seed">The seed.</param>
        /// <param name="randomness">The randomness.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        /// <param name="borderThickness">The border thickness.</param>
        /// <returns></returns>
        private PathGeometry GetRectangleGeometry(double width, double height, int seed, double randomness, CornerRadius cornerRadius, Thickness borderThickness)
        {
            // The same CornerRadius supplies both the X and Y radii of each corner.
            return GetRectangleGeometry(width, height, seed, randomness, cornerRadius, cornerRadius, borderThickness);
        }

        /// <summary>
        /// Gets the rectangle geometry.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="seed">The seed.</param>
        /// <param name="randomness">The randomness.</param>
        /// <param name="cornerRadiusX">The corner radius X.</param>
        /// <param name="cornerRadiusY">The corner radius y.</param>
        /// <param name="borderThickness">The border thickness.</param>
        /// <returns></returns>
        private PathGeometry GetRectangleGeometry(double width, double height, int seed, double randomness, CornerRadius cornerRadiusX, CornerRadius cornerRadiusY, Thickness borderThickness)
        {
            // We need a seed so we don't randomly generate points each time, causing a jitter effect
            var random = new Random(seed);

            // Randomize corner radius a little bit for a hand drawn/jagged effect
            var cRTopLeftX = Math.Min(width / 2, cornerRadiusX.TopLeft + random.NextDouble() * randomness);
            // Each radius is capped at half the side so opposite corners cannot overlap. The order
            // of the NextDouble calls fixes which random value each corner gets for a given seed.
            var cRTopRightX = Math.Min(width / 2, cornerRadiusX.TopRight + random.NextDouble() * randomness);
            var cRBottomLeftX = Math.Min(width / 2, cornerRadiusX.BottomLeft + random.NextDouble() * randomness);
            var cRBottomRightX = Math.Min(width / 2, cornerRadiusX.BottomRight + random.NextDouble() * randomness);
            var cRTopLeftY = Math.Min(height / 2, cornerRadiusY.TopLeft + random.NextDouble() * randomness);
            var cRTopRightY = Math.Min(height / 2, cornerRadiusY.TopRight + random.NextDouble() * randomness);
            var cRBottomLeftY = Math.Min(height / 2, cornerRadiusY.BottomLeft + random.NextDouble() * randomness);
            var cRBottomRightY = Math.Min(height / 2, cornerRadiusY.BottomRight + random.NextDouble() * randomness);

            // Create a new path figure object, add the segment collection to it, and close out the path
            var figure = new PathFigure
            {
                StartPoint = new Point(0, cRTopLeftY),
                IsClosed = true
            };

            // The final flag sets whether the segment is stroked; a corner is only drawn when both
            // of its adjacent sides have thickness.
            var sgFromLeftToTop = new BezierSegment
            (
                new Point(0, cRTopLeftY / 2), // Control Point 1
                new Point(cRTopLeftX / 2, 0), // Control Point 2
                new Point(cRTopLeftX, 0),     // End Point
                borderThickness.Top > 0 && borderThickness.Left > 0
            );

            // Edge control points sit near 0 on the top edge or near the full size on the far
            // edges, pushed by up to randomness in either direction, which bows the edge.
            var sgFromTopToRight = new BezierSegment
            (
                new Point(width / 2, RandomScale(0, random, randomness, height)), // Control Point 1
                new Point(width / 2, RandomScale(0, random, randomness, height)), // Control Point 2
                new Point(width - cRTopRightX, 0), // End Point
                borderThickness.Top > 0
            );

            var sgFromRightToTop = new BezierSegment
            (
                new Point(width - cRTopRightX / 2, 0),    // Control Point 1
                new Point(width, cRTopRightY / 2),        // Control Point 2
                new Point(width, cRTopRightY),            // End Point
                borderThickness.Top > 0 && borderThickness.Right > 0
            );

            var sgFromRightToBottom = new BezierSegment
            (
                new Point(RandomScale(1, random, randomness, width), height / 2), // Control Point 1
                new Point(RandomScale(1, random, randomness, width), height / 2), // Control Point 2
                new Point(width, height - cRBottomRightY), // End Point
                borderThickness.Right > 0
            );

            var sgFromBottomRightToBottom = new BezierSegment
            (
                new Point(width, height - cRBottomRightY / 2), // Control Point 1
                new Point(width - cRBottomRightX / 2, height), // Control Point 2
                new Point(width - cRBottomRightX, height),     // End Point
                borderThickness.Bottom > 0 && borderThickness.Right > 0
            );

            var sgFromBottomToRightBottom = new BezierSegment
            (
                new Point(width / 2, RandomScale(1, random, randomness, height)), // Control Point 1
                new Point(width / 2, RandomScale(1, random, randomness, height)), // Control Point 2
                new Point(cRBottomLeftX, height),                                 // End Point
                borderThickness.Bottom > 0
            );

            var sgFromBottomLeftToBottom = new BezierSegment
            (
                new Point(cRBottomLeftX / 2, height),           // Control Point 1
                new Point(0, height - cRBottomLeftY / 2),       // Control Point 2
                new Point(0, height - cRBottomLeftY),           // End Point
                borderThickness.Bottom > 0 && borderThickness.Left > 0
            );

            var sgFromLeftToBottomLeft = new BezierSegment
            (
                new Point(RandomScale(0, random, randomness, width), height / 2), // Control Point 1
                new Point(RandomScale(0, random, randomness, width), height / 2), // Control Point 2
                new Point(0, cRTopLeftY), // End Point
                borderThickness.Left > 0
            );

            figure.Segments = new PathSegmentCollection
            {
                sgFromLeftToTop,
                sgFromTopToRight,
                sgFromRightToTop,
                sgFromRightToBottom,
                sgFromBottomRightToBottom,
                sgFromBottomToRightBottom,
                sgFromBottomLeftToBottom,
                sgFromLeftToBottomLeft
            };

            // Create a new path geometry object, and add the path figure to it
            var geometry = new PathGeometry
            {
                Figures = { figure }
            };

            return geometry;
        }

        /// <summary>
        /// Called when [render].
        /// </summary>
        /// <param name="dc">The dc.</param>
        protected override void OnRender(DrawingContext dc)
        {
            // The geometry is cached and rebuilt here once it has been cleared by a size change or
            // by a change to a property that affects rendering.
            if (Geometry == null || _strokeGeometries == null)
            {
                Geometry = GetGeometry(out _strokeGeometries);
            }

            var maxBorderThickness = Math.Max(BorderThickness.Left, Math.Max(BorderThickness.Top, Math.Max(BorderThickness.Right, BorderThickness.Bottom)));

            // This must match the branch test in GetGeometry.
            if (Messiness <= 1 && StrokeOffsetRandomness == 0)
            {
                var strokeMain = new Pen(BorderBrush, maxBorderThickness);
                dc.DrawGeometry(Background, strokeMain, Geometry);
            }
            else
            {
                double scaleHorizontal = 1;
                double scaleVertical = 1;

                if (ScaleToBounds)
                {
                    // Gather up all the geometry bounds so we can adjust our scaling of the geometry to match the area of the control
                    var rect = Geometry.Bounds;

                    foreach (var sg in _strokeGeometries)
                    {
                        var bounds = sg.Geometry.GetRenderBounds(sg.Pen);

                        if (bounds.Width + Math.Abs(sg.OffsetX) > rect.Width) { rect.Width = bounds.Width + Math.Abs(sg.OffsetX); }
                        if (bounds.Height + Math.Abs(sg.OffsetY) > rect.Height) { rect.Height = bounds.Height + Math.Abs(sg.OffsetY); }
                    }

                    scaleHorizontal = ActualWidth / rect.Width;
                    scaleVertical = ActualHeight / rect.Height;
                }

                var scaleLeft = ActualWidth * (1 - scaleHorizontal);
                var scaleTop = ActualHeight * (1 - scaleVertical);

                // The fill is drawn with no pen; the outline comes only from the offset strokes
                // drawn over it.
                dc.DrawGeometry(Background, null, Geometry);

                if (_strokeGeometries != null)
                {
                    foreach (var sg in _strokeGeometries)
                    {
                        // Each stroke's transform adds its own offset to the shared scale
                        // translation. This replaces any transform set earlier.
                        var scaleGroup = new TransformGroup();

                        scaleGroup.Children.Add(new ScaleTransform(scaleHorizontal, scaleVertical));
                        scaleGroup.Children.Add(new TranslateTransform(scaleLeft + sg.OffsetX, scaleTop + sg.OffsetY));

                        sg.Geometry.Transform = scaleGroup;

                        dc.DrawGeometry(null, sg.Pen, sg.Geometry);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the cached geometry when the render size changes.
        /// </summary>
        /// <param name="sizeInfo">The size info.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            Geometry = null;
            base.OnRenderSizeChanged(sizeInfo);
        }

        /// <summary>
        /// Clears the cached geometry when a property that affects rendering changes.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            var metadata = e.Property.GetMetadata(this) as FrameworkPropertyMetadata;
            if (metadata != null && metadata.AffectsRender)
            {
                Geometry = null;
            }
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Randomizes the double based on (1), randomness and a (scaler).
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="random">The random.</param>
        /// <param name="randomness">The randomness.</param>
        /// <param name="scaler">The scaler.</param>
        /// <returns></returns>
        private double RandomScale(double d, Random random, double randomness, double scaler)
        {
            var sign = random.NextDouble();

            // The value is made negative when Next() % 3 is 0 or 2, so about two thirds of results
            // are negative.
            if (random.Next() % 3 != 1) { sign *= -1; }

            var s = sign * randomness;

            // Result is scaler * d plus a value in (-randomness, randomness), e.g. d 1, scaler
            // 100, randomness 2 gives 98 to 102.
            return scaler * d + s;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedHandDrawnBorderControl"/> class.
        /// </summary>
        public UserDefinedHandDrawnBorderControl()
        {
            // The shared static Random gives each instance its own starting Seed, and the shape
            // then stays fixed for that seed. This replaces the default of 10.
            Seed = _random.Next();
            Seed = _random.Next();
            Seed = _random.Next();
        }

        /// <summary>
        /// Gets or sets the randomness.
        /// </summary>
        /// <value>
        /// The randomness.
        /// </value>
        public double Randomness
        {
            get { return (double)GetValue(RandomnessProperty); }
            set { SetValue(RandomnessProperty, value); }
        }

        public static readonly DependencyProperty RandomnessProperty = DependencyProperty.Register
            (
                "Randomness", typeof(double), typeof(UserDefinedHandDrawnBorderControl),
                new FrameworkPropertyMetadata
                (
                    2d,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender
                )
            );

        /// <summary>
        /// Gets or sets the seed.
        /// </summary>
        /// <value>
        /// The seed.
        /// </value>
        public int Seed
        {
            get { return (int)GetValue(SeedProperty); }
            set { SetValue(SeedProperty, value); }
        }

        public static readonly DependencyProperty SeedProperty = DependencyProperty.Register
            (
                "Seed", typeof(int), typeof(UserDefinedHandDrawnBorderControl),
                new FrameworkPropertyMetadata
                (
                    10,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender
                )
            );

        /// <summary>
        /// Gets or sets the stroke offset randomness.
        /// </summary>
        /// <value>
        /// The stroke offset randomness.
        /// </value>
        public double StrokeOffsetRandomness
        {
            get { return (double)GetValue(StrokeOffsetRandomnessProperty); }
            set { SetValue(StrokeOffsetRandomnessProperty, value); }
        }

        public static readonly DependencyProperty StrokeOffsetRandomnessProperty = DependencyProperty.Register
            (
                "StrokeOffsetRandomness", typeof(double), typeof(UserDefinedHandDrawnBorderControl),
                new FrameworkPropertyMetadata
                (
                    0d,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender
                )
            );

        /// <summary>
        /// Gets or sets the messiness.
        /// </summary>
        /// <value>
        /// The messiness.
        /// </value>
        public int Messiness
        {
            get { return (int)GetValue(MessinessProperty); }
            set { SetValue(MessinessProperty, value); }
        }

        public static readonly DependencyProperty MessinessProperty = DependencyProperty.Register
            (
                "Messiness", typeof(int), typeof(UserDefinedHandDrawnBorderControl),
                new FrameworkPropertyMetadata
                (
                    1,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender
                )
            );

        /// <summary>
        /// Gets or sets a value indicating whether [scale to bounds].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [scale to bounds]; otherwise, <c>false</c>.
        /// </value>
        public bool ScaleToBounds
        {
            get { return (bool)GetValue(ScaleToBoundsProperty); }
            set { SetValue(ScaleToBoundsProperty, value); }
        }

        public static readonly DependencyProperty ScaleToBoundsProperty = DependencyProperty.Register
            (
                "ScaleToBounds", typeof(bool), typeof(UserDefinedHandDrawnBorderControl),
                new FrameworkPropertyMetadata
                (
                    true,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender
                )
            );
    }
}
