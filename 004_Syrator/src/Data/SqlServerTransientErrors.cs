/*
 * Names SQL Server error numbers treated as transient, so that a member's integer value can be
 * compared with an error number the server reports.
 */
namespace Syrator.Data
{
    public enum SqlServerTransientErrors
    {
        /// <summary>
        /// Each member carries an explicit value because the number itself is what identifies the
        /// error; the members are not listed in numeric order.
        /// </summary>
        ConnectionInitializationIssue = 233,

        LoginFailed = 4060,

        ReadSecondaryLoginFailed = 4221,

        EstablishedConnectionAborted = 10053,

        ConnectionForciblyClosed = 10054,

        NetworkConnectionError = 10060,

        RequestLimitReached = 10928,

        WithinLimitsButServerTooBusy = 10929,

        FailoverIssue = 40197,

        FailoverSubIssue40143 = 40143,

        FailoverSubIssue40540 = 40540,

        CurrentlyBusy = 40501,

        ExistingDACEstablished = 40613,

        NotEnougResources = 49918,

        TooManySubscriptionCreatesOrUpdates = 49919,

        TooManySubscriptionOperationsInProgress = 49920,
    }
}
