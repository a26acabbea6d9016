namespace Pos.Settings
{
   /// <summary>
   /// Specifies which index to automatically select combo items.
   /// </summary>
   public enum AutoSelectComboItemIndexChoice : byte
   {
      /// <summary>
      /// Specifies the first index.
      /// </summary>
      First = 0,

      /// <summary>
      /// Specifies the last index.
      /// </summary>
      Last = 1,
      ComboItemByIndex = 2,
      FirstComboItem = 3,
      Choice1 = 4,
      None = 5,
   }
}
