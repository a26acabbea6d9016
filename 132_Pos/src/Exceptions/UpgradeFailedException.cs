/*
 * PosException subtype that can be created with or without a message.
 */
namespace Pos.Exceptions
{
    public class UpgradeFailedException : PosException
    {
        #region Construction

        public UpgradeFailedException() {}

        public UpgradeFailedException(string message) : base(message) {}

        #endregion
    }
}
