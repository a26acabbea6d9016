using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Globalization
{
	/// <summary>
	/// Read-only lookup of the supported countries, filled once by the static constructor.
	/// </summary>
	public static class CountryStore
	{
		private static readonly Dictionary<CountryCode, Country> _countryLookup;

		#region Constructor

		static CountryStore()
		{
			_countryLookup = new Dictionary<CountryCode, Country>();
			AddSupportedCountryCodes();
		}

		#endregion

		#region Add Methods

		private static void AddAustralia()
		{
			var country = new Country(CountryCode.AU);

			_countryLookup.Add(CountryCode.AU, country);
		}

		private static void AddCanada()
		{
			var country = new Country(CountryCode.CA);

			_countryLookup.Add(CountryCode.CA, country);
		}

		/// <summary>
		/// Each country may be added only once; Dictionary.Add throws on a duplicate key, which
		/// would make the type unusable.
		/// </summary>
		private static void AddSupportedCountryCodes()
		{
			AddAustralia();
			AddUS();
			AddCanada();
			_countryLookup.Add(CountryCode.Other, new Country(CountryCode.Other));
		}

		private static void AddUS()
		{
			var country = new Country(CountryCode.US);

			_countryLookup.Add(CountryCode.US, country);
		}

		#endregion

		#region Get Methods

		/// <summary>
		/// Gets a collection of all countries.
		/// </summary>
		/// <returns>A collection of all countries.</returns>
		public static List<Country> GetCountries()
		{
			// Ordered by display name, so the order does not depend on the order countries were
			// added.
			return
				_countryLookup.Values.OrderBy(c => c.DisplayName).ToList();
		}

		/// <summary>
		/// Gets a country using its code.
		/// </summary>
		/// <param name="code">The ISO 3166 2 digit code for a country.</param>
		/// <returns>A <see cref="Country"/> object.</returns>
		public static Country GetCountry(CountryCode code)
		{
			// Throws KeyNotFoundException for a code that was never added.
			return _countryLookup[code];
		}

		/// <summary>
		/// Gets a country using its code.
		/// </summary>
		/// <param name="code">The ISO 3166 2 digit code for a country.</param>
		/// <returns>A <see cref="Country"/> object.</returns>
		public static Country GetCountry(string code)
		{
			// Null or empty gives null; an unknown code also gives null rather than throwing.
			if (string.IsNullOrEmpty(code))
			{
				return null;
			}
			return _countryLookup.Values.Where(i => i.Code == code.ToUpper()).FirstOrDefault();
		}

		#endregion
	}
}
