/*
 * Image layout modes; Unknown is zero, so a default value reads Unknown.
 */
namespace Pos.Windows.Interfaces.Enums
{
    public enum ImageLayoutType
    {
        Unknown = 0,
        None = 1,
        Fill = 2,
        Uniform = 3,
        UniformToFill = 4
    }
}
