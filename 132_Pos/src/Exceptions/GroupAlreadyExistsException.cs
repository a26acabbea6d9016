/*
 * Derives directly from Exception, not PosException, and adds no data.
 */
using System;

namespace Pos.Exceptions
{
    public class GroupAlreadyExistsException : Exception
    {
        #region Construction

        public GroupAlreadyExistsException() { }

        #endregion
    }
}
