/*
 * Supplies the POS version as a string.
 */
namespace Pos.Loyalty.Fenletec2.Helpers
{
    public interface IPosVersionGenerator
    {
        string GetPosVersion();
    }
}
