/*
 * Defines fixed bump number counts for single-screen and split-screen layouts.
 */
namespace Pos.Kitchen.CustomControls.Constants
{
    public class BumpBarConstants
    {
        public const int SingleScreenBumpNumberCount = 30;
        public const int SplitScreenBumpNumberCount = 16;
    }
}
