/*
 * Defines the numeric codes a message works with: presence flags for fields, currency codes,
 * processing codes and response codes. Each BitFields or BitFields2 value is a single bit of a
 * 64-bit presence map, so several fields can be combined with bitwise OR.
 */
using System;

namespace Syrator.Gift.Svs.Data
{
    [Flags]
    internal enum BitFields : long
    {
        /// <summary>
        /// Bits are counted from the most significant one, so this is bit 1, which marks an
        /// extended map, and PrimaryAccountNumber is bit 2. The unchecked cast is needed because
        /// 0x8000000000000000 exceeds long.MaxValue.
        /// </summary>
        BitMapExtended = unchecked((long)0x8000000000000000),
        PrimaryAccountNumber = 0x4000000000000000,
        ProcessingCode = 0x2000000000000000,
        AmountTransaction = 0x1000000000000000,
        AmountRemainingBalance = 0x0800000000000000,
        ConversionRateTransaction = 0x0080000000000000,
        SystemsTraceAuditNumber = 0x0040000000000000,
        TimeLocalTransaction = 0x0010000000000000,
        DateLocalTransaction = 0x0008000000000000,
        PosConditionCode = 0x0000008000000000,
        SvsMerchantNumber = 0x0000000100000000,
        Track2Data = 0x0000000020000000,
        CardBalance = 0x0000000008000000,
        SvsResponseCode = 0x0000000004000000,
        ServiceFlags = 0x0000000001000000,
        InvoiceNumber = 0x0000000000800000,
        StoreDivisionNumber = 0x0000000000400000,
        EndOfValidityDate = 0x0000000000100000,
        Track1Data = 0x0000000000080000,
        TerminalTransactionId = 0x0000000000010000,
        CurrencyCodeTransaction = 0x0000000000008000,
        CurrentCodeCardholderAccount = 0x0000000000002000,
        PinData = 0x0000000000001000
    }

    [Flags]
    internal enum BitFields2 : long
    {
        /// <summary>
        /// These are flags for the second map, counted the same way, so 0x0400000000000000 is its
        /// bit 6.
        /// </summary>
        NetworkManagementInformationCode = 0x0400000000000000,
        OriginalDataElements = 0x0000004000000000
    }

    internal enum CurrencyCode
    {
        /// <summary>
        /// The values are ISO 4217 numeric currency codes. Cad and Usd are aliases that share those
        /// values, so turning a value back into a name may give either one.
        /// </summary>
        Canada = 124,
        UnitedStates = 840,
        Cad = Canada,
        Usd = UnitedStates
    }

    internal enum ProcessingCode
    {
        /// <summary>
        /// The other values are six-digit numbers, and None (0) marks the absence of a processing
        /// code.
        /// </summary>
        None = 0,
        PosCancellation = 200000,
        MerchandiseReturn = 220000,
        CardReload = 230000,
        BalanceInquiry = 310000,
        CashOut = 400000,
        IssueGiftCard = 910000
    }

    internal enum ResponseCode
    {
        /// <summary>
        /// Approval is 1 and the next members count up from it, so Denial is 10. Values 11 and 12
        /// are skipped, numbering restarts at 13, and InvalidAmount ends the list at 34.
        /// </summary>
        Approval = 1,
        InactiveCard,
        InvalidCardNumber,
        InvalidTransactionCode,
        InsufficientFunds,
        NoPreviousAuthorizations,
        InvalidMessage,
        NoCardFound,
        InsufficientFundsDueToPreAuth,
        Denial,
        MaximumSingleReloadExceeded = 13,
        MaximumWorkingBalanceExceeded,
        ShutDown,
        InvalidCardStatus,
        UnknownDealerStoreCode,
        MaximumReloadsExceeeded,
        InvalidCardVerificationValue,
        InvalidPinNumber,
        CardAlreadyIssued,
        CardNotIssued,
        CardAlreadyUsed,
        ManualTransactionNotAllowed,
        MagStripeReadNotValid,
        TransactionTypeUknown,
        InvalidTenderType,
        InvalidCustomerType,
        PinLocked,
        MaximumRedemptionsExeceeded,
        InvalidCurrencyCode,
        InvalidServerId,
        Frozen,
        InvalidAmount
    }
}
