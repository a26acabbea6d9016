/*
 * Hosts a VBScript engine through the Active Scripting COM interfaces for the ordering view and
 * passes its errors on to the user. Initialize creates the engine and registers this object as its
 * site. It then declares eight global named items, parses the non-deleted stored script functions,
 * connects the engine and runs a warm-up subroutine. When the engine asks for a named item,
 * GetItemInfo returns a scriptable wrapper, and the Set* methods point the cached Current*
 * wrappers at the current customer, employee, order, party and table. Script errors arrive through
 * OnScriptError into _errorInfo, which ShowException or Initialize turn into a message box and
 * then reset.
 */
namespace Pos.Windows.Ordering.Scripting
{
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.Extensions.Logging;
    using Pos.State;
    using Pos.Windows.Ordering.Resources;
    using ComTypes = System.Runtime.InteropServices.ComTypes;

    #region ScriptHost Class
    /// <summary>
    /// The engine calls back into the IActiveScriptSite members below, while the ordering code
    /// drives the host through Initialize, ExecuteScript, the setters and Terminate; ExecuteScript
    /// and PreInitScriptEngine use the engine that Initialize creates.
    /// </summary>
    class ScriptHost : IActiveScriptSite, Pos.Windows.Common.IScriptHost
    {
        #region Fields

        /// <summary>
        /// HRESULT returned to the engine from GetDocVersionString, which this site does not
        /// provide.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);
        /// <summary>
        /// HRESULT returned from GetItemInfo for any name other than the eight items registered in
        /// Initialize.
        /// </summary>
        private const int TYPE_E_ELEMENTNOTFOUND = unchecked((int)0x8002802B);

        private readonly ILogger<ScriptHost> _logger;
        /// <summary>
        /// Both providers are the same OrderingMainView instance, held under two interfaces so
        /// Functions and Functions2 can each receive the one they take.
        /// </summary>
        private readonly IFunctionProvider _functionProvider;
        private readonly IFunctionProvider2 _functionProvider2;

        // ScriptableObjects which can be accessed from Scripts
        private ScriptableCustomer _currentCustomer;
        /// <summary>
        /// Each Current* wrapper is created lazily, by its setter or by GetItemInfo, and is never
        /// reset to null, so the engine and the setters share one instance per name.
        /// </summary>
        private ScriptableEmployee _currentEmployee;
        private ScriptableOrder _currentOrder;
        private ScriptableParty _currentParty;
        private ScriptableTable _currentTable;

        /// <summary>
        /// Filled by OnScriptError when a parse or run fails, then read by ShowException or by
        /// Initialize's error path and set back to null, so details from one failure are not shown
        /// for the next.
        /// </summary>
        private ScriptErrorInfo _errorInfo;

        /// <summary>
        /// Null until Initialize runs; Terminate's cast then yields null and it closes nothing.
        /// </summary>
        private VBScript _scriptEngine;

        /// <summary>
        /// Public and settable from outside; when the COM call in ExecuteScript fails, its type
        /// decides between showing the error and rethrowing, and ExecuteScript clears it afterwards
        /// whatever the outcome.
        /// </summary>
        public Exception LastException { get; set; }

        #endregion Fields

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the ScriptHost class.
        /// </summary>
        internal ScriptHost(OrderingMainView orderingMainView, ILogger<ScriptHost> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            _functionProvider = orderingMainView;
            _functionProvider2 = orderingMainView;
        }

        #endregion Initialization

        #region Methods

        internal void ShowException(string scriptText, Exception exception)
        {
            var errorMessage = new System.Text.StringBuilder();
            if(_errorInfo != null)
            {
                errorMessage.AppendLine(_errorInfo.Description);
                errorMessage.AppendLine("");
                errorMessage.AppendLine(UserMessages.Source + _errorInfo.Source);
                errorMessage.AppendLine(UserMessages.LineOfError + _errorInfo.LineNumber.ToString());
                errorMessage.Append(UserMessages.ColumnOfError + _errorInfo.CharacterPosition.ToString());
                // The source line is added only when it is non-empty; OnScriptError leaves it null
                // when the engine could not supply the text.
                if (_errorInfo.SourceLine != null && _errorInfo.SourceLine != string.Empty)
                {
                    errorMessage.AppendLine("");
                    errorMessage.Append(UserMessages.SourceLine + _errorInfo.SourceLine);
                }
            }
            errorMessage.AppendLine("");
            errorMessage.AppendLine("");
            errorMessage.Append(UserMessages.Script + scriptText);

            // Clearing here keeps stale engine details out of the next failure's message.
            _errorInfo = null;

            string displayedMessage = errorMessage.ToString();
            string loggedMessage = "Script triggered exception: Parameters = '" + scriptText + "' Error = " + displayedMessage;
            // LastException, when set, is preferred over the COMException for the log entry.
            var exceptionToLog = LastException == null ? exception : LastException;
            
            Pos.Windows.PosClientMessageBox.Show(displayedMessage, Pos.Windows.Enums.MessageBoxButtonType.OK, Pos.Windows.Enums.MessageBoxIconType.Error);
            _logger.LogError(exceptionToLog, loggedMessage);
        }

        /// <summary>
        /// Parses and runs scriptText as visible code, without the persistent flag that Initialize
        /// uses for stored functions, so it can call the subroutines those functions define.
        /// </summary>
        public void ExecuteScript(string scriptText)
        {
            try
            {
                var parseWrapper = new ActiveScriptParseWrapper(_scriptEngine);
                ComTypes.EXCEPINFO exceptionInfo;
                object rtn = null;
                // The returned value and exception info are ignored; failure surfaces as a
                // COMException, and the details, when the engine reports them, arrive through
                // OnScriptError.
                parseWrapper.ParseScriptText(
                    scriptText,
                    null,
                    null,
                    null,
                    IntPtr.Zero,
                    0,
                    ScriptText.IsVisible,
                    out rtn,
                    out exceptionInfo);
            }
            catch (COMException ex)
            {
                // No LastException, or a ClientException or ArgumentException, is treated as a
                // script error to show the user; any other exception type is wrapped and rethrown
                // to the caller.
                if (LastException == null || LastException is Pos.Windows.Exceptions.ClientException)
                {
                    ShowException(scriptText, ex);
                }
                else if (LastException is ArgumentException)
                {
                    ShowException(scriptText, ex);
                }
                else
                {
                    // LastException becomes the inner exception, so its type and stack reach the
                    // caller; the finally block still clears the property.
                    throw new Exception("Unhandled script exception", LastException);
                }
            }
            finally
            {
                // Cleared on success, on a shown error and on a rethrow alike, so one script's
                // exception cannot steer the handling of the next.
                LastException = null;
            }
        }

        /// <summary>
        /// Returns false at the first stored function that fails to parse, which leaves the engine
        /// unconnected and skips the warm-up; returns true once all non-deleted functions have
        /// parsed.
        /// </summary>
        internal bool Initialize()
        {
            _scriptEngine = new VBScript();

            var parseWrapper = new ActiveScriptParseWrapper(_scriptEngine);
            // InitNew prepares the new engine before any other call is made on it.
            parseWrapper.InitNew();

            var activeScript = _scriptEngine as IActiveScript;
            // The site is set before the named items are added, because the engine resolves those
            // names by calling GetItemInfo on this site.
            activeScript.SetScriptSite(this);

            // NamedItems for Global Scope, i.e. they can be referenced without qualification
            activeScript.AddNamedItem("Functions", ScriptItem.IsVisible);
            // Each name here must match a branch in GetItemInfo exactly, or the engine receives
            // TYPE_E_ELEMENTNOTFOUND for it.
            activeScript.AddNamedItem("Functions2", ScriptItem.IsVisible);
            activeScript.AddNamedItem("StateManager", ScriptItem.IsVisible);
            activeScript.AddNamedItem("CurrentCustomer", ScriptItem.IsVisible);
            activeScript.AddNamedItem("CurrentEmployee", ScriptItem.IsVisible);
            activeScript.AddNamedItem("CurrentOrder", ScriptItem.IsVisible);
            activeScript.AddNamedItem("CurrentParty", ScriptItem.IsVisible);
            activeScript.AddNamedItem("CurrentTable", ScriptItem.IsVisible);

            object rtn = null;
            ComTypes.EXCEPINFO exceptionInfo;
            // Function bodies come from the client's ScriptFunctions table; deleted entries are
            // skipped, and each remaining body is parsed as visible, persistent code so the
            // subroutines it defines can be called from later scripts.
            foreach (ScriptFunction script in Pos.Windows.PosWindowsClient.ClientInterface.ScriptFunctions.Values)
            {
                if (!script.IsDeleted)
                {
                    try
                    {
                        parseWrapper.ParseScriptText(
                            script.Body,
                            null,
                            null,
                            null,
                            IntPtr.Zero,
                            0,
                            ScriptText.IsVisible | ScriptText.IsPersistent,
                            out rtn,
                            out exceptionInfo);
                    }
                    catch (COMException)
                    {
                        // Reads _errorInfo as OnScriptError filled it during the failed parse and,
                        // unlike ShowException, also includes the SCode and always prints the
                        // source line label.
                        string message = _errorInfo.Description + "\n\n" +
                            UserMessages.Source + _errorInfo.Source + "\n" +
                            UserMessages.LineOfError + _errorInfo.LineNumber.ToString() + "\n" +
                            UserMessages.ColumnOfError + _errorInfo.CharacterPosition.ToString() + "\n" +
                            UserMessages.SCode + _errorInfo.SCode.ToString() + "\n" +
                            UserMessages.SourceLine + _errorInfo.SourceLine + "\n\n" +
                            UserMessages.Script + script.Body;
                        _errorInfo = null;

                        PosClientMessageBox.Show(message);

                        // Functions after the failing one are not parsed.
                        return false;
                    }
                }
            }

            // Connecting comes after every stored function is loaded, so the engine can run code
            // with all of them defined.
            activeScript.SetScriptState(ScriptState.Connected);

            // Runs last so that the warm-up call finds the engine connected and every stored
            // function loaded.
            PreInitScriptEngine(parseWrapper);

            return true;
        }

        /// <summary>
        /// Initialize the script engine
        /// </summary>
        internal void PreInitScriptEngine(ActiveScriptParseWrapper iap)
        {
            try
            {
                // Initialize the script engine up front.
                // If the script were executed after the printing processing started, a problem will occur during
                // printing, and it is necessary to avoid it.
                string preInittScript = "Sub ScriptEngineInit()\n\n  Functions.Sleep 10\n\nEnd Sub";

                object rtn = null;
                ComTypes.EXCEPINFO exceptionInfo;
                // The subroutine is parsed as persistent code and then invoked through
                // ExecuteScript, so a script error goes through the usual message box and log,
                // while any other exception ends in the warning below.
                iap.ParseScriptText(
                    preInittScript,
                        null,
                        null,
                        null,
                        IntPtr.Zero,
                        0,
                        ScriptText.IsVisible | ScriptText.IsPersistent,
                        out rtn,
                        out exceptionInfo);
                ExecuteScript("ScriptEngineInit()");
                _logger.LogInformation("Script engine initialized");
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so Initialize still returns true when the
                // warm-up fails.
                _logger.LogWarning(ex, "Unable to pre-init script engine");
            }
        }

        /// <summary>
        /// A null customer keeps the wrapper, if any, and only clears its target, so scripts that
        /// already hold the wrapper see later customers.
        /// </summary>
        internal void SetCurrentCustomer(Customer customer)
        {
            if (customer == null)
            {
                // With no wrapper yet, a null customer creates nothing; GetItemInfo may still
                // create an empty wrapper later.
                if (_currentCustomer != null)
                {
                    _currentCustomer.CurrentCustomer = null;
                }
                return;
            }

            if (_currentCustomer == null)
            {
                _currentCustomer = new ScriptableCustomer(this);
            }
            _currentCustomer.CurrentCustomer = customer;
        }

        /// <summary>
        /// Like SetCurrentCustomer, a null employee keeps the wrapper and only clears its target.
        /// The other setters below behave the same way.
        /// </summary>
        internal void SetCurrentEmployee(Employee employee)
        {
            // There is no null branch here: a null employee still creates the wrapper if it is
            // missing and then sets its target to null, and the order, party and table setters
            // follow the same pattern.
            if(_currentEmployee == null)
            {
                _currentEmployee = new ScriptableEmployee(this);
            }
            _currentEmployee.CurrentEmployee = employee;
        }

        internal void SetCurrentOrder(Order order)
        {
            if (_currentOrder == null)
            {
                _currentOrder = new ScriptableOrder(this);
            }
            _currentOrder.CurrentOrder = order;
        }

        internal void SetCurrentParty(Party party)
        {
            if(_currentParty == null)
            {
                _currentParty = new ScriptableParty(this);
            }
            _currentParty.CurrentParty = party;
        }

        internal void SetCurrentTable(Table table)
        {
            if(_currentTable == null)
            {
                _currentTable = new ScriptableTable(this);
            }
            _currentTable.CurrentTable = table;
        }

        internal void Terminate()
        {
            // Before Initialize the engine is null, so the cast yields null and nothing is closed.
            IActiveScript activeScript = _scriptEngine as IActiveScript;
            if(activeScript != null)
            {
                activeScript.Close();
            }
        }

        #endregion Methods

        #region IActiveScriptSite Methods

        void IActiveScriptSite.GetDocVersionString(out string version)
        {
            throw new COMException("GetDocVersionString is not supported.", E_NOTIMPL);
        }

        /// <summary>
        /// Resolves a named item registered in Initialize. Functions, Functions2 and StateManager
        /// are built fresh on each call, so any values a ScriptStateManager holds last only as long
        /// as the engine keeps that instance. The Current* items return the cached wrapper and
        /// create it if needed. returnMask is not consulted: an item is always produced, and type
        /// info is written whenever ppti is non-null.
        /// </summary>
        void IActiveScriptSite.GetItemInfo(string name, uint returnMask, out object item, IntPtr ppti)
        {
            if (name == "Functions")
            {
                item = new Functions(_functionProvider, this);
                if (ppti != IntPtr.Zero)
                {
                    // ppti points to the engine's slot for an ITypeInfo, which is filled with type
                    // info generated for the item's runtime type.
                    Marshal.WriteIntPtr(ppti, Marshal.GetITypeInfoForType(item.GetType()));
                }

            }
            else if(name == "Functions2")
            {
                item = new Functions2(_functionProvider2, this);
                if(ppti != IntPtr.Zero)
                {
                    Marshal.WriteIntPtr(ppti, Marshal.GetITypeInfoForType(item.GetType()));
                }
            }
            else if (name == "StateManager")
            {
                item = new ScriptStateManager(this);
                if (ppti != IntPtr.Zero)
                {
                    Marshal.WriteIntPtr(ppti, Marshal.GetITypeInfoForType(item.GetType()));
                }

            }
            else if (name == "CurrentCustomer")
            {
                // Creating the wrapper here as well lets a script reference CurrentCustomer before
                // any customer is set; its target then stays null until SetCurrentCustomer
                // supplies one.
                if(_currentCustomer == null)
                {
                    _currentCustomer = new ScriptableCustomer(this);
                }
                item = _currentCustomer;
                if (ppti != IntPtr.Zero)
                {
                    Marshal.WriteIntPtr(ppti, Marshal.GetITypeInfoForType(item.GetType()));
                }

            }
            else if (name == "CurrentEmployee")
            {
                if(_currentEmployee == null)
                {
                    _currentEmployee = new ScriptableEmployee(this);
                }
                item = _currentEmployee;
                if (ppti != IntPtr.Zero)
                {
                    Marshal.WriteIntPtr(ppti, Marshal.GetITypeInfoForType(item.GetType()));
                }

            }
            else if (name == "CurrentOrder")
            {
                if(_currentOrder == null)
                {
                    _currentOrder = new ScriptableOrder(this);
                }
                item = _currentOrder;
                if (ppti != IntPtr.Zero)
                {
                    Marshal.WriteIntPtr(ppti, Marshal.GetITypeInfoForType(item.GetType()));
                }

            }
            else if (name == "CurrentParty")
            {
                if(_currentParty == null)
                {
                    _currentParty = new ScriptableParty(this);
                }
                item = _currentParty;
                if (ppti != IntPtr.Zero)
                {
                    Marshal.WriteIntPtr(ppti, Marshal.GetITypeInfoForType(item.GetType()));
                }
            }
            else if (name == "CurrentTable")
            {
                if(_currentTable == null)
                {
                    _currentTable = new ScriptableTable(this);
                }
                item = _currentTable;
                if (ppti != IntPtr.Zero)
                {
                    Marshal.WriteIntPtr(ppti, Marshal.GetITypeInfoForType(item.GetType()));
                }
            }
            else
            {
                // An unknown name is reported to the engine as a COM error rather than as a null
                // item.
                throw new COMException(name + " is unknown.", TYPE_E_ELEMENTNOTFOUND);
            }
        }

        void IActiveScriptSite.GetLCID(out int lcid)
        {
            lcid = 0;
        }

        void IActiveScriptSite.OnEnterScript()
        {
        }

        void IActiveScriptSite.OnLeaveScript()
        {
        }

        /// <summary>
        /// Replaces _errorInfo with a fresh record on each error, so only the latest error is kept
        /// until it is shown.
        /// </summary>
        void IActiveScriptSite.OnScriptError(IActiveScriptError scriptError)
        {
            _errorInfo = new ScriptErrorInfo();

            ComTypes.EXCEPINFO exceptionInfo;
            scriptError.GetExceptionInfo(out exceptionInfo);
            _errorInfo.Source = exceptionInfo.bstrSource;
            _errorInfo.Description = exceptionInfo.bstrDescription;
            _errorInfo.SCode = exceptionInfo.scode;

            string text = string.Empty;
            try
            {
                // An E_FAIL from GetSourceLineText is tolerated and leaves SourceLine null; any
                // other COM error is rethrown to the engine before the position is read.
                scriptError.GetSourceLineText(out text);
                _errorInfo.SourceLine = text;
            }
            catch (COMException ex)
            {
                if (ex.ErrorCode != Error.E_FAIL)
                {
                    throw;
                }
            }

            uint context;
            uint line;
            int position;
            scriptError.GetSourcePosition(out context, out line, out position);
            _errorInfo.Context = context;
            _errorInfo.LineNumber = line + 1;
            _errorInfo.CharacterPosition = position + 1;
        }

        void IActiveScriptSite.OnScriptTerminate(object result, ComTypes.EXCEPINFO exceptionInfo)
        {
        }

        void IActiveScriptSite.OnStateChange(ScriptState scriptState)
        {
        }

        #endregion IActiveScriptSite Methods
    }
    #endregion ScriptHost

    #region ScriptErrorInfo Class
    /// <summary>
    /// Record of one engine error as OnScriptError copies it: source, description and SCode from
    /// the exception info, the source context value, the one-based line and column, and the source
    /// line when available.
    /// </summary>
    class ScriptErrorInfo
    {
        #region Properties

        internal int CharacterPosition { get; set; }
        internal uint Context { get; set; }
        internal string Description { get; set; }
        internal uint LineNumber { get; set; }
        internal int SCode { get; set; }
        internal string Source { get; set; }
        internal string SourceLine { get; set; }

        #endregion Properties

        #region Initialization

        public ScriptErrorInfo()
        {
        }

        #endregion Initialization
    }
    #endregion ScriptErrorInfo
}
