/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class InvalidPettyAccountException : PosException
    {
        #region Construction

        public InvalidPettyAccountException() { }

        #endregion
    }
}
