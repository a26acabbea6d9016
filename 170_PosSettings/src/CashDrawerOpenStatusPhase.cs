namespace Pos.Settings
{
   /// <summary>
   /// Possible phases that cash drawers OPEN status can be.
   /// </summary>
   public enum CashDrawerOpenStatusPhase : int
   {
      /// <summary>
      /// Drawer is closed or toggled open.
      /// </summary>
      High = 0,

      /// <summary>
      /// Drawer is open.
      /// </summary>
      Low = 1,
   }
}
