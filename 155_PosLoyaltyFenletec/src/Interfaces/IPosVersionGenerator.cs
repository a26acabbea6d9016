/*
 * Single-method contract; implementers return the POS version text, in a format not fixed here.
 */
namespace Pos.Loyalty.Fenletec.Interfaces
{
    public interface IPosVersionGenerator
    {
        string GetPosVersion();
    }
}
