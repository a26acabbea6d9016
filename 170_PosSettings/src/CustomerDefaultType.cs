namespace Pos.Settings
{
   /// <summary>
   /// Controls which section of the customer mailer will be printed for customer defaults.
   /// </summary>
   public enum CustomerDefaultType : byte
   {
      /// <summary>
      /// Disables printing of customer defaults sections.
      /// </summary>
      None = 0,

      /// <summary>
      /// Prints the customer defaults for this location on the mailer chit if this is the source location.
      /// </summary>
      Location = 1,

      /// <summary>
      /// Ignores location and prints any available customer defaults.
      /// </summary>
      Other = 2,
      First = 3,
      Last = 4,
      NameAddress = 5,
      Attribute = 6,
      Customer = 7,
   }
}
