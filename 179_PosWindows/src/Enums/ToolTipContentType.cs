/*
 * Names the kind of content a tooltip holds; Unknown is zero, the default.
 */
namespace Pos.Windows.Enums
{
    public enum ToolTipContentType
    {
        Unknown = 0,
        Text = 1,
        Image = 2,
        Video = 3
    }
}
