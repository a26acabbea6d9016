/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidBusinessDateException : PosException
    {
        #region Construction

        public InvalidBusinessDateException() { }

        #endregion
    }
}
