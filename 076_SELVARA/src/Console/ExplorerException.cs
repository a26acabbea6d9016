/*
 * An ApplicationException that carries an AppErrors code beside the usual message and inner
 * exception.
 */
using System;

namespace SELVARA.Console
{
    /// <summary>
    /// Summary description for ExplorerException.
    /// </summary>
    [Serializable()]
    public class ExplorerException : ApplicationException
    {
        public ExplorerException()
        {
            // Only this constructor falls back to ERR_GeneralError.
            this.mErrorCode = AppErrors.ERR_GeneralError;
        }

        /// <summary>
        /// The message stays at the base class default.
        /// </summary>
        public ExplorerException( AppErrors errCode )
        {
            this.mErrorCode = errCode;
        }

        public ExplorerException( string errMsg, AppErrors errCode )
            : base( errMsg )
        {
            this.mErrorCode = errCode;
        }

        public ExplorerException( string errMsg, AppErrors errCode, Exception errEx )
            : base( errMsg, errEx )
        {
            this.mErrorCode = errCode;
        }

        public AppErrors ErrorCode
        {
            get
            {
                return mErrorCode;
            }
        }

        /// <summary>
        /// Only the constructors set this, so the code is fixed for the exception's life.
        /// </summary>
        private AppErrors mErrorCode;
    }
}
