using System;

namespace Pos.Windows.Common
{
    /// <summary>
    /// Runs the button scripts (VBScript) of the ordering screen.
    /// </summary>
    public interface IScriptHost
    {
        /// <summary>
        /// The exception a script function recorded during the last run, if any.
        /// </summary>
        Exception LastException { get; set; }

        void ExecuteScript(string scriptText);
    }
}
