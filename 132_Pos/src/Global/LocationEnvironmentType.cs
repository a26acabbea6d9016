/*
 * Location environment kinds in a byte; zero, the default, is NoRegisters.
 */
namespace Pos.Global {
	#region LocationEnvironmentType

	public enum LocationEnvironmentType : byte {
		NoRegisters,
		Normal
	}

	#endregion
}
