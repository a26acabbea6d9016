/*
 * Holds one stroke's pen, path geometry and x/y drawing offset.
 */
using Pos.Windows.Gestures;
using System.Windows.Media;

namespace Pos.Windows.CustomControls
{
    public struct StrokeGeometry
    {
        public Pen Pen;
        public PathGeometry Geometry;
        /// <summary>
        /// Added to the shared translation when this stroke is drawn.
        /// </summary>
        public double OffsetX;
        public double OffsetY;
    }
}
