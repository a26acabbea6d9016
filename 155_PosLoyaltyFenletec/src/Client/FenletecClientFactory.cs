/*
 * Creates loyalty clients as FenletecClient instances wrapped in ExceptionWrappingFenletecClient,
 * both given the same logger. Interactive clients use the timeout the caller passes; queue clients
 * use a fixed 240 seconds.
 */
using Pos.Loyalty.Fenletec.Client;

namespace Pos.Loyalty.Fenletec.Client
{
    public static class FenletecClientFactory
    {
        private const int timeoutQueueSeconds = 240;

        public static IFenletecClient CreateInteractiveFenletecClient(string posUrl, string islUrl, string locationKey,
            Microsoft.Extensions.Logging.ILogger<FenletecClient> logger,
            int timeoutInteractiveSeconds)
        {
            return new ExceptionWrappingFenletecClient(new FenletecClient(posUrl, islUrl, locationKey,
                timeoutInteractiveSeconds, logger), logger);
        }

        public static IFenletecClient CreateQueueFenletecClient(string posUrl, string islUrl, string locationKey,
            Microsoft.Extensions.Logging.ILogger<FenletecClient> logger)
        {
            return new ExceptionWrappingFenletecClient(new FenletecClient(posUrl, islUrl, locationKey,
                timeoutQueueSeconds, logger), logger);
        }
    }
}
