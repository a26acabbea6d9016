/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class LocationNotFoundException : PosException
    {
        #region Construction

        public LocationNotFoundException() { }

        #endregion
    }
}
