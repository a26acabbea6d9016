namespace Pos
{
    /// <summary>
    /// Values of PanelControl.ControlStyle.
    /// </summary>
    public enum PanelControlStyle : sbyte
    {
        Style_1 = 1,
    }
}
