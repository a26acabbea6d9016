/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidPrinterException : PosException
    {
        #region Construction

        public InvalidPrinterException() { }

        #endregion
    }
}
