namespace Pos.Kitchen.CustomControls.Enums
{
    /// <summary>
    /// Identifies the relative position of an order within a grid.
    /// This will be used to determine the margin around the order when rendered.
    /// 
    /// This sorts from top to bottom, left to right, expect for the only position which is a single vertical rectangle.
    /// </summary>
    public enum OrderPositionTypes
    {
        /// <summary>
        /// Identifies the card is the only order on the page.
        /// </summary>
        Only,

        /// <summary>
        /// The order is at the top, to the left of the grid and is not the only order to the left.
        /// </summary>
        TopLeft,

        /// <summary>
        /// The order is at the top, to the middle of the grid.
        /// </summary>
        TopMiddle,

        /// <summary>
        /// The order is at the top, to the right of the grid.
        /// </summary>
        TopRight,

        /// <summary>
        /// The order is on the left of the grid and not at the top or bottom.
        /// </summary>
        Left,

        /// <summary>
        /// The order is touching the left, right, top, and bottom edge.
        /// </summary>
        LeftOnly,

        /// <summary>
        /// The order is in the middle of the grid and not on any edge.
        /// </summary>
        Middle,

        /// <summary>
        /// The order is not touching the left, right, top, and bottom edge.
        /// </summary>
        MiddleOnly,

        /// <summary>
        /// The order is on the right of the grid and not at the top or bottom.
        /// </summary>
        Right,

        /// <summary>
        /// The order is touching the left, right, top, and bottom edge.
        /// Important in some grids, this occurs when touching the bottom on the right or left only.
        /// </summary>
        RightOnly,

        /// <summary>
        /// The order is at the bottom, to the left of the grid and is not the only order to the left.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// The order is at the bottom, to the middle of the grid.
        /// </summary>
        BottomMiddle,

        /// <summary>
        /// The order is at the bottom, to the right of the grid.
        /// </summary>
        BottomRight
    }
}
