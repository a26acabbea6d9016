/*
 * Request kinds numbered 0 to 6 in declaration order. TransactionRequest writes the value as one
 * digit, and TransactionResponse parses it back.
 */
namespace Syrator.Payment.WorldPay
{
    public enum RequestType
    {
        TerminalCaptureAuthorizationRequest,
        TerminalCaptureSettlementRequest,
        AdministrationRequest,
        HostCaptureAuthorization,
        HostCaptureTransaction,
        TerminalCaptureSettlementLineItem,
        DebitConfirmationMessage,
    }
}
