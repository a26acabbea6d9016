/*
 * Publishes a batch of order contexts, returning a success flag and an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Par.DalneTo.TerminalComponents
{
   interface IAwsClientFacade
   {
      Task<(bool success, Exception exception)> PublishOrderBatchAsync(List<OrderContext> orderContexts);
   }
}
