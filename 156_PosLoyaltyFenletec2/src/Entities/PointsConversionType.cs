/*
 * How points convert: staged, rewards, currency, or none.
 */
namespace Pos.Loyalty.Fenletec2.Entities
{
    public enum PointsConversionType
    {
        staged,
        rewards,
        currency,
        none
    }
}
