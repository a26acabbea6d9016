namespace Pos.Settings
{
   /// <summary>
   /// Determines the background type of screen items.
   /// </summary>
   public enum BackgroundType : byte
   {
      /// <summary>
      /// Nothing will be displayed.
      /// </summary>
      None = 0,

      /// <summary>
      /// An image file
      /// </summary>
      ImageFile = 1,

      /// <summary>
      /// A border and fill
      /// </summary>
      BorderFill = 2,
      Color = 3,
      Image = 4,
      Gradient = 5,
      Colors = 6,
   }
}
