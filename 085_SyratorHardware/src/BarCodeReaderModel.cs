namespace Syrator.Hardware
{
    /// <summary>
    /// None selects no reader; Serial selects the generic serial reader when the type is Generic.
    /// </summary>
    public enum BarCodeReaderModel
    {
        None,
        Serial,
        // the model named for OPOS readers by the terminal's barcode reader manager (138); the OPOS type ignores the model
        Opos
    }
}
