/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class StationClosedException : PosException
    {
        #region Construction

        public StationClosedException() { }

        #endregion
    }
}
