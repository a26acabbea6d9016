/*
 * Builds the tax calculator that matches an order's state version. On first use it scans its own
 * assembly for types named with the "TaxCalculator" prefix that implement ITaxCalculator, expose
 * one of two known constructor signatures and carry an ApplicableStateVersion attribute. It keeps
 * a TaxCalculatorBuilder for each such type. CreateOrderCalculator then chooses the builder with
 * the highest starting version whose range covers the requested version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pos.Settings;

namespace Pos.State.Ordering.Calculation
{
    public class TaxCalculatorFactory
    {
        public static TaxCalculatorFactory Instance => _singleton.Value;

        private const string TaxCalculatorNamePrefix = "TaxCalculator";

        /// <summary>
        /// Constructor signatures are tried in this order and the first match is used; a type with
        /// neither signature is skipped.
        /// </summary>
        private static readonly IList<Type[]> _orderCalculatorConstructors = new List<Type[]>
            {
                new[]
                    {
                        typeof(Order),
                        typeof(ILocationSettings),
                        typeof(decimal)
                    },
                new[]
                    {
                        typeof(Order),
                        typeof(ILocationSettings),
                        typeof(decimal),
                        typeof(ITaxAmountCalculatorFactory)
                    }
            };

        /// <summary>
        /// The reflection scan runs once, on the first CreateOrderCalculator call. Later calls
        /// reuse the same set of builders through the singleton.
        /// </summary>
        private readonly Lazy<HashSet<TaxCalculatorBuilder>> _taxCalculatorConstructors = new Lazy<HashSet<TaxCalculatorBuilder>>(() =>
            {
                var result = new HashSet<TaxCalculatorBuilder>();

                var taskType = typeof(ITaxCalculator);
                Type[] assemblyTypes;
                try
                {
                    assemblyTypes = typeof(TaxCalculatorFactory).Assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Types of the assembly that cannot load (their own references missing) are not calculators.
                    assemblyTypes = ex.Types.Where(t => t != null).ToArray();
                }

                // The name prefix and the interface check must both hold, and the ordering by name
                // fixes the order in which builders are created.
                var types = assemblyTypes
                                                        .Where(type => type.Name.StartsWith(TaxCalculatorNamePrefix) && taskType.IsAssignableFrom(type))
                                                        .OrderBy(type => type.Name);
                foreach (var type in types)
                {
                    ConstructorInfo constructor = null;

                    foreach (var constructorParameters in _orderCalculatorConstructors)
                    {
                        constructor = type.GetConstructor(constructorParameters);

                        if (constructor != null)
                        {
                            break;
                        }
                    }

                    if (constructor == null)
                    {
                        continue;
                    }

                    // A type without the attribute is dropped even when its constructor matched,
                    // because without it there is no version range to choose by.
                    var stateVersionAttribute = type.GetCustomAttributes(typeof(ApplicableStateVersionAttribute), false)
                                                    .Cast<ApplicableStateVersionAttribute>()
                                                    .FirstOrDefault();

                    if (stateVersionAttribute != null)
                    {
                        result.Add(new TaxCalculatorBuilder(new TaxAmountCalculatorFactory(), constructor, (decimal)stateVersionAttribute.StartingVersion, (decimal)stateVersionAttribute.EndingVersion));
                    }
                }

                return result;
            });

        private static readonly Lazy<TaxCalculatorFactory> _singleton = new Lazy<TaxCalculatorFactory>(() => new TaxCalculatorFactory());

        /// <summary>
        /// The starting version is inclusive and the ending version is exclusive, and an ending of
        /// 0 means the range has no upper limit. For example, with open-ended builders starting at
        /// 32.05 and 35.008, version 36 picks 35.008 and version 33 picks 32.05. Version 30 matches
        /// none, and First then throws InvalidOperationException.
        /// </summary>
        public ITaxCalculator CreateOrderCalculator(Order order, ILocationSettings settings, decimal stateVersion)
        {
            var selectedBuilder = _taxCalculatorConstructors.Value
                                                            .OrderByDescending(i => i.StartingStateVersion)
                                                            .First(i => (stateVersion >= i.StartingStateVersion) &&
                                                                        (i.EndingStateVersion == 0 || i.EndingStateVersion > stateVersion));

            return selectedBuilder.Build(order, settings, stateVersion);
        }
    }
}
