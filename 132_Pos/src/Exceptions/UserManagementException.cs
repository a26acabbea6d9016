/*
 * PosException subtype that can be created with or without a message.
 */
namespace Pos.Exceptions
{
    public class UserManagementException : PosException
    {
        #region Construction

        public UserManagementException() { }

        public UserManagementException(string message) : base(message) {}

        #endregion
    }
}
