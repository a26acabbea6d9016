/*
 * Creates a tax amount calculator for a tax and location; an omitted state version defaults to 0,
 * and null is also accepted.
 */
namespace Pos.State.Ordering.Calculation
{
    public interface ITaxAmountCalculatorFactory
    {
        ITaxAmountCalculator CreateTaxAmountCalculator(Tax tax, ILocationOptions location, decimal? stateVersion = 0);
        bool OverrideExists(string countryCode, string stateProvinceCode);
    }
}
