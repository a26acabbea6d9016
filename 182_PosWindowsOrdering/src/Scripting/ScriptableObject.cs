using System;
using System.Runtime.InteropServices;
using System.Windows;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.Scripting
{
    /// <summary>
    /// Acts as a base class for all script-able obejcts.
    /// </summary>
    [ComVisible(true)]
    public class ScriptableObject
    {
        #region --- Members / Properties ---

        private readonly IScriptHost _host;
        protected IScriptHost Host => _host;
        #endregion

        #region --- Constructors ---

        protected ScriptableObject(IScriptHost host)
        {
            _host = host;
        }

        #endregion

        #region --- Methods ---

        /// <summary>
        /// Executes the specified action and records the exception on the host as the LastException if one occurs, then rethrows it.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        protected void ExceptionProtect(Action action)
        {
            try
            {
                // Every scriptable call goes through here, so the host always sees the most recent
                // failure in LastException before the exception is rethrown to the script.
                action();
            }
            catch (Exception ex)
            {
                _host.LastException = ex;
                // The bare throw keeps the original stack trace. Callers never receive their
                // default return values on failure.
                throw;
            }

        }

        #endregion
    }
}
