/*
 * State or province label kinds; State is 0, Province is 2.
 */
namespace Pos.Globalization {
	#region StateProvinceType

	public enum StateProvinceType {
		State = 0,
		StateTerritory,
		Province
	}

	#endregion
}
