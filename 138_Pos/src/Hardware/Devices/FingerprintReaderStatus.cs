namespace Pos.Hardware.Devices
{
    /// <summary>
    /// The fingerprint reader's status as DeviceManager holds it. Nothing names a value yet.
    /// </summary>
    public enum FingerprintReaderStatus
    {
    }
}
