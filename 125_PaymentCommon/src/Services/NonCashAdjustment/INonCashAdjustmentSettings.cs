/*
 * Exposes whether non-cash adjustment is enabled; INonCashAdjustmentServiceWrapper inherits this
 * flag.
 */
namespace Payment.Common.Services.NonCashAdjustment
{
    public interface INonCashAdjustmentSettings
    {
        bool IsNonCashAdjustmentEnabled { get; }
    }
}
