namespace Pos.Settings
{
   /// <summary>
   /// Chit Text Sizes
   /// </summary>
   public enum ChitTextSize : byte
   {
      /// <summary>
      /// Normal text size
      /// </summary>
      Normal = 0,

      /// <summary>
      /// Text will be printed twice as high as normal size, but have the same width.
      /// </summary>
      DoubleHeight = 1,

      /// <summary>
      /// Text will be printed twice as wide as normal size, but have the same height.
      /// </summary>
      DoubleWidth = 2,

      /// <summary>
      /// Text will be printed twice as wide and twice as high as normal size.
      /// </summary>
      DoubleWidthAndHeight = 3,
      Invalid = 4,
      Medium = 5,
      Large = 6,
      Double = 7,
      Size1 = 8,
      Size2 = 9,
      None = 10,
   }
}
