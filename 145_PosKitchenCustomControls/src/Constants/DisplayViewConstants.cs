namespace Pos.Kitchen.CustomControls.Constants
{
    /// <summary>
    /// Constants used in the <see cref="T:DisplayView.xaml" />
    /// </summary>
    public class DisplayViewConstants
    {
        /// <summary>
        /// The width of the display border in pixels.
        /// </summary>
        public const int FullBorderWidth = 4;

        /// <summary>
        /// Half the width of the display border in pixels.
        /// </summary>
        public const int HalfBorderWidth = FullBorderWidth / 2;
    }
}
