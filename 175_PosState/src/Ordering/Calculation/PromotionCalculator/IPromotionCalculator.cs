/*
 * Runs promotion calculation and returns a single decimal result.
 */
namespace Pos.State.Ordering.Calculation.PromotionCalculator
{
    public interface IPromotionCalculator
    {
        decimal Execute();
    }
}
