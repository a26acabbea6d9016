/*
 * Tokenization choices; None is 0 and TokenEx is 1.
 */
namespace Pos.Groups {
	#region TokenizationType

	public enum TokenizationType {
		None,
		TokenEx
	}

	#endregion
}
