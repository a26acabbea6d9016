// COM Active Scripting declarations (activscp.h) that ScriptHost calls. The engines behind them
// (VBScript) exist on Windows only; elsewhere creating VBScript throws a COMException.
using System;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace Pos.Windows.Ordering.Scripting
{
    /// <summary>
    /// The VBScript engine coclass.
    /// </summary>
    [ComImport, Guid("B54F3741-5B07-11cf-A4B0-00AA004A55E8")]
    internal class VBScript
    {
    }

    /// <summary>
    /// Host callbacks the engine calls once this site is given to IActiveScript.SetScriptSite. With
    /// ComImport and InterfaceIsIUnknown, the declaration order of the methods is the vtable order,
    /// so methods must not be reordered, and none may be added or removed in between.
    /// </summary>
    [ComImport, Guid("DB01A1E3-A42B-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScriptSite
    {
        void GetLCID(out int lcid);

        /// <summary>
        /// Asks the host for the object behind a name registered with AddNamedItem. returnMask
        /// selects what is wanted, and ppti stays a raw pointer so no type information is
        /// marshalled.
        /// </summary>
        void GetItemInfo([MarshalAs(UnmanagedType.LPWStr)] string name, uint returnMask, [MarshalAs(UnmanagedType.IUnknown)] out object item, IntPtr ppti);

        void GetDocVersionString([MarshalAs(UnmanagedType.BStr)] out string version);

        void OnScriptTerminate(object result, ComTypes.EXCEPINFO exceptionInfo);

        void OnStateChange(ScriptState scriptState);

        /// <summary>
        /// Receives the failing script's error object, whose details are read through
        /// IActiveScriptError.
        /// </summary>
        void OnScriptError(IActiveScriptError scriptError);

        void OnEnterScript();

        void OnLeaveScript();
    }

    [ComImport, Guid("EAE1BA61-A4ED-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScriptError
    {
        void GetExceptionInfo(out ComTypes.EXCEPINFO exceptionInfo);

        /// <summary>
        /// sourceContext echoes the cookie passed to ParseScriptText, which lets the host tell
        /// which parsed text failed.
        /// </summary>
        void GetSourcePosition(out uint sourceContext, out uint lineNumber, out int characterPosition);

        void GetSourceLineText([MarshalAs(UnmanagedType.BStr)] out string sourceLine);
    }

    /// <summary>
    /// Main engine interface, with the same vtable order rule as IActiveScriptSite.
    /// </summary>
    [ComImport, Guid("BB1A2AE1-A4F9-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScript
    {
        void SetScriptSite(IActiveScriptSite site);

        /// <summary>
        /// Returns the site as a raw interface pointer for the given interface id instead of a
        /// marshalled object.
        /// </summary>
        void GetScriptSite(ref Guid riid, out IntPtr site);

        void SetScriptState(ScriptState state);

        void GetScriptState(out ScriptState state);

        void Close();

        /// <summary>
        /// Registers a name that scripts can use; the engine later resolves it through the site's
        /// GetItemInfo.
        /// </summary>
        void AddNamedItem([MarshalAs(UnmanagedType.LPWStr)] string name, ScriptItem flags);

        void AddTypeLib(ref Guid typeLib, uint major, uint minor, uint flags);

        /// <summary>
        /// Gives the IDispatch of a named item's script code, through which the host calls script
        /// procedures late bound.
        /// </summary>
        void GetScriptDispatch([MarshalAs(UnmanagedType.LPWStr)] string itemName, [MarshalAs(UnmanagedType.IDispatch)] out object dispatch);

        void GetCurrentScriptThreadID(out uint scriptThreadId);

        void GetScriptThreadID(uint win32ThreadId, out uint scriptThreadId);

        void GetScriptThreadState(uint scriptThreadId, out ScriptThreadState state);

        void InterruptScriptThread(uint scriptThreadId, ref ComTypes.EXCEPINFO exceptionInfo, uint flags);

        void Clone(out IActiveScript script);
    }

    /// <summary>
    /// Parse interface used in 32-bit processes, where the source context cookie is a 32-bit value.
    /// </summary>
    [ComImport, Guid("BB1A2AE2-A4F9-11cf-8F20-00805F2CD064"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScriptParse32
    {
        void InitNew();

        void AddScriptlet([MarshalAs(UnmanagedType.LPWStr)] string defaultName, [MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.LPWStr)] string itemName, [MarshalAs(UnmanagedType.LPWStr)] string subItemName, [MarshalAs(UnmanagedType.LPWStr)] string eventName, [MarshalAs(UnmanagedType.LPWStr)] string delimiter, uint sourceContextCookie, uint startingLineNumber, uint flags, [MarshalAs(UnmanagedType.BStr)] out string name, out ComTypes.EXCEPINFO exceptionInfo);

        void ParseScriptText([MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.LPWStr)] string itemName, [MarshalAs(UnmanagedType.IUnknown)] object context, [MarshalAs(UnmanagedType.LPWStr)] string delimiter, uint sourceContextCookie, uint startingLineNumber, ScriptText flags, out object result, out ComTypes.EXCEPINFO exceptionInfo);
    }

    /// <summary>
    /// The 64-bit counterpart has its own interface id; only the cookie widens to ulong, and
    /// everything else matches the 32-bit form.
    /// </summary>
    [ComImport, Guid("C7EF7658-E1EE-480E-97EA-D52CB4D76D17"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScriptParse64
    {
        void InitNew();

        void AddScriptlet([MarshalAs(UnmanagedType.LPWStr)] string defaultName, [MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.LPWStr)] string itemName, [MarshalAs(UnmanagedType.LPWStr)] string subItemName, [MarshalAs(UnmanagedType.LPWStr)] string eventName, [MarshalAs(UnmanagedType.LPWStr)] string delimiter, ulong sourceContextCookie, uint startingLineNumber, uint flags, [MarshalAs(UnmanagedType.BStr)] out string name, out ComTypes.EXCEPINFO exceptionInfo);

        void ParseScriptText([MarshalAs(UnmanagedType.LPWStr)] string code, [MarshalAs(UnmanagedType.LPWStr)] string itemName, [MarshalAs(UnmanagedType.IUnknown)] object context, [MarshalAs(UnmanagedType.LPWStr)] string delimiter, ulong sourceContextCookie, uint startingLineNumber, ScriptText flags, out object result, out ComTypes.EXCEPINFO exceptionInfo);
    }

    /// <summary>
    /// Parses script text through the 32- or 64-bit IActiveScriptParse of an engine, whichever
    /// this process uses.
    /// </summary>
    internal class ActiveScriptParseWrapper
    {
        /// <summary>
        /// Exactly one of the two is set, chosen once in the constructor; the other stays null and
        /// every method branches on it.
        /// </summary>
        private readonly IActiveScriptParse32 _parse32;
        private readonly IActiveScriptParse64 _parse64;

        /// <summary>
        /// Casting a COM object to a ComImport interface queries the engine for it, and throws
        /// InvalidCastException when the engine lacks that interface.
        /// </summary>
        public ActiveScriptParseWrapper(object engine)
        {
            // IntPtr.Size is 8 only in a 64-bit process, so the chosen interface always matches
            // the process bitness.
            if (IntPtr.Size == 8)
            {
                _parse64 = (IActiveScriptParse64)engine;
            }
            else
            {
                _parse32 = (IActiveScriptParse32)engine;
            }
        }

        public void InitNew()
        {
            if (_parse64 != null)
            {
                _parse64.InitNew();
            }
            else
            {
                _parse32.InitNew();
            }
        }

        /// <summary>
        /// The cookie is narrowed to the parse interface's width: IntPtr 5 becomes 5u in a 32-bit
        /// process and 5ul in a 64-bit one. A negative pointer value such as -1 becomes the
        /// all-ones unsigned value of that width.
        /// </summary>
        public void ParseScriptText(string code, string itemName, object context, string delimiter, IntPtr sourceContextCookie, uint startingLineNumber, ScriptText flags, out object result, out ComTypes.EXCEPINFO exceptionInfo)
        {
            if (_parse64 != null)
            {
                _parse64.ParseScriptText(code, itemName, context, delimiter, (ulong)sourceContextCookie.ToInt64(), startingLineNumber, flags, out result, out exceptionInfo);
            }
            else
            {
                _parse32.ParseScriptText(code, itemName, context, delimiter, (uint)sourceContextCookie.ToInt32(), startingLineNumber, flags, out result, out exceptionInfo);
            }
        }
    }

    /// <summary>
    /// HRESULTs the script host checks.
    /// </summary>
    internal static class Error
    {
        /// <summary>
        /// The literal exceeds int.MaxValue, so unchecked lets it wrap to the negative int that COM
        /// returns as an HRESULT.
        /// </summary>
        public const int E_FAIL = unchecked((int)0x80004005);
    }
}
