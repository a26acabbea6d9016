/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class MasterOfflineException : PosException
    {
        #region Construction

        public MasterOfflineException() { }

        #endregion
    }
}
