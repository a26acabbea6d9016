namespace Pos.Windows.Gestures
{
    /// <summary>
    /// Each gesture reports one of these values through FingerGestureType. HoldDragGesture uses
    /// LongTapDrag.
    /// </summary>
    public enum GestureType
    {
        /// <summary>
        /// A plain drag, with no long press required before it starts.
        /// </summary>
        Drag,

        /// <summary>
        /// An on hold gesture. <see cref="System.Windows.Input.SystemGesture.RightTap"/>
        /// </summary>
        LongTap,

        /// <summary>
        /// Holding onto an element while dragging around the spare space with one finger.
        /// </summary>
        LongTapDrag,

        /// <summary>
        /// Scrolling around the spare space with two fingers.
        /// </summary>
        TwoFingerDrag,

        /// <summary>
        /// Pinching down with two fingers.
        /// </summary>
        TwoFingerTap,
    }
}
