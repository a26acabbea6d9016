/*
 * Integer result codes numbered consecutively from 1001 to 1012. Being const, each value is
 * compiled into callers, so renumbering means rebuilding everything that uses them. The loyalty
 * award code also uses 1001, so codes are not unique across classes.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    public class BeginSessionResultCode
    {
        public const int DuplicateClient = 1001;

        public const int InactiveTerminal = 1002;

        public const int InvalidOperation = 1003;

        public const int InvalidTerminal = 1004;

        public const int InvalidToken = 1005;

        public const int LocationDisabled = 1006;

        public const int LocationNotFound = 1007;

        public const int NoSettings = 1008;

        public const int TerminalHosting = 1009;

        public const int TerminalTypeMismatch = 1010;

        public const int BeginSessionConcurrencyExceeded = 1011;

        public const int InvalidSession = 1012;
    }
}
