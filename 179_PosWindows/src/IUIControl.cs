namespace Pos.Windows
{
    /// <summary>
    /// Marks the controls that a UIPanel lays out from the panel settings.
    /// </summary>
    public interface IUIControl
    {
    }
}
