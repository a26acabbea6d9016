/*
 * Read-only outcome of a prepaid-item operation: a result code, a dictionary of result data and,
 * for caught failures, the exception. ResultData is never null: a null argument gives an empty
 * dictionary, and a supplied one is copied into a new Dictionary, so later changes to the caller's
 * bag do not show through.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.PrepaidItems
{
    public class PrepaidItemProcessorResult
    {
        #region Private Variables

        private readonly Exception _error;
        private readonly PrepaidItemProcessorResultCode _resultCode;
        private readonly IDictionary<string, object> _resultData;

        #endregion Private Variables

        #region Public Properties

        public Exception Error
        {
            get { return _error; }
        }

        public PrepaidItemProcessorResultCode ResultCode
        {
            get { return _resultCode; }
        }

        public IDictionary<string, object> ResultData
        {
            get { return _resultData; }
        }

        #endregion Public Properties

        #region Constructors

        public PrepaidItemProcessorResult(PrepaidItemProcessorResultCode resultCode, IDictionary<string, object> resultData = null)
        {
            _resultCode = resultCode;
            if (resultData == null)
            {
                _resultData = new Dictionary<string, object>();
            }
            else
            {
                // The copy uses the default key comparer rather than the source's comparer.
                _resultData = resultData.ToDictionary(i => i.Key, i => i.Value);
            }
        }

        /// <summary>
        /// Used for caught exceptions; the result data is always empty in this form.
        /// </summary>
        public PrepaidItemProcessorResult(PrepaidItemProcessorResultCode resultCode, Exception error)
        {
            _resultCode = resultCode;
            _resultData = new Dictionary<string, object>();
            _error = error;
        }

        #endregion Constructors
    }
}
