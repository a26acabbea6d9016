namespace Pos
{
    public static class NumberConstants
    {
        /// <summary>
        /// The corner radius PanelButton.CreateFromTemplate gives a button.
        /// </summary>
        public const byte CORNER_RADIUS_DEFAULT = 3;
    }
}
