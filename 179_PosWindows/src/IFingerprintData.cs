namespace Pos.Windows
{
    /// <summary>
    /// A fingerprint sample the reader has taken, as the device manager hands it to its subscribers.
    /// </summary>
    public interface IFingerprintData
    {
        byte[] Sample { get; }
    }
}
