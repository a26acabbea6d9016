/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class FutureOrderIsBeingEditedException : PosException
    {
        #region Construction

        public FutureOrderIsBeingEditedException() { }

        #endregion
    }
}
