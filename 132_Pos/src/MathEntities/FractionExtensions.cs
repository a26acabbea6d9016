using System.Collections.Generic;
using System.Linq;

namespace Pos.MathEntities
{
	public static class FractionExtensions
	{
		/// <summary>
		/// Sums a set of <see cref="Fraction"/>s
		/// </summary>
		/// <param name="fractions">The set to aggregate</param>
		/// <returns>The sum of the set of <see cref="Fraction"/>s as a <see cref="decimal"/></returns>
		public static decimal Sum(this IEnumerable<Fraction> fractions)
		{
			return fractions == null ? decimal.Zero : fractions.SumAsFraction().ToDecimal();
		}
		/// <summary>
		/// Sums a set of <see cref="Fraction"/>s
		/// </summary>
		/// <param name="fractions">The set to aggregate</param>
		/// <returns>The sum of the set of <see cref="Fraction"/>s</returns>
		public static Fraction SumAsFraction(this IEnumerable<Fraction> fractions)
		{
			// The seed is a new Fraction, so an empty sequence gives that default value. The
			// null-coalescing also covers a null result from the + operator.
			return (fractions == null ? null : fractions.Aggregate(new Fraction(), (i, j) => i + j)) ?? new Fraction();
		}
	}
}
