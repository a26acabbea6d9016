namespace Pos.Settings
{
   /// <summary>
   /// Possible background image display modes.
   /// </summary>
   public enum BackgroundImageDisplayMode : byte
   {
      /// <summary>
      /// The image should not be displayed.
      /// </summary>
      None = 0,

      /// <summary>
      /// The image should be stretched to cover the entire display area.
      /// </summary>
      SizeToFit = 1,

      /// <summary>
      /// The image should be tiled to cover the entire display area.
      /// </summary>
      Tile = 2,
      Original = 3,
      Stretch = 4,
      Fit = 5,
      Normal = 6,
      Tiled = 7,
   }
}
