using System;
using Pos.State.ErrorReportingInterface;


namespace Pos.State.ErrorReporting
{
    /// <summary>
    /// Used by State Error Reporting framework clients to hold and return the Name for the State Notification (Error) Queue.
    /// </summary>
    /// <remarks>
    /// When the State Error Queue is created when State Error notification is initialized (e.g. in the ServiceHost
    /// and the Register), the queue name is fixed.
    /// When a message is being sent, e.g. from the Register, the clien asking for the RegisterHost queue name
    /// will get the default queue name.
    /// This default queue name is also used as the queue name when the Service Host queue is created. 
    /// </remarks>
    public class MessagingNameProvider : IMessagingNameProvider
    {
        #region Constants

        /// <summary>
        /// Returned whenever no name has been set, or after QueueName has been set to null.
        /// </summary>
        private const string DefaultNotificationQueueName = "stateNotificationQueue"; //For Service Host

        #endregion Constants

        private string _queueName;

        public string QueueName
        {
            get
            {
                // When Service Host initializes, it registers a name for the Notification Queue.
                // When a Windows service (e.g. the Register) wants to send a message,
                // it gets the default name when it does not know from its config which queue to use.
                return _queueName ?? DefaultNotificationQueueName;
            }
            set
            {
                // A value that differs only in letter case under the current culture is ignored,
                // so the casing set first is kept; null to non-null, or the reverse, always
                // replaces it.
                if (!string.Equals(_queueName, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    _queueName = value;
                }
            }
        }
    }
}
