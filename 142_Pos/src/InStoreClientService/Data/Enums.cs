/*
 * Byte-backed enums for login outcomes, customer search keys and scheduled-run options.
 * LoginResult writes its status as a single byte.
 */
using Syrator.Foundation;
using System;

namespace Pos.InStoreClientService.Data
{
    public enum LoginStatus : byte
    {
        Success,
        Failed,
        Deleted,
        Terminated,
        AlreadyLoggedIn,
        PINNotAllowed,
        CardNotAllowed,
        DuplicatedCredentials,
        FingerprintNotAllowed,
        ReverificationSuccess,
        ReverificationFailed
    }

    public enum CustomerSearchType : byte
    {
        Uid,
        AccountNumber,
        EmailAddress,
        PasswordKey
    }
    
    /// <summary>
    /// This is a flags enum, so options combine bitwise. The next option must take the next power
    /// of two, 2.
    /// </summary>
    [Flags]
    public enum ScheduledItemRunOptions : byte
    {
        None = 0,
        IgnoreCardBatchCloseFailures = 1,
    }
}
