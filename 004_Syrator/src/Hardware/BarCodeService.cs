namespace Syrator.Hardware
{
    public enum BarCodeReaderType
    {
        None = 0,
        Serial,
        Wedge,
        OPOS,
        HID,
        // Types of earlier settings versions, reset to None by the version 10 settings converter.
        Default,
        KeyboardEmulation,
        DeviceMagicWand
    }

    public enum BarcodeSymbology { Code39, Ean13, UPCA };

    public enum CallerIdType
    {
        None,
        Emulator,
        Rochelle2045,
        Rochelle2050
    }

    public enum CallerIdEventType
    {
        CallerIdData,
        StatusUpdated
    }

	/// <summary>
	/// Members have no explicit values, so reordering them changes Closed from 0 and Open from 1.
	/// </summary>
	public enum CashDrawerStatus
	{
		/// <summary>
		/// If you change the value of this enum, check all switches using this enum!
		/// </summary>
		Closed,
		Open,
		Unavailable,
		OpenOffline,
		DROPPED
	}

	/// <summary>
	/// Enumeration of all supported Coin Dispenser types.
	/// </summary>
	public enum CoinDispenserType
	{
		None = 0,
		OPOS
	}

	/// <summary>
	/// Enumeration of all supported Customer Display types.
	/// </summary>
	public enum CustomerDisplayType
	{
		None = 0,
		ESCPOS,
		NORITAKE,
		OPOS,
		POS7300,
		CD5220,
		PosForDotNet
	}

	/// <summary>
	/// Enumeration of all supported fingerprint reader types.
	/// </summary>
	public enum FingerprintReaderType
	{
		None = 0,
		DigitalPersona
	}

	/// <summary>
	/// Enumeration of all supported Label printer types.
	/// </summary>
	public enum LabelPrinterType
	{
		None = 0,
		Serial
	}

	/// <summary>
	/// Enumeration of all supported Magnetic Stripe reader types.
	/// </summary>
	public enum MagStripeType
	{
		None = 0,
		Serial,
		Wedge,
		OPOS,
		HID,
		SDK,
	}

	/// <summary>
	/// Enumeration of telephone line status codes.
	/// </summary>
	public enum PhoneLineStatusCode
	{
		/// <summary>
		/// Members have no explicit values, so each one's number is its position in the list.
		/// </summary>
		ICLID,
		Idle,
		None,
		OffHookIncoming,
		OffHookOutgoing,
		Ringing,
		RingingSilence,
		OFF,
		ERROR,
		OUT_OF_AREA
	}

	/// <summary>
	/// Enumeration of all supported scale types.
	/// </summary>
	public enum ScaleType
	{
		None = 0,
		METTLER_TOLEDO
	}
}
