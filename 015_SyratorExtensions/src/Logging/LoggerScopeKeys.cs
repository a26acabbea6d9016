/*
 * Fixed property names for scope entries.
 */
namespace Syrator.Extensions.Logging
{
    public static class LoggerScopeKeys
    {
        public const string GroupId = "GroupId";

        public const string LocationId = "LocationId";
    }
}
