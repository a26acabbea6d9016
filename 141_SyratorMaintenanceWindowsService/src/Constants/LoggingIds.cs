/*
 * Integer event ids for the service's log entries, kept together so each message has its own
 * number; ILoggerWrapper's distinct-logging methods and ResetLog take one of these ids. The values
 * fall into bands by thousands (5000, 6000s, 7000s, 8000s), and a new id should not reuse a number
 * already listed here.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    /// <summary>
    /// Contains constants for logging ids being used in the service.
    /// </summary>
    public static class LoggingIds
    {
        /// <summary>
        /// The only id in the 5000 band.
        /// </summary>
        public const int TerminalHeartbeatReceivedLogId = 5000;
        public const int ErrorRequestingUpgradeLogId = 6000;
        public const int NotEstablishConnectionToSelfLogId = 6001;
        public const int FailedToGetDataFromServerLogId = 6602;
        public const int ConnectionCallbackFailedFromServerLogId = 6003;
        public const int FailedToSendDataToServerLogId = 6004;
        public const int BytesSentToServerLogId = 6005;
        public const int SendCallbackFailedLogId = 6006;
        public const int EmptyOrNullAddressBeingSentToServerLogId = 6007;
        public const int EmptyBytesReceivedFromServerLogId = 6008;
        /// <summary>
        /// Start of the 7000 band, whose ids run from 7000 to 7011 with no gaps.
        /// </summary>
        public const int TerminalListenerCanceledLogId = 7000;
        public const int TerminalListenderFailedLogId = 7001;
        public const int TerminalMessageDataEmptyLogId = 7002;
        public const int ServerFailedToProcessClientRequestLogId = 7003;
        public const int ServerListenerFailedLogId = 7004;
        public const int ServerFailedToCheckForNewerVersionLogId = 7005;
        public const int ServerReceivedResponseFromClientLogId = 7006;
        public const int ServerSocketResponseExceptionLogId = 7007;
        public const int ServerFailedToSendClientResponseLogId = 7008;
        public const int ServerFailedToSentDataBackToClientLogId = 7009;
        public const int ServerSentBytesAsResponseLogId = 7010;
        public const int FailedToFindTerminalsIPAddress = 7011;
        /// <summary>
        /// The 8000 band holds two ids.
        /// </summary>
        public const int FailedToSwitchContextLogId = 8000;
        public const int DistributedDownloadCannotBeStartedLogId = 8001;
    }
}
