/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class CustomerNotFoundException : PosException
    {
        #region Construction

        public CustomerNotFoundException() { }

        #endregion
    }
}
