/*
 * Supplies an IAwsClientFacade on request through a single create method.
 */
namespace Par.DalneTo.TerminalComponents
{
   interface IAwsClientFacadeFactory
   {
      IAwsClientFacade CreateFacade();
   }
}
