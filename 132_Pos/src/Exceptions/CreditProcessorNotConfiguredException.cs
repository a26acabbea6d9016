/*
 * Derives from PosException and adds nothing but a parameterless constructor.
 */
namespace Pos.Exceptions
{
    public class CreditProcessorNotConfiguredException : PosException
    {
        #region Construction

        public CreditProcessorNotConfiguredException() { }

        #endregion
    }
}
