/*
 * Builds a RequestContext from a PublishOrdersRequest through one method.
 */
namespace Par.DalneTo.TerminalComponents
{
   interface IRequestContextFactory
   {
      RequestContext CreateRequestContext(PublishOrdersRequest request);
   }
}
