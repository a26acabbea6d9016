/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class CustomerDisabledException : PosException
    {
        #region Construction

        public CustomerDisabledException() { }

        #endregion
    }
}
