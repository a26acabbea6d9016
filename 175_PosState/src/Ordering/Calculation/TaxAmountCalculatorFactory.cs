/*
 * Chooses the ITaxAmountCalculator for a tax. Flat-fee taxes and bracket-rounded taxes get fixed
 * calculators; otherwise a per-location override may replace the default percent calculator.
 * Overrides are stored as parameterless constructors keyed by country and state/province. They are
 * filled once in the constructor and invoked on each request, so every call that uses one gets a
 * new instance. OverrideExists tells callers whether a location has an override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pos.Globalization;

namespace Pos.State.Ordering.Calculation {
    public class TaxAmountCalculatorFactory : ITaxAmountCalculatorFactory {
        private readonly IDictionary<StateProvinceCountryKey, ConstructorInfo> _taxAmountCalculatorOverrides = new Dictionary<StateProvinceCountryKey, ConstructorInfo>();

        public TaxAmountCalculatorFactory() {
            var unitedStates = CountryStore.GetCountries().Single(c => c.Code == CountryCode.US.ToString());
            // Florida is registered twice, under its state code and under its display name, so a
            // location State of either "FL" or "Florida" finds the same calculator. Single throws
            // unless each lookup matches exactly one entry.
            _taxAmountCalculatorOverrides.Add(
                new StateProvinceCountryKey(
                    unitedStates.Code,
                    unitedStates.GetStates().Single(s => s.Code == "FL").Code
                ),
                typeof(FloridaSalesTaxAmountCalculator).GetConstructor(new Type[] { })
            );
            _taxAmountCalculatorOverrides.Add(
                new StateProvinceCountryKey(
                    unitedStates.Code,
                    unitedStates.GetStates().Single(s => s.DisplayName == "Florida").DisplayName
                ),
                typeof(FloridaSalesTaxAmountCalculator).GetConstructor(new Type[] { }));
        }

        /// <summary>
        /// Flat fee wins over bracket rounding, and both win over overrides. A caller that omits
        /// stateVersion passes 0 and takes the older branch. A null version takes it too, because a
        /// lifted comparison with null is false.
        /// </summary>
        public ITaxAmountCalculator CreateTaxAmountCalculator(Tax tax, ILocationOptions location, decimal? stateVersion = 0.0M) {
            if (tax.Type == TaxType.FlatFee) {
                return new FlatTaxAmountCalculator();
            }

            if (tax.RoundingMethod == RoundingMethod.Bracket) {
                return new BracketTaxAmountCalculator();
            }

            var key = new StateProvinceCountryKey(location.Country, location.State);
            if (stateVersion >= 43.0070M) {
                if (tax.UseLocationRules && _taxAmountCalculatorOverrides.ContainsKey(key)) {
                    return (ITaxAmountCalculator) _taxAmountCalculatorOverrides[key].Invoke(null);
                }
            } else {
                // Before 43.0070, UseLocationRules is ignored and "FL" alone selects the override.
                // The indexer throws KeyNotFoundException if no entry pairs the location's Country
                // with "FL".
                if (location.State == "FL") {
                    return (ITaxAmountCalculator) _taxAmountCalculatorOverrides[key].Invoke(null);
                }
            }

            return new PercentSalesTaxAmountCalculator();
        }

        public bool OverrideExists(string countryCode, string stateProvinceCode) {
            return _taxAmountCalculatorOverrides.ContainsKey(new StateProvinceCountryKey(countryCode, stateProvinceCode));
        }

        /// <summary>
        /// Each lookup builds a new key, so the dictionary depends on this value equality: both
        /// strings must match ordinally and case-sensitively.
        /// </summary>
        private class StateProvinceCountryKey {
            public StateProvinceCountryKey(string countryCode, string stateProvince) {
                CountryCode = countryCode;
                StateProvinceCode = stateProvince;
            }

            private string CountryCode { get; }

            private string StateProvinceCode { get; }

            protected bool Equals(StateProvinceCountryKey other) {
                return string.Equals(CountryCode, other.CountryCode) && string.Equals(StateProvinceCode, other.StateProvinceCode);
            }

            public override bool Equals(object obj) {
                if (obj == null) {
                    return false;
                }
                if (ReferenceEquals(this, obj)) {
                    return true;
                }
                if (obj.GetType() != GetType()) {
                    return false;
                }

                return Equals((StateProvinceCountryKey) obj);
            }

            public override int GetHashCode() {
                // unchecked lets the multiply by 397 wrap instead of throwing. A null part hashes
                // as 0, which agrees with Equals treating two nulls as equal.
                unchecked {
                    return ((CountryCode != null ? CountryCode.GetHashCode() : 0) * 397)
                           ^ (StateProvinceCode != null ? StateProvinceCode.GetHashCode() : 0);
                }
            }
        }
    }
}
