/*
 * Permission override approval methods as strings; Pin's value is upper-case PIN.
 */
namespace Par.DalneTo.Models.Version1
{
   public static class PermissionOverrideApprovalMethod
   {
      public const string Card        = "Card";
      public const string Fingerprint = "Fingerprint";
      public const string Pin         = "PIN";
   }
}
