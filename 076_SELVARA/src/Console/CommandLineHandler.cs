/*
 * Declares command-line options, parses arguments against them and renders a help text. Callers
 * register options through Add and the helper methods, which store CommandLineParameter entries in
 * parms under lowercased keys; keys starting with '[' hold help text or trailing arguments rather
 * than real options. ProcessArguments first prepends settings from an optional .clp file, then
 * walks the tokens and hands each '-name' token to CheckParm, which validates the value and stores
 * it in arguments. Afterwards it enforces required options and fills in defaults, and GetAllParms
 * or LoadAndValidate expose the result, while Usage reads only parms.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using SELVARA.Collection;


namespace SELVARA.Console
{
    public class CommandLineHandler
    {
        /// <summary>
        /// Internal program name passed to every log call; SetProgramDescription sets it and it
        /// stays empty until then.
        /// </summary>
        private String APPNAME = "";
        /// <summary>
        /// Registered options keyed by lowercased name; CheckParm also reads them by position.
        /// </summary>
        public HashList<String, CommandLineParameter> parms = new HashList<String, CommandLineParameter>(false);
        /// <summary>
        /// Parsed values keyed by the lowercased flag text. It is never cleared, so repeated
        /// ProcessArguments calls add to what earlier calls stored.
        /// </summary>
        private HashList<String, object> arguments = new HashList<String, object>(false);

        #region setup parameters

        /// <summary>
        /// The key is lowercased but the stored name keeps its case, and CheckParm matches against
        /// the stored name.
        /// </summary>
        public void Add(String flagName, CommandLineParameter.ParamType flagType, Object flagDefaultValue, String flagShortDesc, String flagLongDesc)
        {
            parms.Add(flagName.ToLower(), new CommandLineParameter(flagName, flagType, flagDefaultValue, flagShortDesc, flagLongDesc));
        }

        /// <summary>
        /// Registers the '[header]' entry that Usage reads for its title and description, so call
        /// it before Usage.
        /// </summary>
        public void SetProgramDescription(String internalName, String programName, string programDescription)
        {
            APPNAME = internalName;
            Add("[header]", CommandLineParameter.ParamType.FlagOnly, 0, programName, programDescription);
        }

        /// <summary>
        /// Examples are joined with '\n' into the long description, and Usage splits them on the
        /// same character.
        /// </summary>
        public void AddUsageExamples(String[] examples)
        {
            //format should be: ("examples","examples of usage", examples)
            Add("[examples]", CommandLineParameter.ParamType.String, null, "Usage example(s)",  String.Join("\n",examples));
        }

        /// <summary>
        /// Registers '[footer]', whose long description Usage prints near the end.
        /// </summary>
        public void AddFooter(String footer)
        {
            //footer can be anything; only acts as filler

            Add("[footer]", CommandLineParameter.ParamType.FlagOnly, 0, "", footer);
        }

        /// <summary>
        /// Registers '[other]' with an empty string array as default, which makes ProcessArguments
        /// hand collected trailing arguments to CheckParm.
        /// </summary>
        public void AddTrailingArguments(String flagShortDesc, String flagLongDesc)
        {
            Add("[other]", CommandLineParameter.ParamType.StringArray, "".Split(new char[1] { ' ' },StringSplitOptions.RemoveEmptyEntries), "Trailing arguments", "Other trailing command line arguments");
        }

        #endregion
        #region load parameters for run time

        /// <summary>
        /// Checks if corresponds to a command in the list of parameters and retrieves the value
        /// </summary>
        /// <param name="command"></param>
        /// <param name="args"></param>
        /// <param name="argIx"></param>
        /// <returns></returns>
        private Boolean CheckParm(String command, string[] args, ref int argIx)
        {
            //values are added to the arguments list

            int aa;

            // Scans every registered option for one whose name equals the command. A match either
            // stores a value or returns false, and the break leaves aa below Count so the final
            // check can tell a match from no match.
            for (aa=0;aa<parms.Count;aa++)
            {
                if (command.CompareTo(parms[aa].name)==0)
                {
                    // The next token is missing or starts with '-', so there is no value: only
                    // FlagOnly options accept this and are set to true. A value such as '-5' is
                    // never taken, so '-count -5' fails for an Integer option.
                    if (argIx >= args.Length - 1 || args[argIx + 1].StartsWith("-"))
                    {
                        if (parms[aa].type != CommandLineParameter.ParamType.FlagOnly)
                            return false;

                        arguments.Add(command, true);

                        break;
                    }
                    else
                    {
                        string arg = args[argIx + 1];
                        int a, v;
                        String r;


                        switch (parms[aa].type)
                        {
                            // A FlagOnly option followed by a plain token does not consume it, so
                            // argIx stays put and that token is examined on its own next.
                            case CommandLineParameter.ParamType.FlagOnly:
                                arguments.Add(command, true);
                                break;
                            case CommandLineParameter.ParamType.String:
                                arguments.Add(command, arg);
                                argIx++;
                                break;
                            case CommandLineParameter.ParamType.StringArray:
                                // Splits on the three characters quote, space, quote, the same
                                // separator ProcessArguments uses to join trailing arguments, so
                                // the joined text a" "b becomes ['a','b'].
                                arguments.Add(command, arg.Trim().Split(new string[] { "\" \"" }, StringSplitOptions.None));
                                argIx++;
                                break;
                            case CommandLineParameter.ParamType.NumericString:
                                // Accepts only ASCII digits and keeps the text, so '0042' stays
                                // '0042'; an empty value passes because the loop ends with a equal
                                // to the length of zero.
                                for (a = 0; a < arg.Length; a++)
                                    if (arg[a] < '0' || arg[a] > '9')
                                        break;
                                if (a != arg.Length)
                                    return false;
                                arguments.Add(command, arg);
                                argIx++;
                                break;
                            case CommandLineParameter.ParamType.Integer:
                                // Stored as an int; empty or unparsable text such as '12x' rejects
                                // the option.
                                if (arg == "")
                                    return false;
                                if (!Int32.TryParse(arg, out v))
                                    return false;
                                arguments.Add(command, v);
                                argIx++;
                                break;
                            // Only normalized; the path need not exist.
                            case CommandLineParameter.ParamType.FilePath:
                                arguments.Add(command, BaseRout.NormalizePath(arg));
                                argIx++;
                                break;
                            // The path may hold wildcards, but its directory part must already
                            // exist.
                            case CommandLineParameter.ParamType.FilePathWildcard:
                                r = BaseRout.NormalizePath(arg);
                                if (!Directory.Exists(Path.GetDirectoryName(r)))
                                    return false;
                                arguments.Add(command, r);
                                argIx++;
                                break;
                            // The normalized path must name an existing file.
                            case CommandLineParameter.ParamType.ExistingFilePath:
                                r = BaseRout.NormalizePath(arg);
                                if (!File.Exists(r))
                                    return false;
                                arguments.Add(command, r);
                                argIx++;
                                break;
                            // Expands the template into the matching files and stores that array;
                            // no match fails the option.
                            case CommandLineParameter.ParamType.ExistingFilePathWildcard:
                                String[] rr = BaseRout.GetFilesForTemplate(BaseRout.NormalizePath(arg));
                                if (rr.Length == 0)
                                    return false;
                                arguments.Add(command, rr);
                                argIx++;
                                break;
                            case CommandLineParameter.ParamType.DirectoryPath:
                                r = BaseRout.NormalizePath(arg);
                                arguments.Add(command, r);
                                argIx++;
                                break;
                            // For a wildcard path only the parent directory has to exist, yet the
                            // unexpanded path is what gets stored.
                            case CommandLineParameter.ParamType.ExistingDirectoryPath:
                                r = BaseRout.NormalizePath(arg);
                                string rx = r;
                                if (r.Contains("*") || r.Contains("?"))
                                    rx = Path.GetDirectoryName(r);
                                if (!Directory.Exists(rx))
                                    return false;
                                arguments.Add(command, r);
                                argIx++;
                                break;
                            default:
                                arguments.Add(command, arg);
                                argIx++;
                                break;
                        }

                        break;
                    }
                }
            }

            // aa reaches Count only when no registered name matched.
            if (aa == parms.Count)
                return false;
            else 
                return true;
        }

        /// <summary>
        /// Load the args structure with the values. Fails if required args are not passed, or cannot be parsed
        /// </summary>
        /// <param name="commandLineArgs"></param>
        /// <returns></returns>
        public Boolean ProcessArguments(String[] commandLineArgs)
        {
            // Uses BaseRout.GetProgramName to locate the .clp configuration file.
            return ProcessArguments(commandLineArgs, BaseRout.GetProgramName());
        }
        /// <summary>
        /// Load the args structure with the values. Fails if required args are not passed, or cannot be parsed
        /// </summary>
        /// <param name="commandLineArgs"></param>
        /// <returns></returns>
        public Boolean ProcessArguments(String[] commandLineArgs, String programName)
        {
            // Tokens that are not option flags, later handed to '[other]' if it is registered.
            List<String> lstOthers = new List<String>();
            if(String.IsNullOrEmpty(programName))
                programName = BaseRout.GetProgramName();

            string inst = string.Empty;

            // Pre-scan for the first '-name' token; its lowercased value selects an
            // instance-specific configuration file.
            for(int ix = 0; ix < commandLineArgs.Length; ix++)
            {
                if(commandLineArgs[ix].Trim().ToLower() == "-name" && ix < commandLineArgs.Length - 1)
                {
                    inst = commandLineArgs[ix +1].Trim().ToLower();
                    break;
                }
            }

            bool confFileFound = false;
            string confFile = String.Empty;
            List<String> lstCommLines = new List<string>();

            // Looks for '<program>_<instance>.clp', then '<program>.clp'; off Windows the name is
            // prefixed with './'. Example: program 'tool' with '-name East' tries 'tool_east.clp'
            // before 'tool.clp'.
            if (string.IsNullOrEmpty(inst) == false) // check if -name instance parameter is passed. but don't try more if it finds a config file with instance                
            {
                confFile = programName + "_" + inst + ".clp";
                if (!Environment.OSVersion.ToString().ToUpper().Contains("WIN"))
                    confFile = Path.Combine(".", confFile);

                if (File.Exists(confFile))
                    confFileFound = true;
            }

            if (!confFileFound)
            {
                confFile = programName + ".clp";
                if (!Environment.OSVersion.ToString().ToUpper().Contains("WIN"))
                    confFile = Path.Combine(".", confFile);

                if (File.Exists(confFile))
                    confFileFound = true;
            }

            if (confFileFound)
            {
                BaseRout.node_sys_log(APPNAME, Error_Number_SELVARA_Enum.Informal_Message, "Reading (partial?) configuration from '" + confFile + "'");
                // Each line 'key=value' becomes the tokens '-key' and 'value', and a bare 'key'
                // becomes a flag; keys are lowercased, values keep their case, and lines beginning
                // with '//' are skipped.
                string[] confLines = BaseRout.ReadAllNonEmptyLines(confFile);
                for (int i = 0; i < confLines.Length; i++)
                {
                    // The split stops at the first '=', so 'sql=a=b' yields the value 'a=b'; a
                    // line of only spaces yields no parts and is skipped.
                    string[] arrLine = confLines[i].Trim().Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (arrLine.Length != 1 && arrLine.Length != 2)
                        continue;

                    string lv_name = arrLine[0].Trim().ToLower();
                    if (lv_name.StartsWith("//"))
                        continue;

                    lstCommLines.Add("-" + lv_name);
                    if (arrLine.Length > 1)
                        lstCommLines.Add(arrLine[1].Trim());
                }
            }

            // File settings are placed before the real command line, so they are parsed first.
            lstCommLines.AddRange(commandLineArgs);
            String[] finalArgumentList = lstCommLines.ToArray();

            for(int aa=0;aa< finalArgumentList.Length;aa++)
            {
                // Only the flag text is lowercased here; CheckParm reads values from the original
                // array, so their case is kept.
                String currArg = finalArgumentList[aa].ToLower();

                if (String.IsNullOrEmpty(currArg.Trim()))
                    continue;

                // A one-character token such as 'x' or '-' aborts the whole parse. Past that, only
                // tokens starting with '-' and then a letter, '?' or '[' reach CheckParm, which
                // may advance aa past the value it consumes; everything else, including '/x' and
                // '-5', is kept as a trailing argument.
                if (currArg.Length < 2)
                {
                    BaseRout.node_sys_log(APPNAME,Error_Number_SELVARA_Enum.Error_During_Processing, "Argument " + (aa+1) + " too short!");
                    return false;
                }
                //valid format from operating system specification: /param or -param or /p or -p
                if(Environment.OSVersion.ToString().ToUpper().Contains("WIN") && ((!(currArg.StartsWith("-") || currArg.StartsWith("/"))) || (currArg[1] != '?' && currArg[1] != '[' && (currArg[1] < 'a' || currArg[1] > 'z'))))
                    lstOthers.Add(finalArgumentList[aa]);
                else if((!currArg.StartsWith("-")) || (currArg[1] != '?' && currArg[1] != '[' && (currArg[1] < 'a' || currArg[1] > 'z')))
                    lstOthers.Add(finalArgumentList[aa]);
                else if(!CheckParm(currArg.Substring(1), finalArgumentList, ref aa))
                {
                    BaseRout.node_sys_log(APPNAME, Error_Number_SELVARA_Enum.Error_During_Processing, "Argument " + (aa + 1) + " (" + currArg.Substring(1) + ") is invalid!");
                    return false;
                }
            }

            // Without '[other]' registered, the collected trailing tokens are dropped. If the
            // first one starts with '-', CheckParm sees no value and the parse fails.
            if (parms.ContainsKey("[other]"))
            {
                int aaaaa = -1;
                String[] otherOutStandingArguments = lstOthers.ToArray();
                if (otherOutStandingArguments.Length != 0)
                {
                    //all trailing arguments are joined into a single argument
                    //and the index starts before it so that CheckParm reads it as the value
                    if (!CheckParm("[other]", new String[1] { String.Join("\" \"", otherOutStandingArguments) }, ref aaaaa))
                    {
                        BaseRout.node_sys_log(APPNAME, Error_Number_SELVARA_Enum.Error_During_Processing, "[Other] invalid trailing argument(s)!");
                        return false;
                    }
                }
            }

            // Bracketed keys are help entries and are skipped, except '[other]'.
            foreach (String lv_parameter in parms)
            {
                if ((lv_parameter!="[other]" && lv_parameter.StartsWith("["))) continue;

                if (parms[lv_parameter].required)
                {
                    if (!arguments.ContainsKey(lv_parameter.ToLower()))
                    {
                        BaseRout.node_sys_log(APPNAME, Error_Number_SELVARA_Enum.Error_During_Processing, "Unable to find a valid value for required param '" + lv_parameter + "'!");
                        return false;
                    }
                }
            }

            //add the default values
            foreach (String lv_parameter in parms)
            {
                if ((lv_parameter != "[other]" && lv_parameter.StartsWith("["))) continue;

                if (!(parms[lv_parameter].required) && !(arguments.ContainsKey(lv_parameter.ToLower())))
                {
                    parms[lv_parameter].defaultUsed = true;
                    arguments.Add(lv_parameter, parms[lv_parameter].defaultValue);
                }
            }      

            return true;
        }

        /// <summary>
        /// Retrieve the parameters as key values from the hash
        /// </summary>
        /// <returns></returns>
        public HashList<String, Object> GetAllParms()
        {
            // Returns the arguments field itself, as filled by ProcessArguments.
            return arguments;
        }
        /// <summary>
        /// Parse through the arguments. Process the flags
        /// Return the values in a hash table. Does not fail if parameters not specified.
        /// Returns null only if invalid parameters passed.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public HashList<String, Object> LoadAndValidate(String[] args)
        {
            return LoadAndValidate(args, BaseRout.GetProgramName());
        }
        
        /// <summary>
        /// Parse through the arguments. Process the flags
        /// Return the values in a hash table. Does not fail if parameters not specified.
        /// Returns null only if invalid parameters passed.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public HashList<String, Object> LoadAndValidate(String[] args, String programName)
        {
            // Returns null when ProcessArguments fails; the reason has already been logged.
            if (ProcessArguments(args, programName))
                return GetAllParms();
            else
                return null;
        }

        #endregion
        #region display help

        /// <summary>
        /// Builds the one-line synopsis: each real option as '-name', with ' parm' when it takes a
        /// value and square brackets when optional, e.g. '-in parm [-v]'.
        /// </summary>
        private string GetUsageLine()
        {
            StringBuilder usage = new StringBuilder();

            foreach (String lv_parameter in parms)
            {
                if (lv_parameter.StartsWith("[")) continue;

                CommandLineParameter param = parms[lv_parameter];
                if (!param.required)
                    usage.Append("[");
                usage.Append("-" + param.name + ((param.type != CommandLineParameter.ParamType.FlagOnly) ?" parm":""));
                if (!param.required)
                    usage.Append("]");
                usage.Append(" ");
            }

            if (parms.ContainsKey("[others]"))
            {
                usage.Append("[other parms]");
            }

            return usage.ToString().Trim();
        }

        public String Usage()
        {
            return Usage(false, false, false);
        }
        public String UsageCallingAssembly()
        {
            return Usage(true, false, false);
        }
        public String UsageEntryAssembly()
        {
            return Usage(false, false, true);
        }
        public String UsageWithShortDesc()
        {
            return Usage(false, true, false);
        }

        public String Usage(Boolean doCallingAssembly, Boolean showShortDesc)
        {
            return Usage(doCallingAssembly, showShortDesc, false);
        }
        public String Usage(Boolean doCallingAssembly, Boolean showShortDesc, Boolean doEntryAssembly)
        {
            Version vers = Assembly.GetExecutingAssembly().GetName().Version;
            string name = Assembly.GetExecutingAssembly().GetName().Name;
            
            if(doCallingAssembly || vers.ToString()=="0.0.0.0")  
            {
                vers = Assembly.GetCallingAssembly().GetName().Version;
                name = Assembly.GetCallingAssembly().GetName().Name;
            }
            if(doEntryAssembly || vers.ToString()=="0.0.0.0")  //will have to bypass this if its a library.
            {
                vers = Assembly.GetEntryAssembly().GetName().Version;
                name = Assembly.GetEntryAssembly().GetName().Name;
            }

            
            StringBuilder usage = new StringBuilder();
            usage.Append("\n");
            
            // The title uses '[header]' and appends ' [cmd]' when Tools.StartedByAJBSTART returns
            // false.
            usage.Append(parms["[header]"].shortDesc.ToUpper() + " - $Version=" + vers.ToString() + " $Release: " + BaseRout.DateCompiled(vers).ToString("yyyy/MM/dd hh:mm:ss tt") + (Tools.StartedByAJBSTART() ? "" : " [cmd]") + "\n");
            usage.Append("\n");
            usage.Append("Description: " + parms["[header]"].longDesc + "\n");
            usage.Append("\n");
            usage.Append("Usage:\n");
            usage.Append("    "+ name + ".exe " + GetUsageLine() + "\n");
            usage.Append("where:\n");

            // The widest option name sets the description column: with names 'in' and 'verbose',
            // max is 7 and every name is padded to 8 characters.
            int max = 0;
            foreach (String lv_parameter in parms)
            {
                if (lv_parameter.StartsWith("[")) continue;

                CommandLineParameter param = parms[lv_parameter];
                if (param.name.Length > max)
                    max = param.name.Length;
            }

            foreach (String lv_parameter in parms)
            {
                if (lv_parameter.StartsWith("[")) continue;
                
                CommandLineParameter param = parms[lv_parameter];
                // With short descriptions on, each option gets two lines, the long description
                // indented to the same column; trailing '.' and '!' are trimmed and exactly one
                // '.' is appended.
                if (showShortDesc && !String.IsNullOrEmpty(param.shortDesc))
                {
                    usage.Append("    -" + param.name.PadRight(max+1) + param.shortDesc.TrimEnd(new char[] { '.', '!' }) + ".\n");
                    usage.Append("     " + "".PadLeft(param.name.PadRight(max+1).Length,' ') + param.longDesc.TrimEnd(new char[] { '.', '!' }) + ".\n");
                }
                else 
                    usage.Append("    -" + param.name.PadRight(max + 1) + param.longDesc.TrimEnd(new char[] { '.', '!' }) + ".\n");
            }
            usage.Append("\n");

            if (parms.ContainsKey("[others]"))
            {
                usage.Append("    -" + parms["[others]"].shortDesc.PadRight(max+1) + " " + parms["[others]"].longDesc.TrimEnd(new char[] { '.', '!' }) + ".\n");
                usage.Append("\n");
            }

            if (parms.ContainsKey("[examples]"))
            {
                usage.Append("Example(s):\n");
                // Splits on '\n', undoing the join done in AddUsageExamples.
                String[] examples = parms["[examples]"].longDesc.Split(new char[]{'\n'});
                foreach (String ex in examples)
                    usage.Append("    " + ex + "\n");
                usage.Append("\n");
            }

            if (parms.ContainsKey("[footer]"))
            {
                usage.Append(parms["[footer]"].longDesc + "\n");
                usage.Append("\n");
            }
            usage.Append("\n");

            return usage.ToString();

        }

        #endregion
    }

}
