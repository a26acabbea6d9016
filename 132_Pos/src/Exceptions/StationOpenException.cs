/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class StationOpenException : PosException
    {
        #region Construction

        public StationOpenException() { }
        #endregion
    }
}
