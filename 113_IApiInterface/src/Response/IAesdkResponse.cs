/*
 * A contract for building responses: a training-mode one from the request, or one from identity
 * and result code.
 */
using UtilityManager;

namespace IApiInterface.Response
{
    #region --- IAesdkResponse ---

    public interface IAesdkResponse
    {
        object BuildTrainingModeResponse(object objRequest);
        object BuildResponse(IdentityData objIdenitity, int intThreadId, string strResponseCode, string strResponseText);
    }

    #endregion
}
