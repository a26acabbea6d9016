/*
 * Creates application objects from a short class key. The key is resolved through a flat lookup
 * table of triples into a .NET type name with a version placeholder and a list of candidate
 * assembly names, and the type is then instantiated with Activator. The version text put in place
 * of "##" comes from a configuration file that is read once into the shared ReadXml cache. It is
 * looked up first under "<application>_<class>" and then under "<class>", and a non-empty caller
 * override replaces either. VersionedObject tries several progressively looser type and assembly
 * combinations; on failure it either logs and calls BaseRout.Abend or returns null, depending on
 * doExit. VersionedObjectTypeString runs the same name resolution but only returns the type name
 * string, loading nothing.
 */
using SELVARA.Collection;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text;

namespace SELVARA.Console
{
	/// <summary>
	/// Summary description for CFactory.
	/// </summary>
    public class CFactory
    {

        /// <summary>
        /// Used to retrieve the Application versions from the cfactory.cfg file.
        /// </summary>
        public static HashtableIgnoreCase ReadXml;

        /// <summary>
        /// Guards the one-time load of ReadXml in GetApplicationVersion. It is taken only while the
        /// cache is still null, so after the first load the lookups run without locking.
        /// </summary>
        private static readonly object ReadXmlLock = new object();

        /// <summary>
        ///  This method returns versioned object name for the specified adapter class name.
        /// </summary>
        /// <param name="ClassName">Unversioned adapter class name.</param>
        /// <returns>Versioned adapter name</returns>
        public static string VersionedObjectTypeString(string ClassName)
        {
            // An empty override means the version comes only from the configuration file keys.
            return VersionedObjectTypeString(ClassName, "");
        }

        /// <summary>
        ///  This method returns versioned object name for the specified adapter class name.
        /// </summary>
        /// <param name="ClassName">Unversioned adapter class name.</param>
        /// <param name="OverRideVersion">Override specified version.</param>
        /// <returns>Versioned adapter name</returns>
        public static string VersionedObjectTypeString(string ClassName, string OverRideVersion)
        {
            // The application name is the prefix of the first configuration key tried below.
            string AppName = GetAppName();
            if (AppName == null)
            {
                // Each failure path in this class sets Direct_NodeSysLog before logging and then
                // calls Abend with its own code, 1015 through 1020, so a logged code shows which
                // check failed.
                BaseRout.Direct_NodeSysLog = true;

                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages,
                    "Cannot start the application - Application Name is unknown", Assembly.GetExecutingAssembly().GetName().Version, "");

                BaseRout.Abend(1015, "Getting out (VersionedObjectTypeString 1)...");
            }

            // The lookup order is the application-specific key first, e.g. "Pos_PNSUTF" for
            // application "Pos" and class "PNSUTF", then the bare "PNSUTF" key when that gives "",
            // then a non-empty OverRideVersion, which wins over both. When neither key exists,
            // AppVersion stays "" and the "##" placeholder is simply removed.
            string AppVersion = GetApplicationVersion(AppName + "_" + ClassName);
            if (AppVersion == "") AppVersion = GetApplicationVersion(ClassName);
            if (OverRideVersion != "") AppVersion = OverRideVersion;

            // The class key's index in the triple table, with the type-name pattern at i + 1.
            // Unlike VersionedObject, this method has no fallback search, so an unlisted class
            // goes to the Abend path.
            int i = FindAssembly(ClassName);
            if (i < 0)
            {
                BaseRout.Direct_NodeSysLog = true;

                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages,
                    "Cannot start the " + AppName + "-Undefined Assembly " + ClassName);

                BaseRout.Abend(1016, "Getting out (VersionedObjectTypeString 2)...");
            }
            // Every "##" is replaced with the version, e.g. "PNSUTF.PNSUTF##" with version "5"
            // gives "PNSUTF.PNSUTF5".
            string TempVersion = ClassAssembly[i + 1].Replace("##", AppVersion);


            // The trim handles patterns ending in "_##" when the version is empty:
            // "BinLookUp.BinLookUp_##" becomes "BinLookUp.BinLookUp_" and then
            // "BinLookUp.BinLookUp". The returned name carries no assembly part.
            return TempVersion.TrimEnd('_').TrimEnd('-');
        }

        // Creates a versioned class without constructor arguments.
        public static object VersionedObject(string ClassName)
        {
            // Null arguments select the parameterless-constructor path. The chained overloads then
            // add an empty override and doExit = true, so failures go to Abend rather than
            // returning null.
            return VersionedObject(ClassName, null);
        }

        // Creates a versioned class, asking for it to override to default assembly if versioned type does not exist.
        /// <summary>
        /// Creates a versioned class
        /// </summary>
        public static object VersionedObject(string ClassName, string AssemblyName, bool doDefault)
        {
            // Trying to create versioned first
            object retObject = VersionedObject(ClassName, null, "", false);
            // The versioned attempt above runs with doExit false, so it returns null instead of
            // aborting, and that null is what triggers this fallback.
            if (retObject == null)
            {
                // AssemblyName is concatenated directly in front of ClassName, so it must be a
                // namespace prefix including its trailing dot, e.g. "My.Space." + "Widget" gives
                // "My.Space.Widget". The name is matched ignoring case, and failure gives null
                // rather than an exception.
                System.Type type = System.Type.GetType(AssemblyName + ClassName, false, true);
                // Activator.CreateInstance(type) needs a public parameterless constructor, and any
                // exception it throws is not caught in this method.
                if (type != null)
                    retObject = Activator.CreateInstance(type);
            }
            // Null when the versioned lookup failed and the prefixed name resolved to no type.
            return retObject;
        }

        // Creats a versioned class using the overloaded  CFactory.VersionedObject with the OverRide being blank
        public static object VersionedObject(string ClassName, object[] Arg)
        {
            // Arguments are passed through unchanged, so a null Arg still takes the
            // parameterless-constructor branch further down.
            return VersionedObject(ClassName, Arg, "");
        }

        // Creats a versioned class using the overloaded  CFactory.VersionedObject with doExit set to true.
        public static object VersionedObject(string ClassName, object[] Arg, string OverRideVersion)
        {
            // doExit true makes every failure below log and call Abend instead of returning null.
            return VersionedObject(ClassName, Arg, OverRideVersion, true);
        }

        // Creates a versioned class
        // Param OverRideVersion (overrides the version of the class)
        // Param doExit - if set to false, the method returns null instead of ending the application
        // when the requested class cannot be found or created.
        public static object VersionedObject(string ClassName, object[] Arg, string OverRideVersion, bool doExit)
        {
            // Tracing is turned on per call by a file named "cfactory.debug"; when it is absent,
            // every debug log in this method is skipped.
            bool debugFile = BaseRout.FileExists("cfactory.debug");
            if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Looking for class: " + ClassName + ", overrideVersion: " + OverRideVersion + " with doExit: " + doExit);

            // Same application-name check as VersionedObjectTypeString, but with its own Abend
            // code.
            string AppName = GetAppName();
            if (AppName == null)
            {
                BaseRout.Direct_NodeSysLog = true;

                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages,
                    "Cannot start the application - Application Name is unknown", Assembly.GetExecutingAssembly().GetName().Version, "");

                BaseRout.Abend(1017, "Getting out (VersionedObject 1)...");
            }

            // AppVersion is only applied on the table branch. For a class missing from the table,
            // neither the configured version nor OverRideVersion has any effect, because the type
            // is found by its plain name.
            string AppVersion = GetApplicationVersion(AppName + "_" + ClassName);
            if (AppVersion == "") AppVersion = GetApplicationVersion(ClassName);
            if (OverRideVersion != "") AppVersion = OverRideVersion;

            if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Version to search for: " + AppVersion);

            // A negative index means the key is not in the table, and the method then falls back
            // to name-based lookups instead of a versioned pattern.
            int i = FindAssembly(ClassName);
            string TypeName = "";
            Type AdapterType;
            if (i < 0)
            {
                if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: FindAssembly() for " + ClassName + " returned " + i);
                // The key is tried as a type name as it stands, which only succeeds if it already
                // carries its namespace and the type is in an assembly that Type.GetType searches
                // by default.
                AdapterType = System.Type.GetType(ClassName, false, true);
                if (AdapterType == null)
                {
                    //Check all loaded assemblies, maybe we did not analyze that one
                    AppDomain dom = AppDomain.CurrentDomain;
                    // Only assemblies already loaded into the current AppDomain are scanned.
                    // Nothing is loaded from disk here, so a class whose assembly has not yet been
                    // loaded is not found.
                    Assembly[] ass = dom.GetAssemblies();
                    string lastType = "";

                    if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Searching for " + ClassName + " in all loaded assemblies...");

                    foreach (Assembly a in ass)
                    {
                        // Assemblies are skipped by FullName prefix; "System," excludes the
                        // assembly named exactly System, which "System." does not match.
                        if (a.FullName.StartsWith("System."))
                            continue;
                        if (a.FullName.StartsWith("Microsoft."))
                            continue;
                        if (a.FullName.StartsWith("mscorlib"))
                            continue;
                        if (a.FullName.StartsWith("System,"))
                            continue;
                        if (a.FullName.StartsWith("vshost"))
                            continue;


                        try
                        {
                            // GetTypes throws ReflectionTypeLoadException when some types cannot
                            // load their dependencies. That case is caught below, the whole
                            // assembly is skipped and the scan goes on with the next one; other
                            // exceptions propagate to the caller.
                            Type[] types = a.GetTypes();
                            foreach (Type t in types)
                            {
                                if (t.IsClass)
                                {
                                    // The match is on the simple type name, case-sensitive and for
                                    // classes only. The first match in the first scanned assembly
                                    // wins, in the order GetAssemblies returned them.
                                    if (t.Name == ClassName)
                                    {
                                        // Builds an assembly-qualified name such as
                                        // "Ns.Widget,Lib, Version=..." so that Type.GetType below
                                        // resolves the type from exactly that assembly. Nested
                                        // types print with "+", which Type.GetType accepts.
                                        lastType = t.ToString() + "," + a.FullName;
                                        break;
                                    }
                                }

                            }

                            // The inner break only leaves the type loop, so this check is what
                            // stops scanning further assemblies once a match is found.
                            if (lastType != "")
                            {
                                if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Found fully qualified assembly " + a.FullName);
                                break;
                            }
                        }
                        catch (ReflectionTypeLoadException ex)
                        {

                            // Loader messages, plus the fusion log of any missing-file error, are
                            // gathered only when tracing is on; otherwise the assembly is skipped
                            // silently.
                            if (debugFile)
                            {
                                var sb = new StringBuilder();
                                foreach (Exception exSub in ex.LoaderExceptions)
                                {
                                    sb.AppendLine(exSub.Message);
                                    var exFileNotFound = exSub as System.IO.FileNotFoundException;
                                    if (exFileNotFound != null)
                                    {
                                        if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                                        {
                                            sb.AppendLine("Fusion Log: ");
                                            sb.AppendLine(exFileNotFound.FusionLog);
                                        }
                                    }
                                    sb.AppendLine();
                                }
                                string errorMessage = sb.ToString();
                                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, errorMessage);
                            }
                        }
                    }
                    // If no assembly matched, lastType is still "" at this point.
                    AdapterType = System.Type.GetType(lastType, false, true);
                    if (AdapterType == null)
                    {
                        // With doExit false, the caller gets null and no Abend happens.
                        if (doExit)
                        {
                            BaseRout.Direct_NodeSysLog = true;

                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages,
                                "Cannot start the " + AppName + "-Undefined Assemby " + ClassName);

                            BaseRout.Abend(1018, "Getting out (VersionedObject 2)...");
                        }
                        if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Type.GetType(fullQualified=" + lastType + ") returned null, quit and return null.");

                        return null;
                    }
                }
            }
            else
            {
                if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: FindAssembly() for " + ClassName + " returned " + i);
                // Same placeholder substitution and trimming as VersionedObjectTypeString. Because
                // the name has no assembly part, the GetType on the next line only finds types in
                // assemblies searched by default.
                TypeName = ClassAssembly[i + 1].Replace("##", AppVersion);
                TypeName = TypeName.TrimEnd('_').TrimEnd('-');
                AdapterType = System.Type.GetType(TypeName, false, true);
            }

            // On the unlisted-class branch AdapterType is non-null by this point, since the null
            // cases returned above. That means this block, which reads ClassAssembly[i + 2], is
            // only reached when FindAssembly found the key.
            if (AdapterType == null)
            {
                if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Type.GetType() returned null, trying a different way...");

                // The third element of the triple lists candidate assemblies in order, e.g.
                // "FipayPin,FPv5,FPv6" gives three attempts. Names may contain spaces, as in
                // "FipayPin Common".
                string[] AssemblyIdx = ClassAssembly[i + 2].Split(',');
                foreach (string assemblyname in AssemblyIdx)
                {
                    string taq = TypeName + "," + assemblyname;

                    // "_v1" is appended to the assembly part, not to the type. For
                    // "PNSUTF.PNSUTF5" and "FipayPin", the attempts are
                    // "PNSUTF.PNSUTF5,FipayPin_v1" and then "PNSUTF.PNSUTF5,FipayPin", and the
                    // first one that resolves ends the loop.
                    AdapterType = System.Type.GetType(taq + "_v1", false, true);
                    if (AdapterType != null)
                    {
                        break;
                    }

                    AdapterType = System.Type.GetType(taq, false, true);
                    if (AdapterType != null)
                    {
                        break;
                    }
                }

                if (AdapterType == null)
                {
                    if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Type.GetType() returned null again, trying a different way...");
                    // Next, the class key itself is tried as the assembly name, e.g.
                    // "PNSUTF.PNSUTF5,PNSUTF".
                    AdapterType = System.Type.GetType(TypeName + "," + ClassName, false, true);
                    //Try to switch to other versions
                    if (AppDomain.CurrentDomain != null && AdapterType == null)
                    {
                        // The domain's FriendlyName with ".vshost.exe" and ".exe" removed is tried
                        // as the assembly name, e.g. "Host.exe" becomes "Host".
                        string applicationName = AppDomain.CurrentDomain.FriendlyName.Replace(".vshost.exe", "").Replace(".exe", "");
                        try
                        {
                            AdapterType = System.Type.GetType(TypeName + "," + applicationName, false, true);
                            // For a name ending in "x" in any case, two specific names map to
                            // fixed alternates and any other drops its last letter, e.g. "Hostx"
                            // is retried as "Host".
                            if (AdapterType == null && applicationName.EndsWith("x", StringComparison.CurrentCultureIgnoreCase))
                            {
                                string altName = applicationName.ToLower() == "fipcredx" ? "fipcred3" : applicationName.ToLower() == "tcpcomnx" ? "tcpcomn3" : applicationName.Substring(0, applicationName.Length - 1);
                                AdapterType = System.Type.GetType(TypeName + "," + altName, false, true);
                            }

                        }
                        catch (Exception ex)
                        {
                            // When that lookup fails or throws, a few executable names are mapped to
                            // alternate assembly names, and any other name ending in "x" retries
                            // without that letter; if all still fail the original exception is
                            // rethrown.
                            if (applicationName.ToLower() == "fipcredx")
                            {
                                applicationName = "fipcred3";
                                AdapterType = System.Type.GetType(TypeName + "," + applicationName, false, true);

                            }
                            else if (applicationName.ToLower() == "tcpcomnx")
                            {
                                applicationName = "tcpcomn3";
                                AdapterType = System.Type.GetType(TypeName + "," + applicationName, false, true);

                            }
                            else if (applicationName.EndsWith("x", StringComparison.CurrentCultureIgnoreCase))
                            {
                                applicationName = applicationName.Substring(0, applicationName.Length - 1);
                                AdapterType = System.Type.GetType(TypeName + "," + applicationName, false, true);

                            }
                            if (AdapterType == null)
                            {
                                throw ex;
                            }
                        }

                    }
                    // Reached when every candidate failed. With doExit the result is Abend 1019;
                    // otherwise the method returns null after tracing the last TypeName tried.
                    if (AdapterType == null)
                    {
                        if (doExit)
                        {
                            BaseRout.Direct_NodeSysLog = true;

                            BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages,
                               "Cannot start the " + AppName + "-Undefined Type " + ClassName);

                            BaseRout.Abend(1019, "Getting out (VersionedObject 3)...");
                        }

                        if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Type.GetType(TypeName=" + TypeName + ") returned null, quit and return null.");
                        return null;
                    }
                }
            }

            try
            {
                // A null Arg uses the public parameterless constructor. A non-null Arg lets
                // Activator pick the constructor whose parameters match the argument types.
                if (Arg == null)
                {
                    if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Before Activator.CreateInstance(AdapterType)");
                    object ro = Activator.CreateInstance(AdapterType);
                    if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: After Activator.CreateInstance(AdapterType)");
                    return ro;
                }

                if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Before Activator.CreateInstance(AdapterType, Arg)");
                object rin = Activator.CreateInstance(AdapterType, Arg);
                if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: After Activator.CreateInstance(AdapterType, Arg)");
                return rin;
            }
            catch (Exception ex)
            {

                // Any activation failure lands here, including a missing matching constructor or
                // an exception thrown by the constructor. With doExit it is logged in full and
                // passed to Abend 1020; otherwise it is traced and null is returned.
                if (doExit)
                {
                    BaseRout.Direct_NodeSysLog = true;
                    BaseRout.LogException(ex, "Activation Error");

                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages,
                   "Cannot start the " + AppName + "-Activator Error ", Assembly.GetExecutingAssembly().GetName().Version, "");

                    BaseRout.Abend(1020, "Getting out (VersionedObject 4)...", ex);
                }

                if (debugFile) BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "CFactory.VersionedObject Debug: Exception during Activator.CreateInstance(): " + ex);

                return null;
            }
        }


        /// <summary>
        /// Derives the application name from the entry assembly's file. For example, "C:\Apps\Pos
        /// Host.vshost.exe" gives "Pos Host.vshost", then "Pos Host" without ".vshost", then "Pos",
        /// cut at the first space.
        /// </summary>
        public static string GetAppName()
        {
            // Without an entry assembly the result is an empty string, not null.
            if (Assembly.GetEntryAssembly() == null)
                return "";

            string strLocation = Assembly.GetEntryAssembly().Location;
            // Trailing backslashes and embedded quotes are stripped before the file name is taken,
            // so a quoted or slash-terminated location still yields the bare name.
            strLocation = Path.GetFileNameWithoutExtension(strLocation.TrimEnd('\\').Replace("\"", "")).Replace(".vshost", "");
            if (strLocation.IndexOf(' ') >= 0)
            {
                return strLocation.Substring(0, strLocation.IndexOf(' '));
            }


            return strLocation;
        }

        /// <summary>
        /// Returns the configured version text for a key, or "" when the key is absent. The
        /// configuration file is read on the first call only.
        /// </summary>
        public static string GetApplicationVersion(string XMLKey)
        {
            string Xml_AppVersion = "";

            // Double-checked loading: the outer test avoids locking on every call, and the inner
            // test stops a thread that waited on the lock from loading the file a second time.
            if (ReadXml == null)
            {
                lock (ReadXmlLock)
                {
                    if (ReadXml == null)
                    {
                        // The table is filled in a local and assigned to ReadXml only after
                        // GetFromDiskXML returns, so ReadXml is never set to a table that is still
                        // being filled.
                        HashtableIgnoreCase readXml = new HashtableIgnoreCase();

                        // "CFactory.Cfg" is preferred when it exists, otherwise the lower-case
                        // name is used. Both are relative paths, resolved against the process's
                        // current directory.
                        readXml.GetFromDiskXML(
                            File.Exists("CFactory.Cfg") ? "CFactory.Cfg" : "cfactory.cfg");

                        ReadXml = readXml;
                    }
                }

            }
            // The key is lower-cased for the ContainsKey test, while GetString receives the key as
            // passed. Once loaded, the cache is not re-read unless ReadXml is set back to null.
            if (ReadXml.ContainsKey(XMLKey.ToLower()))
            {
                Xml_AppVersion = ReadXml.GetString(XMLKey);
            }

            return Xml_AppVersion;
        }

        // Returns the index into the ClassAssembly array of strings for a specified class name.
        static private int FindAssembly(string ClassName)
        {
            // Steps by three so only key slots are compared. Equals is an exact, case-sensitive
            // match, and the first matching triple wins, so when a key appears in more than one
            // triple only the first one's pattern and assembly list are used. Returns -1 when
            // absent.
            for (int i = 0; i < ClassAssembly.Length; i += 3)
            {
                if (ClassAssembly[i].Equals(ClassName))
                    return i;
            }

            return -1;
        }

        public static bool IsFactoryControlled(string ClassName)
        {
            // Uses the same exact, case-sensitive match as FindAssembly, so a key in different
            // case counts as not controlled.
            int i = FindAssembly(ClassName);
            if (i >= 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// A flat array of triples: class key, type-name pattern with "##" for the version, and a
        /// comma-separated list of assembly names. Its length must stay a multiple of three,
        /// because FindAssembly and its callers read positions i + 1 and i + 2. A "+" in a pattern
        /// names a nested type, and a "_" before "##" is trimmed away when the version is empty.
        /// </summary>
        static string[] ClassAssembly =
		{
		"iso_Decoder","SELVARA.Console.iso_Decoder##","SELVARAConsole",
		"DecoderMaskClass","SELVARA.Rts.DecoderMask.DecoderMaskClass##","rts_lib_mono,rts_lib",
		"GPSDPN","GPSDPN.GPSDPN##","FipayPin",
		"DESDPN","DESDPN.DESDPN##","FipayPin",
        "FipayRte_Main","SELVARA.Rts.ApplicationService.FipayRte_Main##","Fipayrte",
        "FipayPin","FipayPin.FipayPin##","FipayPin,FPv5,FPv6",
        "CERTGY","CERTGY.CERTGY##","FipayPin",
		"TDBDPN","TDBDPN.TDBDPN##","FipayPin",
		"MONDPN","MONDPN.MONDPN##","FipayPin",
		"MPSDPN","MPSDPN.MPSDPN##","FipayPin",
		"MPSCRD","MPSCRD.MPSCRD##","FipayPin",
		"PNSUTF","PNSUTF.PNSUTF##","FipayPin",
		"TD_Bank_ISO_Interface","TD_Bank_ISO_Interface.TD_Bank_ISO_Interface##","TDBISO",	
		"AMXCRD","AMXCRD.AMXCRD##","FipayPin",
		"PSACRD","PSACRD.PSACRD##","FipayPin",
		"PNSUTF","PNSUTF.PNSUTF##","FipayPin",
		"DialPad","DialPadn.DialPad##","FipayPinCsp,DialPadLib",
        "FIPAYPIN_PINPAD_K23EMV_MODULE","FipayPin_Common.FIPAYPIN_PINPAD_K23EMV_MODULE##","FipayPin Common,FipayCommon",
        "FIPAYPIN_PINPAD_K23_MODULE","FipayPin_Common.FIPAYPIN_PINPAD_K23_MODULE##","FipayPin Common,FipayCommon",
		"FIPAYPIN_PINPAD_E1200_MODULE","FipayPin_Common.FIPAYPIN_PINPAD_E1200_MODULE##","FipayPin Common,FipayCommon",
        "FIPAYPIN_PINPAD_RBA_MODULE","FipayPin_Common.FIPAYPIN_PINPAD_RBA_MODULE##","FipayPin Common,FipayCommon",
        "FIPAYEPS_CRIND_NON_FIPAYEPS_MODULE","FipayPin_Common.FIPAYEPS_CRIND_NON_FIPAYEPS_MODULE##","FipayPin Common,FipayCommon",
        "Setup_PAP","FiPay_Eps.Setup_PAP##","FipayEps",
        "Setup_OPT","FiPay_Eps.Setup_OPT##","FipayEps",
        "RBSCRD","RBSLynk_RBSCRD.RBSCRD_##","FipayPin",
        "LoadConfigData", "SELVARA.Rts.ConfigData.LoadConfigData##", "rts_lib,rts_lib_mono",
        "fipcred3","fipcred3.fipcred3##","FipayPin",
        "reflserv","reflserv.reflserv##","FipayPin",
		"rtsexpd3","rtsexpd3.rtsexpd3##","FipayPin",
		"PathFinderCommands","rtsexpd3.PathFinderCommands##","rtsexpd3",
		"SDCONV","CndBankServ.SDCONV##","sd_convert",
		"FDMS_North","FDMS_North.FDMS_North##","FipayPin",
		"pap_auth_hosts_husky","FiPay_Eps.pap_auth_hosts_husky##","FipayEps",
		"pap_auth_hosts_husky_kiosk","FiPay_Eps.pap_auth_hosts_husky_kiosk##","FipayEps",
		"pap_auth_hosts_fipay_kiosk","FiPay_Eps.pap_auth_hosts_fipay_kiosk##","FipayEps",
		"pap_auth_hosts_fipay","FiPay_Eps.pap_auth_hosts_fipay##","FipayEps",
		"pap_auth_hosts_retalix","FiPay_Eps.pap_auth_hosts_retalix##","FipayEps",
		"ERNEX","Ernex_RNXCRD.ERNEX##","FipayPin",
		"DMKGCD","ProfitPoint_DMKGCD.DMKGCD##","FipayPin",
		"SVSGCD","svsgcd_store_value_systems.svsgcd_store_value_systems_##","FipayPin",
		"ADSCRD","Alliance_Data_Systems.Alliance_Data_Systems_##","FipayPin",
		"FDMS_North","FDMS_North.FDMS_North##","FDNCRD",	
		"ADSQUK","ADSQUK_namespace.ADSQUK_bank_interface##","FipayPin",
		"ADSJSN","ADSJSN.ADSJSN##","FipayPin",
		"ADSJQC","ADSJQC.ADSJQC##","FipayPin",
		"PPLQUK","PPLQUK_namespace.PPLQUK_bank_interface##","PPLQUK",	
		"NCLQUK","NCLQUK.NCLQUK_bank_interface##","PPLQUK",	
		"BAMCRD","Bank_Of_America_MultiLink_systems.Bank_Of_America_MultiLink_systems_##","BAMCRD",
		"Value_Link_GiftCard","Value_Link_GiftCard.Value_Link_GiftCard##","FipayPin",
		"Valutec_GiftCard","Valutec_GiftCard.Valutec_GiftCard##","FipayPin",
		"Valutec_GiftCard_Soap","Valutec_GiftCard_Soap.Valutec_GiftCard_Soap##","FipayPin",
		"AJBFEP","AJBFEP_Module.AJBFEP_##","AJBFEP",
		"SELVARACheck","SELVARACheck_Module.SELVARACheck_##","SELVARACheck",
		"FipayPin_EFT","FipayPin_EFT.FipayPin_EFT##","FipayPin",
		"csmtrans","CSM_Trans.csmtrans##","CSM_Server",		
		"GPSDPNCR","GPSDPN.GPSDPNCR##","FipayPin",
		"FuelConsole","EPSConsole.FuelConsole##","POS_Fuel_Console",
		"FuelConsole","EPSConsole.FuelConsole##","Fuel_Console",
		"CBORD_Gold_Campus_Cards","CBORD_Gold_Campus_Cards.CBORD_Gold_Campus_Cards##","CBORD_Gold_Campus_Cards",
		"CBORD_Odyssey_Campus_Cards","CBORD_Odyssey_Campus_Cards.CBORD_Odyssey_Campus_Cards##","CBORD_Odyssey_Campus_Cards",
		"TeleCheck_ECA_Interface","TeleCheck_ECA_Interface.TeleCheck_ECA_Interface##","FipayPin",
		"TeleCheck_ECA_Interface","TeleCheck_ECA_Interface.TeleCheck_ECA_Interface##","TeleCheck_ECA_Interface",
		"FipPas","Fipay_PassThru.Fipay_PassThru##","FipayPin",
		"FipPas","Fipay_PassThru.Fipay_PassThru##","FipPas",
		"GPSTEX","GPSTEX.GPSTEX##","FipayPin",
		"FDNEDC","FDMS_North_Dial.FDMS_North_Dial##","FipayPin",
		"Value_Link_GiftCard","Value_Link_GiftCard.Value_Link_GiftCard##","Value_Link_GiftCard",
		"TSYSCR","TSYSCR.TSYSCR##","FipayPin",
		"DCVCRD","DCVCRD.DCVCRD##","DCVCRD",
		"FDSCRD_BankBatch","CndBankServ.FDSCRD_BankBatch_##","sd_convert",
		"FDNEDC_BankBatch","CndBankServ.FDNEDC_BankBatch_##","sd_convert",
		"FDSDEB","FDMS_Debit_Interface.FDMS_Debit_Interface_##","FDSDEB",	
		"BINLKUP","BinLookUp.BinLookUp_##","BinLookUp",	
		"CIS_FleetCard","CIS_FleetCard.CISFleet_Replication_##","CIS_FleetCard",	
		"IFC_FleetCard","CIS_FleetCard.IFC_FleetCard_##","IFC_FleetCard",	
		"CSMAPP","CSM_Trans.CSMAPP##","CSM_Server",
		"BAMCRD_Store_BankBatch","CndBankServ.BAMCRD_Store_BankBatch_##","sd_convert",
		"AMX3RD_Store_BankBatch","CndBankServ.AMX3RD_Store_BankBatch_##","sd_convert",
		"FDSCRD_Store_BankBatch","CndBankServ.FDSCRD_Store_BankBatch_##","sd_convert",
		"FDNCRD_Store_BankBatch","CndBankServ.FDNCRD_Store_BankBatch_##","sd_convert",
		"HSBCUK_Store_BankBatch","CndBankServ.HSBCUK_Store_BankBatch_##","sd_convert",
		"WEXCRD_Store_BankBatch","CndBankServ.WEXCRD_Store_BankBatch_##","sd_convert",
		"GCF225_Store_BankBatch","CndBankServ.GCF225_Store_BankBatch_##","sd_convert",
		"CSMConvert","CSM_Server.CSMConvert##","CSMConvert",
		"REVTRAN","SELVARA.Rts.ApplicationService.reversal_handler##","Reversal Handler",
		"DCVCRD_BankBatch","CndBankServ.DCVCRD_BankBatch_##","sd_convert",
		"DESDPN","DESDPN.DESDPN##","FipayPin",
		"UnknownMessageHandler","UnknownMessageHandler.UnknownMessageHandler##","FipayPin",
		"Tokenization","CSMPOS.Tokenizer+Tokenization##","CSMPOS",
		"Fraud","FraudLib.Fraud+FraudOnline##","FraudLib",
		"CERECC","Certegy_DirectLink_Intercace_SpecificationV5.Certegy_DirectLink_Intercace_SpecificationV5##","FipayPin",
		"CERECC","Certegy_DirectLink_Intercace_SpecificationV5.Certegy_DirectLink_Intercace_SpecificationV5##","CERECC",
		"CheckSDup","checksdup.CheckSDup_##","SettleC",
		"Fipay_PassThru_US","Fipay_PassThru.Fipay_PassThru_US##","FipayPin",
		"BulkInjector","SELVARA_Bulk_Transaction_Injector.ABJ##","ABJ",
		"PTAHCD","PTAHCD.PTAHCD##","FipayPin",
		"Visa_Interface","Visa_Interface.Visa_Interface##","VAPCRD",
		"CFNCRD","CFNCRD.CFNCRD##","FipayPin",
		"UFACRD","UFACRD.UFACRD##","FipayPin",
		"BatchTotalsByCardType","CndBankServ.BatchTotalsByCardType_##","sd_convert",
		"HSBCRD","HSBCRD.HSBCRD##","HSBCRD",
		"PTAHCS","PTAHCS.PTAHCS##","FipayPin",
		"SXPAY","SXPAY.SXPAY##","SXPAY",
		"CsmPass","FipayPinCsmPass.CsmPass_##","FipayPin",
		"HSBCRD_BankBatch","CndBankServ.HSBCRD_BankBatch_##","sd_convert",
		"BNCCRD","BNCCRD.BNCCRD##","BNCCRD",
		"SEARCR","SEARCR.SEARCR##","SEARCR",
		"DRFTSPDH","DRAFT_SPDH.DRFTSPDH##","DRFTSPDH",
		"DRFTHISO","HisoConvertor.DraftHisoCon##","DRFTHISO",
		"FDMS_BUYPASS","FDMS_BUYPASS.FDMS_BUYPASS##","FipayPin",
		"FDMS_BUYPASS","FDMS_BUYPASS.FDMS_BUYPASS##","FDMS_BUYPASS",
		"recon_Bamcrd_T06_BankBatch","CndBankServ.recon_Bamcrd_T06_BankBatch_##","sd_convert",
		"recon_TELCHK_FUNDING_BankBatch","CndBankServ.recon_Telchk_Funding_BankBatch_##","sd_convert",
		"recon_AMXCRD_EPTRN_BankBatch","CndBankServ.recon_AMXCRD_EPTRN_BankBatch_##","sd_convert",
		"recon_MPSCRD_EMAF_BankBatch","CndBankServ.recon_MPSCRD_EMAF_BankBatch_##","sd_convert",
		"recon_PNSISO_DFR_BankBatch","CndBankServ.recon_PNSISO_DFR_BankBatch_##","sd_convert",
		"recon_WEXCRD_DAILYRECON_BankBatch","CndBankServ.recon_WEXCRD_DAILYRECON_BankBatch_##","sd_convert",
		"recon_WEXCRD_TICKETREQUEST_BankBatch","CndBankServ.recon_WEXCRD_TICKETREQUEST_BankBatch_##","sd_convert",
		"recon_FDNCRD_DFM_BankBatch","CndBankServ.recon_FDNCRD_DFM_BankBatch_##","sd_convert",
		"SELVARAReCrypt","SELVARAReEncryption.SELVARAReCrypt##","SELVARAReCrypt",
		"DYNFEP","Dynamic_Fep.DYNFEP_##","Dynamic_Fep",
		"DYNBANK","Dynamic_Fep.DYNBANK_##","Dynamic_Fep",
		"GCFCRD","GCFCRD.GCFCRD##","GCFCRD",
		"UFAPRC","UFAPRC.UFAPRC##","FipayPin",
		"TCHDPN","TCHDPN.TCHDPN##","FipayPin",
		"TCHKCD","TCHKCD.TCHKCD##","FipayPin",
		"EFSCRD","EFSCRD.EFSCRD##","FipayPin",
		"FDMIAU","FDMI_Australia.FDMI_Australia##","FipayPin",
		"EMV_CARD_APP_LIST_GILBARCO","FipayPin_Common.EMV_CARD_APP_LIST_GILBARCO##","FipayEps",
		"Fipay_PassThru_EMV","Fipay_PassThru.Fipay_PassThru_EMV##","FipayPin",
		"HSBCQC","HSBCQC.HSBCQC##","HSBCQC",
		"PAYPAL","PAYPAL.PAYPAL##","PAYPAL",
		"RRMLoader","AJBRRM.RRMLoader##","RRMLoader",
		"BinLookUp","BinLookUp.BinLookUp_##","FipayPin",
		"EMVAPC","Dynamic_Fep.EMVAPC##","Dynamic_Fep",
		"BARCLY","BARCLY.BARCLY##","FipayPin",
		"RRMServer","AJBRRM.RRMServer##","RRMServer",
		"COMDPN","COMDPN.COMDPN##","FipayPin",
		"USBCRD","USBCRD.USBCRD##","FipayPin",
		"MULSER","MULSER.MULSER##","FipayPin",
		"FipCrypt","fipcred3.FIPCRYPT_##","FipayPin",        
		"FipToken","fipcred3.FIPTOKEN_##","FipayPin",
		"LOYONE","Dynamic_Fep.LOYONE##","Dynamic_Fep",
		"PNSISO","Dynamic_Fep.PNSISO##","Dynamic_Fep",
		"AMXCRD_BankBatch","CndBankServ.AMXCRD_BankBatch_##","sd_convert",
		"FDNCRD_BankBatch","CndBankServ.FDNCRD_BankBatch_##","sd_convert",
		"EMV_Base","FiPay_Eps.EMV_Base##","FipayEps",
		"CombineLog","combineLogs.CombineLog##","combinelogs",
		"MPSCRD_Store_BankBatch","CndBankServ.MPSCRD_Store_BankBatch_##","sd_convert",
		"MPSCRD_BankBatch","CndBankServ.MPSCRD_BankBatch_##","sd_convert",
		"Fleet_Base","FiPay_Eps.Fleet_Base##","FipayEps",        
		"WI_CARD_DATA","NBSCRD.WI_CARD_DATA##","FipayPin",
		"FM_CARD_DATA","NBSCRD.FM_CARD_DATA##","FipayPin",
		"NBSCRD","NBSCRD.NBSCRD##","FipayPin",
		"Valutec_GiftCard_Soap","Valutec_GiftCard_Soap.Valutec_GiftCard_Soap##","FipayPin",
		"PRESOL","presolution_bank_interface.presolution_bank_interface##","PRESOL",
		"FIPAYPIN_PINPAD_LCK23EMV_MODULE","FipayPin_Common.FIPAYPIN_PINPAD_LCK23EMV_MODULE##","FipayPin Common,FipayCommon",
		"INCISO","INCOMM_ISO.InComm_ISO_Bank_Interface##","INCISO",
		"CTIQUK","CTIQUK.CTIQUK##","CTIQUK",
		"FDMS_South","FDMS_South.FDMS_South##","FDSCRD",	
		"BulkDupChecker","checksdup.BulkDupChecker_##","SettleC",
		"SettlementFileProc","SettleGW.SettlementFileProc##","SettleGW",
		"Loyalty","EPSConsole.Loyalty##","POS_Fuel_Console",
        "Loyalty","EPSConsole.Loyalty##","Fuel_Console",
		"FIPPAS_BankBatch","CndBankServ.FIPPAS_BankBatch_##","sd_convert",
		"FIPServer","LoadLogs.FIPServer##","LoadLogs",
		"PNSISO_Store_BankBatch","CndBankServ.PNSISO_Store_BankBatch_##","sd_convert",
		"CITI_Mon_Tape_Deposit_Store_BankBatch","CndBankServ.CITI_Mon_Tape_Deposit_Store_BankBatch_##","sd_convert",
		"recon_AMX3RD_CBNOT_BankBatch","CndBankServ.recon_AMX3RD_CBNOT_BankBatch_##","sd_convert",
		"PNSISO_BankBatch","CndBankServ.PNSISO_BankBatch_##","sd_convert",
		"CITI_Mon_Tape_Deposit_BankBatch","CndBankServ.CITI_Mon_Tape_Deposit_BankBatch_##","sd_convert",
		"PSACRD_BankBatch","CndBankServ.PSACRD_BankBatch_##","sd_convert",
		"PSACRD_Store_BankBatch","CndBankServ.PSACRD_Store_BankBatch_##","sd_convert",
		"SELVARAStateManager","SELVARA.StateManager.SELVARAStateManager##","SELVARAStateManager",
		"ATLCRD","ATLCRD.ATLCRD##","FipayPin",
		"fpos_to_spot_start","fpos_to_spot.fpos_to_spot_start##","Fpos_To_Spot",
		"recon_BYPCRD_BankBatch","CndBankServ.recon_BYPCRD_BankBatch_##","sd_convert",
		"FDRCRD_BankBatch","CndBankServ.FDRCRD_BankBatch_##","sd_convert",
		"FDRCRD_TPTRANIP_Store_BankBatch","CndBankServ.FDRCRD_TPTRANIP_Store_BankBatch_##","sd_convert",
		"BlackHawk_Network","BHNGCD.BlackHawk_Network_##","BHNGCD",
		"Mobile_WebService","Mobile_WebService.Mobile_WebService##","Mobile_WebService",
		"ADSCRD_BankBatch","CndBankServ.ADSCRD_BankBatch_##","sd_convert",
		"WEXCRD_BankBatch","CndBankServ.WEXCRD_BankBatch_##","sd_convert",
		"ADSCRD_Store_BankBatch","CndBankServ.ADSCRD_Store_BankBatch_##","sd_convert",
		"HSBCUK","Dynamic_Fep.HSBCUK##","Dynamic_Fep",
		"AMEXUK","Dynamic_Fep.AMEXUK##","Dynamic_Fep",
		"FLTCRD","FLTCRD.FLTCRD##","FipayPin",
		"AtallaHSM","AJBHSM.AtallaHSM##","rts_lib_mono,rts_lib",        
		"ThalesHSM","AJBHSM.ThalesHSM##","rts_lib_mono,rts_lib",        
		"SafeNetHSM","AJBHSM.SafeNetHSM##","rts_lib_mono,rts_lib",        
		"WebServiceInvoker","DynamicWeb.WebServiceInvoker_##","DynamicWeb",
		"FormAgent","FipayPin_Common.FormAgent##","FipayPin Common,FipayCommon",
		"FEPSSI","Dynamic_Fep.FEPSSI##","Dynamic_Fep",
		"SAFTRAN","SAFTRAN.SAFTRAN##","SAFTran",
		"PTACRD","PTACRD.PTACRD##","PTACRD",
		"E2EEKeyMgr","E2EEKeyMgr.E2EEKeyMgr##","E2EEKeyMgr",		
		"FDMS_North_Canada","FDMS_North_Canada.FDMS_North_Canada##","FDNCND",
		"TokenMap","FipayPin.TokenMap##","FipayPin",
		"FepTKM","FepTKM.FepTKM##","FepTKM",
		"LoyaltyAdapter","Fipay_Eps.LoyaltyAdapter##","FipayEps",    
		"Velocity_Check_Handling","SELVARA.Rts.PrgTemplate.Velocity_Check_Handling_##","rts_lib,rts_lib_mono",
		"MacCalculator","FipayPin.MacCalculator_##","FipayPin Common,FipayCommon",
		"CSMPreloadToken","CSMPreload.CSMPreloadToken##","CSMPreload",
		"LoadHostEMV","FipayPin.LoadHostEMV_##","FipayPin",
		"IFC_GiftCard","CIS_GiftCard.IFC_GiftCard_##","IFC_GiftCard",
		"TNSTKN","TNSTKN.TNSTKN##","TNSTKN",
		"CERDDL","CERDDL.CERDDL##","CERDDL",
		"BlobDataManager","FipayPin.BlobDataManager##","FipayPin",
		"TrickleToRTSHandler","FipayPin.TrickleToRTSHandler##","FipayPin",
		"SAFReportUploader","FipayPin.SAFReportUploader##","FipayPin",
		"FDMS_BUYPASSEMV","FDMS_BUYPASS.FDMS_BUYPASSEMV##","FipayPin",
		"FTXHSM","FTXHSM.FTXHSM##","FTXHSM",
		"FDRAPC","Dynamic_Fep.FDRAPC##","Dynamic_Fep",
		"VXN","Datawire.VXN_##","FipayPin",
		"Hash_TID_MID","FipayPin_Common.Hash_TID_MID##","FipayPin Common,FipayCommon",
		"recon_DCVCRD_BankBatch","CndBankServ.recon_DCVCRD_BankBatch_##","sd_convert",
		"TDBDPNV2","TDBDPN.TDBDPNV2##","FipayPin",
		"OPIMap","FipayPin.OPIMap##","FipayPin",
		"CAPQUK","CAPQUK.CAPQUK##","CAPQUK",
		"BORGUN","BORGUN.BORGUN##","FipayPin",
		"FepCrypt","Dynamic_Fep.FEPCRYPT_##","Dynamic_Fep",        
		"PNSUSA","Dynamic_Fep.PNSUSA##","Dynamic_Fep",
		"CalculateEODTotals","FipayPin.CalculateEODTotals##","FipayPin",
		"MerchantTransactionPlugin","FipayPin.MerchantTransactionPlugin_##","FipayPin Common,FipayCommon",
		"QUIKQ","QUIKQ.QUIKQ##","FipayPin",
		"PATMap","FipayPin.PayAtTableMap##","FipayPin",
		"ALIPAY","ALIPAY.ALIPAY##","FipayPin",
		"GetTokenBulk","FipayPin.GetTokenBulk_##","FipayPin",
		"GetAccountBulk","FipayPin.GetAccountBulk_##","FipayPin",
		"MLDTAS","MLDTAS.MLDTAS##","FipayPin",
		"FPv5","FipayPin.FPv5_##","FPv5",
		"FPv6","FipayPin.FPv6_##","FPv6",
		"PosRequestValidation","FiPay_Eps.PosRequestValidation##","FipayEps",
		"VOLTKN","VOLTKN.VOLTKN##","VOLTKN",
		"Quick_Credit","Quick_Credit.Quick_Credit##","FipayPin",
		"GCFQUK","GCFQUK.GCFQUK##","GCFQUK",
		"CYBSRC","CYBSRC.CYBSRC##","FipayPin",
		"BRTREE","BRTREE.BRTREE##","BRTREE",
		"InternalVisaInstantCredit","FipayPin.InternalVisaInstantCredit##","FipayPin",
		"pap_auth_hosts","FiPay_Eps.pap_auth_hosts##","FipayEps",
		"FipayBankSpecific","FipayPin.FipayBankSpecific_##","FipayPin",
		"WECHAT","WECHAT.WECHAT##","FipayPin",
		"MP_CARD_DATA","NBSCRD.MP_CARD_DATA##","FipayPin",
		"VP_CARD_DATA","NBSCRD.VP_CARD_DATA##","FipayPin",
		"DC_CARD_DATA","NBSCRD.DC_CARD_DATA##","FipayPin",
		"EF_CARD_DATA","NBSCRD.EF_CARD_DATA##","FipayPin",
		"EC_CARD_DATA","NBSCRD.EC_CARD_DATA##","FipayPin",
		"MF_CARD_DATA","NBSCRD.MF_CARD_DATA##","FipayPin",
		"BC_CARD_DATA","NBSCRD.BC_CARD_DATA##","FipayPin",
		"VI_CARD_DATA","NBSCRD.VI_CARD_DATA##","FipayPin",
		"FEPHBC","Dynamic_Fep.FEPHBC##","Dynamic_Fep",
		"FDRRMO","Dynamic_Fep.FDRRMO##","Dynamic_Fep"

		};

	}
}
