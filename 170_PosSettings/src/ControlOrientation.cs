namespace Pos.Settings
{
   /// <summary>
   /// Specifies control orientation.
   /// </summary>
   public enum ControlOrientation : byte
   {
      /// <summary>
      /// Specify Horizontal orientation.
      /// </summary>
      Horizontal = 0,

      /// <summary>
      /// Specify Vertical orientation.
      /// </summary>
      Vertical = 1,
   }
}
