namespace Pos.Settings
{
   using System;

   /// <summary>
   /// Possible card input methods.
   /// </summary>
   [Flags]
   public enum CardInputMethod : byte
   {
      /// <summary>
      /// Default value.
      /// </summary>
      None = 0,

      /// <summary>
      /// If the card was swiped.
      /// </summary>
      Swipe = 1,

      /// <summary>
      /// If the card was tapped.
      /// </summary>
      Tap = 2,

      /// <summary>
      /// If the card was inserted.
      /// </summary>
      Insert = 4,
      Undefined = 8,
      ChipContactless = 16,
      Chip = 32,
      Swiped = 64,
      Keyed = 128,
   }
}
