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
      Drawer0 = 2,
      Drawer1 = 3,
      Start = 4,
      Stop = 5,
   }
}
