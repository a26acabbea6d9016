/*
 * Sends an interprocess message through a new ClientProxy on each call and reports the outcome as
 * an InterprocessResult. A static last-outcome flag, shared by all instances, keeps the logs short
 * by recording only switches between success and failure.
 */
using Microsoft.Extensions.Logging;
using Pos.InterprocessCommunication;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using System;

namespace Pos.Windows.Utilities
{
   public class InterprocessCommunicator : IInterprocessService
   {
      /// <summary>
      /// Starts at None. For example, the sends success, success, failure, failure, success log
      /// only the first, third and fifth.
      /// </summary>
      private static LastLogMessageType _lastLogMessageType;
      private readonly ILogger<InterprocessCommunicator> _logger;

      public InterprocessCommunicator(ILogger<InterprocessCommunicator> logger)
      {
         _logger = logger ?? throw new ArgumentNullException(nameof(logger));
      }

      public void Notify(InterprocessMessage message)
      {
      }

      public InterprocessResult SendMessage(InterprocessMessage message, ServiceType serviceType)
      {
         var client = new ClientProxy(serviceType);
         InterprocessResult result = null;

         try
         {
            client.Notify(message);

            // Only log success message if last message was a failure or an initial message
            if (_lastLogMessageType == LastLogMessageType.None || _lastLogMessageType == LastLogMessageType.ErrorMessage)
            {
               _logger.LogInformation($"Inter Process Message SUCCESSFULLY SENT: {message}");
               _lastLogMessageType = LastLogMessageType.SuccessMessage;
            }

            result = new InterprocessResult(true, null);
         }
         catch (Exception ex)
         {
            // Only log failure message if last message was a success message or an initial message
            if (_lastLogMessageType == LastLogMessageType.None || _lastLogMessageType == LastLogMessageType.SuccessMessage)
            {
               _logger.LogError(ex, $"Inter Process Message FAILED to SEND: {message}");
               _lastLogMessageType = LastLogMessageType.ErrorMessage;
            }

            // An exception from Notify is returned inside the result instead of being rethrown.
            result = new InterprocessResult(false, ex);
         }

         return result;
      }
   }
}
