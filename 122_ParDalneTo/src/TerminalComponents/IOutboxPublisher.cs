/*
 * Publishes the outbox asynchronously, returning a boolean result from the task.
 */
using System.Threading.Tasks;

namespace Par.DalneTo.TerminalComponents
{
   interface IOutboxPublisher
   {
      Task<bool> PublishOutboxAsync();
   }
}
