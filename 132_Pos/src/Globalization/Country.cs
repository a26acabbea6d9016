using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pos.Resources;

namespace Pos.Globalization
{
	/// <summary>
	/// Describes one supported country: its states and the postal-code and state/province rules,
	/// labels and messages used to check an address. Instances built by the internal constructor
	/// are the ones CountryStore holds.
	/// </summary>
	public class Country
	{
		private string _code;
		private string _displayName;
		private PostalCodeType _postalCode;
		private string _postalCodeFormatMessage;
		private string _postalCodeInvalidErrorMessage;
		private string _postalCodeInvalidFormatErrorMessage;
		private string _postalCodeLabel;
		private string _postalCodeMissingErrorMessage;
		private string _postalCodeValidationRegEx;
		private StateProvinceType _stateProvince;
		private string _stateProvinceLabel;
		private string _stateProvinceMissingErrorMessage;
		private List<State> _states;

		#region Properties

		/// <summary>
		/// Gets the country ISO 3166 code.
		/// </summary>
		public string Code
		{
			get { return _code; }
		}

		/// <summary>
		/// Gets the country display name.
		/// </summary>
		public string DisplayName
		{
			get { return _displayName; }
		}

		/// <summary>
		/// Gets the type of postal code used in this country.
		/// </summary>
		public PostalCodeType PostalCode
		{
			get { return _postalCode; }
		}

		/// <summary>
		/// Gets a country specific error message for a postal code missing a format specified by a RegEx.
		/// </summary>
		public string PostalCodeFormatMessage
		{
			get { return _postalCodeFormatMessage; }
		}

		/// <summary>
		/// Gets a country specific error message for a invalid postal code.
		/// </summary>
		public string PostalCodeInvalidErrorMessage
		{
			get { return _postalCodeInvalidErrorMessage; }
		}

		/// <summary>
		/// Gets a country specific error message for a postal code missing an invalid format.
		/// </summary>
		public string PostalCodeInvalidFormatErrorMessage
		{
			get { return _postalCodeInvalidFormatErrorMessage; }
		}

		/// <summary>
		/// Gets a country specific label for a postal code.  E.g. Post Code (AU), Zip code (US), Postal Code (CA)
		/// </summary>
		public string PostalCodeLabel
		{
			get { return _postalCodeLabel; }
		}

		/// <summary>
		/// Gets a country specific error message for a postal code field being missing.
		/// </summary>
		public string PostalCodeMissingErrorMessage
		{
			get { return _postalCodeMissingErrorMessage; }
		}

		/// <summary>
		/// Gets the validation regular expression for a postal code field.
		/// </summary>
		public string PostalCodeValidationRegEx
		{
			get { return _postalCodeValidationRegEx; }
		}

		/// <summary>
		/// Gets the type of state or province used in this country.
		/// </summary>
		public StateProvinceType StateProvince
		{
			get { return _stateProvince; }
		}

		/// <summary>
		/// Gets a country specific label for a state or province.  E.g. State/Territory (AU), Province (CA), State (US)
		/// </summary>
		public string StateProvinceLabel
		{
			get { return _stateProvinceLabel; }
		}

		/// <summary>
		/// Gets a country specific error message when missing state/province.   e.g. Please enter a state/Territory (AU) or Please enter a Province (CA) or Please enter a State (US)
		/// </summary>
		public string StateProvinceMissingErrorMessage
		{
			get { return _stateProvinceMissingErrorMessage; }
		}

		#endregion

		/// <summary>
		///  This Constructor is used for creating a dummy country.
		/// </summary>
		/// <param name="code"> 2 digit ISO 3166  country code </param>
		/// <param name="displayName"> country display name</param>
		public Country(string code, string displayName)
		{
			_code = code;
			_displayName = displayName;
		}

		/// <summary>
		/// Builds only the state list; code, display name and all postal-code fields stay null or
		/// default.
		/// </summary>
		public Country(string countryCodeString)
		{
			// Enum.IsDefined is case-sensitive, so "au" is rejected here even though the following
			// Parse ignores case.
			if (!Enum.IsDefined(typeof (CountryCode), countryCodeString))
			{
				throw new ArgumentException("Invalid country code");
			}

			var countryCode = (CountryCode) Enum.Parse(typeof (CountryCode), countryCodeString, true);
			_states = GetStates(countryCode);
		}

		/// <summary>
		/// Sets every label and message for the country from the Names resources. Other has no
		/// region, states or postal code format; its code and display name are "Other". Any
		/// CountryCode without a case here throws NotImplementedException, which would fail
		/// CountryStore's static constructor.
		/// </summary>
		internal Country(CountryCode countryCode)
		{
			string localeIdentifier = null;

			switch (countryCode)
			{
				case CountryCode.AU:
					localeIdentifier = "en-AU";
					_postalCode = PostalCodeType.PostalCode;
					_postalCodeFormatMessage = Names.AustraliaPostalCodeFormatMessage;
					_postalCodeInvalidErrorMessage = Names.Error_PostalCodeInvalid;
					_postalCodeInvalidFormatErrorMessage = Names.Error_PostalCodeInvalidFormat;
					_postalCodeLabel = Names.PostalCode;
					_postalCodeMissingErrorMessage = Names.Error_PostalCodeIsMissing;
					_postalCodeValidationRegEx = Names.AustraliaPostalCodeFormatValidationRegEx;
					_stateProvince = StateProvinceType.StateTerritory;
					_stateProvinceMissingErrorMessage = Names.Error_StateTerritoryIsMissing;
					_stateProvinceLabel = Names.StateTerritory;
					break;
				case CountryCode.CA:
					localeIdentifier = "en-CA";
					_postalCode = PostalCodeType.PostalCode;
					_postalCodeFormatMessage = Names.PostalCodeFormatMessage;
					_postalCodeInvalidErrorMessage = Names.Error_PostalCodeInvalid;
					_postalCodeInvalidFormatErrorMessage = Names.Error_PostalCodeInvalidFormat;
					_postalCodeLabel = Names.PostalCode;
					_postalCodeMissingErrorMessage = Names.Error_PostalCodeIsMissing;
					_postalCodeValidationRegEx = Names.PostalCodeFormatValidationRegEx;
					_stateProvince = StateProvinceType.Province;
					_stateProvinceMissingErrorMessage = Names.Error_ProvinceIsMissing;
					_stateProvinceLabel = Names.Province;
					break;
				case CountryCode.US:
					localeIdentifier = "en-US";
					_postalCode = PostalCodeType.Zip;
					_postalCodeFormatMessage = Names.ZipCodeFormatMessage;
					_postalCodeInvalidErrorMessage = Names.Error_ZipCodeInvalid;
					_postalCodeInvalidFormatErrorMessage = Names.Error_ZipCodeInvalidFormat;
					_postalCodeLabel = Names.Zip;
					_postalCodeMissingErrorMessage = Names.Error_ZipIsMissing;
					_postalCodeValidationRegEx = Names.ZipCodeFormatValidationRegEx;
					_stateProvince = StateProvinceType.State;
					_stateProvinceMissingErrorMessage = Names.Error_StateIsMissing;
					_stateProvinceLabel = Names.State;
					break;
				case CountryCode.Other:
					_postalCode = PostalCodeType.PostalCode;
					_postalCodeLabel = Names.PostalCode;
					_stateProvince = StateProvinceType.State;
					_stateProvinceLabel = Names.State;
					_displayName = _code = countryCode.ToString();
					_states = GetStates(countryCode);
					return;
				default:
					throw new NotImplementedException();
			}

			// Display name and code come from RegionInfo rather than the enum, so the display name
			// follows the culture the framework uses, and Code is the two-letter region name, e.g.
			// "AU".
			var regionInfo = new RegionInfo(localeIdentifier);
			_displayName = regionInfo.DisplayName;
			_code = regionInfo.TwoLetterISORegionName;
			// States are sorted by display name, so GetStates lists them alphabetically by name,
			// not by code.
			_states = GetStates(countryCode).OrderBy(s => s.DisplayName).ToList();
		}

		private List<State> GetAUStates()
		{
			var states = new List<State>
			{
				new State("ACT", "AU Capital Territory"),
				new State("NSW", "New South Wales"),
				new State("NT", "Northern Territory"),
				new State("QLD", "Queensland"),
				new State("SA", "South Australia"),
				new State("TAS", "Tasmania"),
				new State("VIC", "Victoria"),
				new State("WA", "Western Australia")
			};

			return states;
		}


		private List<State> GetCAStates()
		{
			var states = new List<State>
			{
				new State("AB", "Alberta"),
				new State("BC", "British Columbia"),
				new State("MB", "Manitoba"),
				new State("NB", "New Brunswick"),
				new State("NL", "Newfoundland and Labrador"),
				new State("NS", "Nova Scotia"),
				new State("NT", "Northwest Territories"),
				new State("NU", "Nunavut"),
				new State("ON", "Ontario"),
				new State("PE", "Prince Edward Island"),
				new State("QC", "Québec"),
				new State("SK", "Saskatchewan"),
				new State("YT", "Yukon Territory")
			};

			return states;
		}

		/// <summary>
		/// Maps a state display name to its code, ignoring case, e.g. "new south wales" gives
		/// "NSW". An unknown name, or a country with no state list, returns the input unchanged, so
		/// callers cannot tell a match from a fall-through.
		/// </summary>
		public string GetStateCodeOrDefault(string stateDisplayName)
		{
			if (_states == null)
				return stateDisplayName;

			var stateCode = _states.FirstOrDefault(i => i.DisplayName.Equals(stateDisplayName, StringComparison.InvariantCultureIgnoreCase))?.Code;

			return stateCode ?? stateDisplayName;
		}

		/// <summary>
		/// Returns the held list itself, so a caller that changes it changes this country's states.
		/// Null when the object has no state list.
		/// </summary>
		public List<State> GetStates()
		{
			return _states;
		}

		/// <summary>
		/// Returns a new list on each call; null for any code without a state list.
		/// </summary>
		private List<State> GetStates(CountryCode countryCode)
		{
			switch (countryCode)
			{
				case CountryCode.AU:
					return GetAUStates();
				case CountryCode.CA:
					return GetCAStates();
				case CountryCode.US:
					return GetUSStates();

				default:
					return null;
			}
		}

		private List<State> GetUSStates()
		{
			var states = new List<State>
			{
				new State("AK", "Alaska"),
				new State("AL", "Alabama"),
				new State("AR", "Arkansas"),
				new State("AZ", "Arizona"),
				new State("CA", "California"),
				new State("CO", "Colorado"),
				new State("CT", "Connecticut"),
				new State("DC", "District of Columbia"),
				new State("DE", "Delaware"),
				new State("FL", "Florida"),
				new State("GA", "Georgia"),
				new State("HI", "Hawaii"),
				new State("IA", "Iowa"),
				new State("ID", "Idaho"),
				new State("IL", "Illinois"),
				new State("IN", "Indiana"),
				new State("KS", "Kansas"),
				new State("KY", "Kentucky"),
				new State("LA", "Louisiana"),
				new State("MA", "Massachusetts"),
				new State("MD", "Maryland"),
				new State("ME", "Maine"),
				new State("MI", "Michigan"),
				new State("MN", "Minnesota"),
				new State("MO", "Missouri"),
				new State("MS", "Mississippi"),
				new State("MT", "Montana"),
				new State("NC", "North Carolina"),
				new State("ND", "North Dakota"),
				new State("NE", "Nebraska"),
				new State("NH", "New Hampshire"),
				new State("NJ", "New Jersey"),
				new State("NM", "New Mexico"),
				new State("NV", "Nevada"),
				new State("NY", "New York"),
				new State("OH", "Ohio"),
				new State("OK", "Oklahoma"),
				new State("OR", "Oregon"),
				new State("PA", "Pennsylvania"),
				new State("RI", "Rhode Island"),
				new State("SC", "South Carolina"),
				new State("SD", "South Dakota"),
				new State("TN", "Tennessee"),
				new State("TX", "Texas"),
				new State("UT", "Utah"),
				new State("VA", "Virginia"),
				new State("VT", "Vermont"),
				new State("WA", "Washington"),
				new State("WI", "Wisconsin"),
				new State("WV", "West Virginia"),
				new State("WY", "Wyoming")
			};

			return states;
		}

		/// <summary>
		/// The code is upper-cased before an exact compare, so "nsw" matches. A null stateCode
		/// throws when a state list exists.
		/// </summary>
		public bool HasState(string stateCode)
		{
			return (_states != null && _states.Where(i => i.Code == stateCode.ToUpper()).FirstOrDefault() != null);
		}
	}
}
