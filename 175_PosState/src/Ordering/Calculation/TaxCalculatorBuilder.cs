/*
 * Wraps one ITaxCalculator constructor together with its state-version range, and Build invokes
 * that constructor for an order. A constructor with exactly four parameters also receives the
 * shared amount-calculator factory. Any other count gets only order, settings and state version,
 * in that order. The version bounds are only stored, and Build never checks them.
 */
using System.Reflection;
using Pos.Settings;

namespace Pos.State.Ordering.Calculation {
    public class TaxCalculatorBuilder {
        private readonly ConstructorInfo _constructorInfo;
        private readonly bool _hasNewerConstructor;
        private readonly ITaxAmountCalculatorFactory _taxAmountCalculatorFactory;

        public TaxCalculatorBuilder(ITaxAmountCalculatorFactory taxAmountCalculatorFactory, ConstructorInfo constructorInfo, decimal startingStateVersion, decimal endingStateVersion) {
            _taxAmountCalculatorFactory = taxAmountCalculatorFactory;
            _constructorInfo = constructorInfo;
            StartingStateVersion = startingStateVersion;
            EndingStateVersion = endingStateVersion;
            var parameters = _constructorInfo.GetParameters();
            // The parameter count is read once here, so each Build call only has to pick an
            // argument array.
            _hasNewerConstructor = parameters.Length == 4;
        }

        public decimal EndingStateVersion { get; }

        public decimal StartingStateVersion { get; }

        public ITaxCalculator Build(Order order, ILocationSettings settings, decimal stateVersion) {
            if (_hasNewerConstructor) {
                return (ITaxCalculator) _constructorInfo.Invoke(new object[] {order, settings, stateVersion, _taxAmountCalculatorFactory});
            } else {
                return (ITaxCalculator) _constructorInfo.Invoke(new object[] {order, settings, stateVersion});
            }
        }
    }
}
