/*
 * Holds the outcome of a connection request, either a Reply or an Exception, behind IAsyncResult.
 * Its interface members are constants: always completed, never synchronous, and with no state and
 * no wait handle. It offers no way to wait and only carries the result.
 */
using System;
using System.Threading;
using Syrator.Foundation.Messages;

namespace Syrator.Foundation.Connections
{
    internal class RequestAsyncResult : IAsyncResult
    {
        #region Private Properties

        private readonly RequestBase _request;

        #endregion//Private Properties

        #region IAsyncResult Properties

        public object AsyncState { get { return null; } }

        public WaitHandle AsyncWaitHandle { get { return null; } }

        public bool CompletedSynchronously { get { return false; } }

        public bool IsCompleted { get { return true; } }

        #endregion//IAsyncResult Properties

        #region Internal Properties

        internal Exception Exception { get; set; }

        internal Reply Reply { get; set; }

        #endregion//Properties

        #region Construction

        internal RequestAsyncResult(RequestBase request)
        {
            _request = request;
        }

        #endregion//Construction
    }
}
