/*
 * String constants naming the kinds of non-order data: cash drawers, employees, excess cash
 * notifications, items, permission overrides, scalars, skim events and tills. Each value matches
 * its member name exactly.
 */
namespace Par.DalneTo.TerminalComponents
{
   static class NonOrderTypes
   {
      public const string CashDrawers               = "CashDrawers";
      public const string Employees                 = "Employees";
      public const string ExcessCashNotifications   = "ExcessCashNotifications";
      public const string Items                     = "Items";
      public const string PermissionOverrides       = "PermissionOverrides";
      public const string Scalars                   = "Scalars";
      public const string SkimEvents                = "SkimEvents";
      public const string Tills                     = "Tills";
   }
}
