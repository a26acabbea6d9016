namespace Pos.Settings
{
   /// <summary>
   /// Specifies appearance of UI elements on the touch screen.
   /// </summary>
   public enum ButtonStyle : byte
   {
      /// <summary>
      /// All the buttons including buttons and panels must be black, with the exception of the popup message area, which is displayed in pink.
      /// </summary>
      Flat = 0,

      /// <summary>
      /// Displays a Gradient combining two colors on colored items, which is the usual theme on the Start Screen and all other screens which have colored buttons.
      /// </summary>
      Gradient = 1,

      /// <summary>
      /// Makes small button images take on heavier colors to appear as if there were a flipped shadow cast onto the image. All of the other themes that are highlighted display with a “Shaded” highlight when the respective alternate themes are selected. The flat theme will still be black, blue and pink. Buttons will gradient from top to bottom as a linear gradient based on the configured colors.
      /// </summary>
      Shaded = 2,

      /// <summary>
      /// All of the buttons and panels will gradient from top to bottom as a partially radial gradient based on the configured colors.
      /// </summary>
      Glass = 3,

      /// <summary>
      /// All of the buttons will have their colors used exactly leaving a flat appearance but reducing the amount of grayscale that may be seen in some small or low quality images.
      /// </summary>
      Classic = 4,

      /// <summary>
      /// All of the buttons and panels will be of a flat color with a partially visible white highlighting around the top left corner and a partially visible black highlight around the bottom right corner.
      /// </summary>
      Sharp = 5,

      /// <summary>
      /// All of the buttons and panels will be allowed to have angular position values (in degrees) specified to adjust their orientation, and because they appear to have been styled to emulate a whiteboard, the borders and fill can be explicitly set to a white color in the options dialog or customized by using an options file-based configuration.
      /// </summary>
      HandDrawn = 6,

      /// <summary>
      /// Displays a button image related to the corresponding "Image" configuration entries available for buttons in the options file.
      /// </summary>
      Image = 7,
      Column = 8,
      Normal = 9,
      Tab = 10,
      Multitext = 11,
      FullText = 12,
      SimpleColumn = 13,
      Sticker = 14,
      ComboCoupon = 15,
      SoftFlat = 16,
      SoftRaised = 17,
      SoftSunken = 18,
      Transparent = 19,
      Transparent2 = 20,
      GlassReflective = 21,
   }
}
