/*
 * Contract for reversible byte-array compression, where Decompress undoes Compress.
 */
namespace Syrator.SDFMaintenanceUtility.Common.Encryption
{
    public interface ICompressor
    {
        byte[] Compress(byte[] data);
        byte[] Decompress(byte[] data);
    }
}
