/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class GiftProcessorNotConfiguredException : PosException
    {
        #region Construction

        public GiftProcessorNotConfiguredException() { }

        #endregion
    }
}
