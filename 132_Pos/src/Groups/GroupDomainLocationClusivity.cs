/*
 * Two-member byte enum; Inclusive is 0 and so the default value.
 */
#region Using Statements


#endregion

namespace Pos.Groups {
	#region GroupDomainLocationClusivity

	public enum GroupDomainLocationClusivity : byte {
		Inclusive,
		Exclusive
	}

	#endregion
}
