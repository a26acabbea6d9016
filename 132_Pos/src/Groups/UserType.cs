/*
 * User kinds in a byte; None is 255, so the zero default is Customer.
 */
#region Using Statements

using System;
using Pos.Security;
using Timestamp = System.UInt32;

#endregion

namespace Pos.Groups {
	#region UserType

	public enum UserType : byte {
		None = Byte.MaxValue,
		Customer = 0,
		Support,
		Administrator
	}

	#endregion
}
