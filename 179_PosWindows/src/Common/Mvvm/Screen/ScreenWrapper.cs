/*
 * Wraps a Windows Forms screen and reports the height and width of its full bounds.
 */
namespace Pos.Common.Mvvm.Screen
{
    /// <summary>
    /// The bounds of one screen.
    /// </summary>
    public class ScreenWrapper
    {
        private readonly System.Windows.Forms.Screen _screen;

        public ScreenWrapper(System.Windows.Forms.Screen screen)
        {
            _screen = screen;
        }

        public int GetScreenHeight()
        {
            return _screen.Bounds.Height;
        }

        public int GetScreenWidth()
        {
            return _screen.Bounds.Width;
        }
    }
}
