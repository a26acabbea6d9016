namespace Pos.Globalization {
	#region CountryCode

	public enum CountryCode {
		/// <summary>
		/// Stored by position, so new countries go at the end.
		/// </summary>
		AU = 0,
		CA,
		US,
		/// <summary>
		/// Any other country: no states and no postal code format.
		/// </summary>
		Other
	}

	#endregion
}
