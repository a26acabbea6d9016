/*
 * Gives scripts a name-to-value store: SetValue stores or overwrites a value under a name and
 * GetValue reads it back, with both accesses run inside the base class's ExceptionProtect.
 */
namespace Pos.Windows.Ordering.Scripting
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Pos.Windows.Common;

    [ComVisible(true)]
    public class ScriptStateManager : ScriptableObject
    {
        #region Fields

        private readonly Dictionary<string, object> _state = new Dictionary<string, object>();

        #endregion Fields

        #region Constructors

        internal ScriptStateManager(IScriptHost host)
            : base(host)
        {
        }

        #endregion Constructors

        #region Methods

        public void SetValue(string name, object value)
        {
            ExceptionProtect(delegate()
                {
                    _state[name] = value;
                });
        }

        public object GetValue(string name)
        {
            object value = null;
            ExceptionProtect(delegate()
                {
                    // A missing name leaves value null, so scripts get null rather than an error;
                    // a null name makes the dictionary throw inside ExceptionProtect.
                    _state.TryGetValue(name, out value);
                });
            return value;
        }

        #endregion Methods
    }
}
