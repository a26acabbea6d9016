using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Microsoft.Extensions.Logging;

namespace Syrator.Credit
{
    public static class CardProcessorCommunicationsHelper
    {
        /// <summary>
        /// Runs a call to a card processor's host. A network failure is logged and comes out as a
        /// CommunicationException (a timeout as a TimeoutException), so the caller's fail-over to
        /// the other address handles every kind alike.
        /// </summary>
        public static void HandleNetworkErrors(ILogger logger, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException)
            {
                logger?.LogWarning(e, "Card processor communication failed");
                throw;
            }
            catch (Exception e) when (e is WebException || e is SocketException)
            {
                logger?.LogWarning(e, "Card processor communication failed");
                throw new CommunicationException(e.Message, e);
            }
        }
    }
}
