// Stand-in for the DigitalPersona One Touch SDK (DPFP), the fingerprint reader runtime of a
// Windows register. It is not installed here: its engines fail to start with the SDK's
// "Failed to initialize" error, which the drivers treat as no reader.
namespace DPFP
{
    /// <summary>
    /// Serialized fingerprint data (sample, template or feature set).
    /// </summary>
    public abstract class Data
    {
        public byte[] Bytes { get; private set; } = new byte[0];

        public void DeSerialize(byte[] bytes)
        {
            Bytes = (byte[])bytes.Clone();
        }
    }
}
