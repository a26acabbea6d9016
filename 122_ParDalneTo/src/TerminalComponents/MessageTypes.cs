/*
 * Message type strings pairing a message name with a version after a colon.
 */
namespace Par.DalneTo.TerminalComponents
{
   static class MessageTypes
   {
      public const string NonOrderUpdatedV1_0 = "NonOrdersUpdated:v1.0";
      public const string NonOrderUpdatedV1_1 = "NonOrdersUpdated:v1.1";
      public const string OrderUpdatedV1_1 = "OrderUpdated:v1.1";
   }
}
