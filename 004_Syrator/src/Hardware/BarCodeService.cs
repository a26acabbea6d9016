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
        DeviceMagicWand,
        VirtualHid = 8,
        SerialScan = 9,
        VirtualSerial = 10,
        VendorSerialScan = 11,
        KoreanKeyboardIME = 12,
        USBKeyboardWedge = 13,
        VirtualComPortEmulation = 14,
        VirtualCOMPortWedge = 15,
    }

    public enum BarcodeSymbology { Code39, Ean13, UPCA, UPCSupplemental5, Code128, Code128CharSetAuto };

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
		OPOS,
		Default = 2,
		Coinco = 3,
		CashlogyNRS_FAGRI_E6 = 4,
		Maxsys_Primera = 5,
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
		PosForDotNet,
		Ura = 7,
		Aedex9900 = 8,
		Default = 9,
		EBJ = 10,
		Epson = 11,
		FENVIVIA = 12,
		Aures = 13,
		BackgroundImage = 14,
		Blank = 15,
		CheckForegroundColor = 16,
		CheckBackgroundColor = 17,
		CheckFont = 18,
		Time = 19,
		Weather = 20,
	}

	/// <summary>
	/// Enumeration of all supported fingerprint reader types.
	/// </summary>
	public enum FingerprintReaderType
	{
		None = 0,
		DigitalPersona,
		UareU = 2,
	}

	/// <summary>
	/// Enumeration of all supported Label printer types.
	/// </summary>
	public enum LabelPrinterType
	{
		None = 0,
		Serial,
		Datamax = 2,
		Premierx = 3,
		Ticket = 4,
		Kitchen = 5,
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
		Elo = 5,
		Sybeno = 6,
		Micros = 7,
		Verifone = 8,
		Wml = 9,
		WedgeSyntheticEmulation = 10,
		KeyboardWedgeEmulation = 11,
		KeyboardWedgeSyntheticEmulation = 12,
		WedgeEmulation = 13,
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
