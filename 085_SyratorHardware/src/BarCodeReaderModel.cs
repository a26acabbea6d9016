namespace Syrator.Hardware
{
    /// <summary>
    /// None selects no reader; Serial selects the generic serial reader when the type is Generic.
    /// </summary>
    public enum BarCodeReaderModel
    {
        None,
        Serial
    }
}
