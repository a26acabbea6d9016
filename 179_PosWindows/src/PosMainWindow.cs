namespace Pos.Windows
{
    /// <summary>
    /// Base of the terminal's main window (the ordering screen).
    /// </summary>
    public class PosMainWindow : PosBaseWindow
    {
    }
}
