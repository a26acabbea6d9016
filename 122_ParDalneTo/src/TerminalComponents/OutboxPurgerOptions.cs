/*
 * Options for the outbox purger. Validate rejects a retention of zero or fewer days and names the
 * options instance in the exception.
 */
namespace Par.DalneTo.TerminalComponents;

internal class OutboxPurgerOptions : OptionsBase
{
    public int DataRetentionDays { get; set; }

    public override void Validate ( string name )
    {
        if ( DataRetentionDays < 1 )
        {
            throw CreateException(
                name,
                "Data retention days must be greater than zero.");
        }
    }
}
