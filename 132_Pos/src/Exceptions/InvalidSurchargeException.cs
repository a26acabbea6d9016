/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidSurchargeException : PosException
    {
        #region Construction

        public InvalidSurchargeException() { }

        #endregion
    }
}
