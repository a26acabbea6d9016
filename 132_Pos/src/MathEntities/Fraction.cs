/*
 * Holds a signed ratio as two longs, converts it to decimal, prints it, and adds two fractions
 * into a result reduced to lowest terms with a positive denominator. Only the addition operator
 * reduces, so a fraction built directly keeps its terms: new Fraction(2, 4) prints 2/4.
 */
using System;
using Syrator.Foundation;

namespace Pos.MathEntities
{
	/// <summary>
	/// A quantity held as a whole-number ratio, such as the half of an item that a split order
	/// sells. A new Fraction is zero (0/1).
	/// </summary>
	[Serializable]
	public class Fraction : ISerialize
	{
		public Fraction()
			: this(0, 1)
		{
		}

		public Fraction(long numerator, long denominator)
		{
			if (denominator == 0)
				throw new ArgumentOutOfRangeException(nameof(denominator));

			Numerator = numerator;
			Denominator = denominator;
		}

		public long Numerator { get; private set; }

		public long Denominator { get; private set; }

		public decimal ToDecimal()
		{
			return (decimal)Numerator / Denominator;
		}

		/// <summary>
		/// A null operand yields the other operand itself, so null + null is null. Example: 1/2 +
		/// 1/3 = (1·3 + 1·2)/(2·3) = 5/6.
		/// </summary>
		public static Fraction operator +(Fraction a, Fraction b)
		{
			if (a == null)
				return b;
			if (b == null)
				return a;

			return Reduce(a.Numerator * b.Denominator + b.Numerator * a.Denominator, a.Denominator * b.Denominator);
		}

		public override string ToString()
		{
			return Denominator == 1 ? Numerator.ToString() : Numerator + "/" + Denominator;
		}

		private static Fraction Reduce(long numerator, long denominator)
		{
			long a = Math.Abs(numerator), b = Math.Abs(denominator);
			while (b != 0)
			{
				long t = a % b;
				a = b;
				b = t;
			}

			// Euclid's loop leaves the greatest common divisor of the absolute values in a.
			// Multiplying by the denominator's sign moves any minus sign to the numerator: 2/−4
			// gives divisor −2 and so −1/2, and 0/6 gives 0/1.
			long divisor = (a == 0 ? 1 : a) * Math.Sign(denominator);
			return new Fraction(numerator / divisor, denominator / divisor);
		}

		void ISerialize.Read(IReader reader)
		{
			Numerator = reader.ReadInt64();
			Denominator = reader.ReadInt64();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt64(Numerator);
			writer.WriteInt64(Denominator);
		}
	}
}
