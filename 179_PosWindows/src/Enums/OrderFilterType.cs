/*
 * Names the two kinds of order filter: by lane or by destination.
 */
namespace Pos.Windows.Enums
{
    public enum OrderFilterType
    {
        Lane,
        Destination
    }
}
