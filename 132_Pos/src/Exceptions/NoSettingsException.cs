/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class NoSettingsException : PosException
    {
        #region Construction

        public NoSettingsException() { }

        #endregion
    }
}
