namespace Pos.Settings
{
   /// <summary>
   /// Possible customer display types.
   /// </summary>
   public enum CustomerDisplayType : int
   {
      /// <summary>
      /// No customer display is installed.
      /// </summary>
      None = 0,

      /// <summary>
      /// The customer display support prints EPSON character sequences.
      /// </summary>
      ESCPOS = 1,

      /// <summary>
      /// The customer display support prints NORITAKE character sequences.
      /// </summary>
      NORITAKE = 2,

      /// <summary>
      /// An OPOS customer display is installed.
      /// </summary>
      OPOS = 3,

      /// <summary>
      /// The customer display support prints POSKIOSK character sequences.
      /// </summary>
      POS7300 = 4,

      /// <summary>
      /// The display is a cd5220 8x2 display.
      /// </summary>
      CD5220 = 5,

      /// <summary>
      /// The customer display support prints POS-for-.NET character sequences.
      /// </summary>
      PosForDotNet = 6,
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
}
