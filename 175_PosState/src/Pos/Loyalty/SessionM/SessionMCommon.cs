/*
 * Shared string keys for SessionM values stored in an order's additional data.
 */
using Pos.State;

namespace Pos.Loyalty.SessionM
{
    public class SessionMCommon
    {
        public const string SESSIONM_ORDER_USERTITLE = "SessionM_UserTitle";
        public const string SESSIONM_USERID = "SessionM_UserId";
        public const string SESSIONM_ID = "SessionM_ID";
    }
}
