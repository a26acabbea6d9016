/*
 * Lowercase member names; declaration order numbers staged 0 through none 3.
 */
namespace Pos.Loyalty.Fenletec.Response
{
    public enum PointsConversionType
    {
        staged,
        rewards,
        currency,
        none
    }
}
