/*
 * Party contact methods as strings; Sms has the upper-case value SMS.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class PartyContactMethod
   {
      public const string None  = "None";
      public const string Pager = "Pager";
      public const string Sms   = "SMS";
   }
}
