namespace Pos.Windows
{
    /// <summary>
    /// A barcode the reader has read, as the device manager hands it to its subscribers.
    /// </summary>
    public interface IBarcodeData
    {
        string Data { get; }
    }
}
