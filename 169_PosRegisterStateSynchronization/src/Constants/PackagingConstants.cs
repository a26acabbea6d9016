/*
 * Holds a package size limit in bytes and a per-character byte size as compile-time constants.
 */
namespace Pos.Register.StateSynchronization.Constants
{
    public class PackagingConstants
    {
        public const int MaxPackageSizeInBytes = 125000;
        public const int CharSizeInBytes = 2;
    }
}
