/*
 * Builds WPF path geometries for rectangles and ellipses with a wobbly, hand-drawn look, using a
 * seeded Random so the same Seed and inputs repeat the same draws. The public rectangle overloads
 * turn their arguments into per-corner radii and a border thickness, then hand them to the private
 * builder. The ellipse builder works alone. Both builders nudge points through RandomScale, which
 * jitters a fraction of the width or height by up to Randomness either way, and they return one
 * closed figure of cubic Bezier segments.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Pos.Windows
{
    public static class HandDrawnShapeUtil
    {
        /// <summary>
        /// Turns each radius into a uniform CornerRadius and uses a thickness of 1 on all sides, so
        /// every corner and edge is stroked.
        /// </summary>
        public static PathGeometry GetRectangleGeometry(double Width, double Height, int Seed, double Randomness, double RadiusX, double RadiusY)
        {
            return GetRectangleGeometry(Width, Height, Seed, Randomness, new CornerRadius(RadiusX), new CornerRadius(RadiusY), new Thickness(1d));
        }

        /// <summary>
        /// Passes the same CornerRadius for both axes, so each corner starts out circular before
        /// jitter is added.
        /// </summary>
        public static PathGeometry GetRectangleGeometry(double Width, double Height, int Seed, double Randomness, CornerRadius CornerRadius,       Thickness BorderThickness)
        {
            return GetRectangleGeometry(Width, Height, Seed, Randomness, CornerRadius, CornerRadius, BorderThickness);
        }
        private static PathGeometry GetRectangleGeometry(double Width, double Height, int Seed, double Randomness, CornerRadius CornerRadiusX, CornerRadius CornerRadiusY, Thickness BorderThickness)
        {
            // Every shape value below comes from this one sequence, so the order of the draws
            // matters: reordering them changes the shape that an existing Seed produces.
            Random rand = new Random(Seed);

            // Each corner radius is its base value plus a random 0 to Randomness, capped at half
            // the size so two corners on one side never overlap. Example: Width 100, TopLeft 60
            // gives min(50, 60 + jitter) = 50.
            double topLeftCornerRadiusX = Math.Min(Width / 2, CornerRadiusX.TopLeft + rand.NextDouble() * Randomness);
            double topRightCornerRadiusX = Math.Min(Width / 2, CornerRadiusX.TopRight + rand.NextDouble() * Randomness);
            double bottomLeftCornerRadiusX = Math.Min(Width / 2, CornerRadiusX.BottomLeft + rand.NextDouble() * Randomness);
            double bottomRightCornerRadiusX = Math.Min(Width / 2, CornerRadiusX.BottomRight + rand.NextDouble() * Randomness);

            double topLeftCornerRadiusY = Math.Min(Height / 2, CornerRadiusY.TopLeft + rand.NextDouble() * Randomness);
            double topRightCornerRadiusY = Math.Min(Height / 2, CornerRadiusY.TopRight + rand.NextDouble() * Randomness);
            double bottomLeftCornerRadiusY = Math.Min(Height / 2, CornerRadiusY.BottomLeft + rand.NextDouble() * Randomness);
            double bottomRightCornerRadiusY = Math.Min(Height / 2, CornerRadiusY.BottomRight + rand.NextDouble() * Randomness);

            // The figure starts just below the top-left corner and runs clockwise. The left edge
            // ends on this same point, so the closed outline has no gap.
            PathFigure pathFig = new PathFigure();
            pathFig.StartPoint = new Point(0, topLeftCornerRadiusY);
            pathFig.IsClosed = true;

            // top left corner
            BezierSegment tlCorner = new BezierSegment(new Point(0, topLeftCornerRadiusY / 2), new Point(topLeftCornerRadiusX / 2, 0), new Point(topLeftCornerRadiusX, 0), BorderThickness.Top > 0 && BorderThickness.Left > 0);

            // upper edge
            BezierSegment upperEdge = new BezierSegment(
                new Point(Width / 2, RandomScale(0, rand, Randomness, Height)),
                new Point(Width / 2, RandomScale(0, rand, Randomness, Height)),
                new Point(Width - topRightCornerRadiusX, 0), BorderThickness.Top > 0);

            // top right corner
            BezierSegment trCorner = new BezierSegment(new Point(Width - topRightCornerRadiusX / 2, 0), new Point(Width, topRightCornerRadiusY / 2), new Point(Width, topRightCornerRadiusY), BorderThickness.Top > 0 && BorderThickness.Right > 0);

            // right edge
            BezierSegment rightEdge = new BezierSegment(
                new Point(RandomScale(1, rand, Randomness, Width), Height / 2),
                new Point(RandomScale(1, rand, Randomness, Width), Height / 2),
                new Point(Width, Height - bottomRightCornerRadiusY), BorderThickness.Right > 0);

            // bottom right corner
            BezierSegment brCorner = new BezierSegment(new Point(Width, Height - bottomRightCornerRadiusY / 2), new Point(Width - bottomRightCornerRadiusX / 2, Height), new Point(Width - bottomRightCornerRadiusX, Height), BorderThickness.Bottom > 0 && BorderThickness.Right > 0);

            // bottom edge
            BezierSegment bottomEdge = new BezierSegment(
                new Point(Width / 2, RandomScale(1, rand, Randomness, Height)),
                new Point(Width / 2, RandomScale(1, rand, Randomness, Height)),
                new Point(bottomLeftCornerRadiusX, Height), BorderThickness.Bottom > 0);

            // bottom left corner
            BezierSegment blCornder = new BezierSegment(new Point(bottomLeftCornerRadiusX / 2, Height), new Point(0, Height - bottomLeftCornerRadiusY / 2), new Point(0, Height - bottomLeftCornerRadiusY), BorderThickness.Bottom > 0 && BorderThickness.Left > 0);

            // left edge
            BezierSegment leftEdge = new BezierSegment(
                new Point(RandomScale(0, rand, Randomness, Width), Height / 2),
                new Point(RandomScale(0, rand, Randomness, Width), Height / 2),
                new Point(0, topLeftCornerRadiusY), BorderThickness.Left > 0);

            //go!
            pathFig.Segments = new PathSegmentCollection();
            // Segments must follow the outline in order, because each one starts where the
            // previous one ended. An edge's IsStroked flag follows its own side's thickness, and a
            // corner is stroked only when both neighbouring sides are. An unstroked side is still
            // part of the filled area.
            pathFig.Segments.Add(tlCorner);
            pathFig.Segments.Add(upperEdge);
            pathFig.Segments.Add(trCorner);
            pathFig.Segments.Add(rightEdge);
            pathFig.Segments.Add(brCorner);
            pathFig.Segments.Add(bottomEdge);
            pathFig.Segments.Add(blCornder);
            pathFig.Segments.Add(leftEdge);
            // The geometry holds a single figure, so the hand-drawn rectangle behaves as one
            // closed area for fill and hit testing.
            PathGeometry pathGeo = new PathGeometry();
            pathGeo.Figures.Add(pathFig);

            return pathGeo;
        }

        /// <summary>
        /// Approximates an ellipse with four Bezier quarter arcs. The 0.225 and 0.775 control
        /// fractions pull each arc toward a rounded quarter, and IsSmoothJoin softens the joins.
        /// </summary>
        public static PathGeometry GetEllipseGeometry(double Width, double Height, int Seed, double Randomness)
        {
            Random rand = new Random(Seed);

            PathFigure pathFig = new PathFigure();
            // The path starts at the right middle point. The last segment ends exactly here with
            // no jitter, so the wobble never leaves a gap at the close.
            pathFig.StartPoint = new Point(Width, Height / 2);
            pathFig.IsClosed = true;

            // top right
            var trCorner = new BezierSegment(
                    new Point(RandomScale(1, rand, Randomness, Width), RandomScale(0.775, rand, Randomness, Height)),
                    new Point(RandomScale(0.775, rand, Randomness, Width), RandomScale(1, rand, Randomness, Height)),
                    new Point(RandomScale(0.5, rand, Randomness, Width), RandomScale(1, rand, Randomness, Height)), true)
            { IsSmoothJoin = true };

            // top left
            var tlCorner = new BezierSegment(
                    new Point(RandomScale(0.225, rand, Randomness, Width), RandomScale(1, rand, Randomness, Height)),
                    new Point(RandomScale(0, rand, Randomness, Width), RandomScale(0.775, rand, Randomness, Height)),
                    new Point(RandomScale(0, rand, Randomness, Width), RandomScale(0.5, rand, Randomness, Height)), true)
            { IsSmoothJoin = true };

            // lower left
            var blCorner = new BezierSegment(
                    new Point(RandomScale(0, rand, Randomness, Width), RandomScale(0.225, rand, Randomness, Height)),
                    new Point(RandomScale(0.225, rand, Randomness, Width), RandomScale(0, rand, Randomness, Height)),
                    new Point(RandomScale(0.5, rand, Randomness, Width), RandomScale(0, rand, Randomness, Height)), true)
            { IsSmoothJoin = true };

            // lower right
            var brCorner = new BezierSegment(
                    new Point(RandomScale(0.775, rand, Randomness, Width), RandomScale(0, rand, Randomness, Height)),
                    new Point(RandomScale(1, rand, Randomness, Width), RandomScale(0.225, rand, Randomness, Height)),
                    new Point(Width, Height / 2), true)
            { IsSmoothJoin = true };

            //go!
            pathFig.Segments = new PathSegmentCollection(4);
            pathFig.Segments.Add(trCorner);
            pathFig.Segments.Add(tlCorner);
            pathFig.Segments.Add(blCorner);
            pathFig.Segments.Add(brCorner);
            PathGeometry pathGeo = new PathGeometry();
            pathGeo.Figures.Add(pathFig);

            return pathGeo;
        }

        /// <summary>
        /// Scale the d-value randomly. Multiply by random component.
        /// </summary>
        /// <param name="d">The d-value. Scaled from the percentage.</param>
        /// <param name="random">The random value.</param>
        /// <param name="randomness">The size of the randomness.</param>
        /// <param name="scaler">The scaler value. Most likely the width or height.</param>
        /// <returns>The result of the conglomerate equation.</returns>
        public static double RandomScale(double d, Random random, double randomness, double scaler)
        {
            // Each call uses two draws from random: one for the size of the offset and one for its
            // sign.
            double r = random.NextDouble();
            // The offset is negative unless Next() % 3 is 1, so jitter pulls inward or upward
            // about two times in three.
            if ((random.Next() % 3) != 1) r *= -1;
            double r1 = r * randomness;

            // Example: d = 0.5, scaler 200, randomness 4, r = 0.25 gives 100 + 1 = 101 when the
            // sign stays positive, and 99 otherwise.
            return scaler * d + r1;
        }

    }
}
