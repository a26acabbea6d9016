/*
 * Holds names for logging scope keys, where nameof makes each constant's value equal to its own
 * name.
 */
namespace Pos.InStoreClientService.Hosting
{
    public class LoggerScopeKeys
    {
        public const string ClientId = nameof(ClientId);
        public const string ClientName = nameof(ClientName);
        public const string EmployeeId = nameof(EmployeeId);
        public const string LocationId = nameof(LocationId);
        public const string TerminalNumber = nameof(TerminalNumber);
    }
}
