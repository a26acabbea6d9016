/*
 * Postal code label kinds; Zip is 0 and so the default value.
 */
namespace Pos.Globalization {
	#region PostalCodeType

	public enum PostalCodeType {
		Zip,
		PostalCode
	}

	#endregion
}
