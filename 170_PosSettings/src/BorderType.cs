namespace Pos.Settings
{
   /// <summary>
   /// The border style applied to all buttons on a layout.
   /// </summary>
   public enum BorderType : byte
   {
      /// <summary>
      /// None of the buttons will have a border.
      /// </summary>
      None = 0,

      /// <summary>
      /// All of the buttons will have a two dimensional border.
      /// </summary>
      TwoDimensional = 1,

      /// <summary>
      /// All of the buttons will have a three dimensional border.
      /// </summary>
      ThreeDimensional = 2,
      Normal = 3,
      Panel = 4,
      Background = 5,
      Single = 6,
      SingleLowered = 7,
   }
}
