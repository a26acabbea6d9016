/*
 * Declares a check on a response container. When callingMethodName is omitted, the compiler fills
 * in the caller's member name.
 */
using Pos.Loyalty.SessionM.Client;
using System.Runtime.CompilerServices;

namespace Pos.Loyalty.SessionM.Handlers.Response
{
    public interface IWebResponseHandler
    {
        bool IsValidResponse(GeneralResponseContainer response, bool showErrorMessage = true, [CallerMemberName] string callingMethodName = "");
    }
}
