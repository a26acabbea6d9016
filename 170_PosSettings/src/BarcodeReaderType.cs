namespace Pos.Settings
{
   /// <summary>
   /// Possible barcode reader types.
   /// </summary>
   public enum BarcodeReaderType : byte
   {
      /// <summary>
      /// No barcode reader is installed.
      /// </summary>
      None = 0,

      /// <summary>
      /// A serial barcode reader is installed.
      /// </summary>
      Serial = 1,

      /// <summary>
      /// A wedge barcode reader is installed.
      /// </summary>
      Wedge = 2,

      /// <summary>
      /// An Opos (and Ibm Toss) barcode reader is installed.
      /// </summary>
      OPOS = 3,

      /// <summary>
      /// A Human Interface Device (HID) barcode reader is installed
      /// </summary>
      HID = 4,
      VirtualHid = 5,
      SerialScan = 6,
      VirtualSerial = 7,
      VendorSerialScan = 8,
      KoreanKeyboardIME = 9,
      USBKeyboardWedge = 10,
      VirtualComPortEmulation = 11,
      VirtualCOMPortWedge = 12,
   }
}
