using System;

namespace Pos.State.Data
{
    /// <summary>
    /// The status of a journal entry.
    /// </summary>
    public enum JournalEntryStatus: byte
    {
        /// <summary>
        /// The journal entry status is unprocessed.
        /// </summary>
        UnProcessed = 0,
        /// <summary>
        /// The journal entry status is processed.
        /// </summary>
        Processed,
        /// <summary>
        /// The journal entry status is ignored.
        /// </summary>
        Ignored,
        /// <summary>
        /// The journal process status is failed.
        /// </summary>
        Failed,
        /// <summary>
        /// The journal entry wraps an event that is not yet stored (no id or sequence).
        /// </summary>
        Staged,
        POSTED,
        /// <summary>
        /// The journal entry's event was sent to the other terminals (the register's terminal role, 186).
        /// </summary>
        Sent
    }

    /// <summary />
    public enum LoginType : byte
    {
        /// <summary />
        Pin = 1,
        /// <summary />
        Card = 2,
        /// <summary />
        Fingerprint = 3
    }

    /// <summary />
    public enum UpgradeStatus : byte
    {
        /// <summary />
        Inactive =      0,

        /// <summary />
        Initializing =  1,

        /// <summary />
        Downloading =   2,

        /// <summary />
        Downloaded =    3,

        /// <summary />
        Installing =    4,

        /// <summary />
        Installed =     5,

        // the steps of the client core's upgrade tasks (179): pending, download, install, and the end states
        Pending,
        Download,
        Install,
        Cancel,
        Failed
    }

    /// <summary>
    ///     Defines the adjust payment information discriminated union types supported by the SelfService system.
    /// </summary>
    public enum AdjustPaymentInfoType : Byte
    {
        /// <summary />
        None = 0,
        /// <summary />
        GiftCard
    }

    /// <summary>
    ///     Defines the apply payment information discriminated union types supported by the SelfService system.
    /// </summary>
    public enum ApplyPaymentInfoType : Byte
    {
        /// <summary />
        Check = 0,
        /// <summary />
        CreditCard,
        /// <summary />
        External,
        /// <summary />
        GiftCard,
        /// <summary />
        HouseAccount,
        /// <summary />
        Debit,
        /// <summary />
        Ebt
    }
}
