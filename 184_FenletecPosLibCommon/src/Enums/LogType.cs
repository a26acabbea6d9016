/*
 * Logger filters by this numeric order: for n from 1 to 5, level n admits values 1 to n. Aliases
 * share values, so ToString may print any of their names.
 */
namespace Fenletec.PosLib.Common.Enums
{
    public enum LogType
    {
        NONE = 0,
        SYSTEM = 1,
        ERROR = 2,
        WARNING = 3,
        INFO = 4,
        REQUEST = 5,
        RESPONSE = 6,
        // Names the client library's files use for the same levels.
        Error = ERROR,
        EXCEPTION = ERROR,
        WARN = WARNING,
        START = INFO,
        INFORMATION = INFO,
        INFORMATIONAL = INFO,
        RestRequest = REQUEST,
        DEBUG = RESPONSE,
        Debug = RESPONSE,
        TRACE = RESPONSE,
        JSON = RESPONSE,
        FileLog = RESPONSE,
        DEBUG_API_RESPONSE = RESPONSE
    }
}
