/*
 * PosException subtype with only a parameterless constructor and no added data.
 */
namespace Pos.Exceptions
{
    public class QueueAlreadyExistsException : PosException
    {
        #region Construction

        public QueueAlreadyExistsException() { }

        #endregion
    }
}
