/*
 * Messaging transport choices; Aws is 1, so zero names no member.
 */
namespace Pos.Global.Settings {
	#region MessagingTransportProvider

	public enum MessagingTransportProvider {
		Aws = 1
	}

	#endregion
}
