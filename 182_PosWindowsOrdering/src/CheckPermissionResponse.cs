/*
 * Pairs the result of a permission check with the login method that approved it; both are set once
 * in the constructor.
 */
using Pos.State.Data;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering
{
    public class CheckPermissionResponse
    {
        public LoginType ApprovalMethod { get; }
        public CheckForPermissionResult Result { get; }

        public CheckPermissionResponse(CheckForPermissionResult result, LoginType approvalMethod)
        {
            Result = result;
            ApprovalMethod = approvalMethod;
        }
    }
}
