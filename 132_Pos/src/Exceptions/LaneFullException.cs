/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class LaneFullException : PosException
    {
        #region Construction

        public LaneFullException() { }

        #endregion
    }
}
