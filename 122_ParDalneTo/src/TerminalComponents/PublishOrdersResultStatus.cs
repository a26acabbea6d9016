/*
 * Order publishing outcome; Success is first, so it is the zero default.
 */
namespace Par.DalneTo.TerminalComponents
{
   public enum PublishOrdersResultStatus
   {
      Success,
      PartialSuccess,
      Failure
   }
}
