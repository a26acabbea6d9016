/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidSectionException : PosException
    {
        #region Construction

        public InvalidSectionException() { }

        #endregion
    }
}
