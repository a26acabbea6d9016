/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class InvalidReportTypeException : PosException
    {
        #region Construction

        public InvalidReportTypeException() { }

        #endregion
    }
}
