/*
 * Runs tax calculation with one optional flag, updatePricesOnly, which defaults to false.
 */
namespace Pos.State.Ordering.Calculation
{
    public interface ITaxCalculator
    {
        void Execute(bool updatePricesOnly = false);
    }
}
