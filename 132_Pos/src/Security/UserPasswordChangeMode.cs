/*
 * Password change modes stored as a byte; Reset is 0, the default.
 */
namespace Pos.Security
{
    public enum UserPasswordChangeMode : byte
    {
        Reset    = 0,
        Standard = 1,
    }
}
