/*
 * A contract for turning an incoming request object into an outbound payload, reporting failures
 * through ref parameters.
 */
using UtilityManager;

namespace IApiInterface.Request
{
    #region --- IAesdkRequest ---

    public interface IAesdkRequest
    {
        object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool sendResponseToPos);
    }

    #endregion
}
