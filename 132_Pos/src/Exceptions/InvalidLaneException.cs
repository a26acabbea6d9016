/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InvalidLaneException : PosException
    {
        #region Construction

        public InvalidLaneException() {}

        #endregion
    }
}
