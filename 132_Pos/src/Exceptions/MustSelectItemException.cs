/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class MustSelectItemException : PosException
    {
        #region Construction

        public MustSelectItemException() {}

        #endregion
    }
}
