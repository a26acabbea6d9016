/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidDestinationForJobException : PosException
    {
        #region Construction

        public InvalidDestinationForJobException() { }

        #endregion
    }
}
