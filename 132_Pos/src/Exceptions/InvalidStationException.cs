/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InvalidStationException : PosException
    {
        #region Construction

        public InvalidStationException() { }

        #endregion
    }
}
