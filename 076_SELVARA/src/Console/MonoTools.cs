using System;
using System.IO;
using System.Collections.Generic;

namespace SELVARA.Console
{
	/// <summary>
	/// Class for inspecting processes under Mono.
	/// 
	/// This is useful for finding processes by title &amp; acquiring arguments of other running processes.
	/// </summary>
	public class MonoTools
	{
		/// <summary>
		/// Enumerates the process directory in /proc, seeking out the title of the application.
		/// 
		/// More detail: http://stackoverflow.com/questions/223832/check-a-pid-to-see-if-its-the-same-process-as-when-i-obtained-it
		/// </summary>
		/// <param name="str">text to look for in the command line of the process</param>
		/// <param name="caseSensitive">whether or not to enforce case sensitivity</param>
		/// <returns>the process id, or -3 when no process matches</returns>
		public static int FindPid(string str, bool caseSensitive)
		{
			System.Console.WriteLine("FindPid called with '" + str + "' and '" + caseSensitive + "'");
			// The own program's file name is read so FindPid can skip any command line that
			// contains it, which keeps it from matching itself (its own command line holds the
			// search text).
			string prog = Path.GetFileName(Environment.GetCommandLineArgs()[0]);
			
			//scan through each proc/XXX/cmdline and look for title/str
			foreach( string pid in Directory.GetDirectories("/proc"))
			{
				// Each /proc entry is tried, including non-numeric ones such as "self", and
				// failures to read one are only logged, so the scan goes on.
				string cmdline = Path.Combine(pid, "cmdline");				
				System.Console.WriteLine("Checking: " + cmdline);
			
				try
				{				
					string cl = null;
					
					//read in cmdline file
					using (StreamReader reader = new StreamReader(cmdline, System.Text.Encoding.ASCII))
					{
						//read in all text in file
						cl = reader.ReadToEnd();
					}
						
						

					// The match is a plain substring test on the raw cmdline, whose arguments are
					// separated by NUL characters, so the search text can match inside any single
					// argument. Lower-casing both sides gives the case-insensitive form.
					if ((cl.IndexOf(prog) == -1) && ((caseSensitive ? cl : cl.ToLower()).IndexOf(caseSensitive ? str : str.ToLower()) != -1))
						return BaseRout.atoi(Path.GetFileName(pid), -1);
				}
				catch(Exception xcp)
				{
					System.Console.WriteLine("Exception in FindPid: " + xcp.ToString());
				}
			}
			
			System.Console.WriteLine("Unable to find '" + str + "' in /proc");
			// -3 means "not found" and is distinct from the -1 that atoi gives for a directory
			// name that is not a number.
			return -3;
		}

		/// <summary>
		/// Retrieves the arguments of a running process from /proc.
		/// </summary>
		/// <param name="pid">process id</param>
		/// <returns>flat string array of the arguments, arguments containing spaces are quoted</returns>
		public static string[] GetArgsFromProc(int pid)
		{
			string pdir = Path.Combine("/proc", pid.ToString());
			if (!Directory.Exists(pdir)) return null;
			
			string cmdline = Path.Combine(pdir, "cmdline");
			try
			{
				// The kernel ends every argument with a NUL, so Split leaves a trailing empty
				// string as the last element.
				string[] args = File.ReadAllText(cmdline).Split('\0');
				List<string> nargs = new List<string>();
				for (int x = 0; x < args.Length; x++)
				{
					// Only spaces trigger quoting. An argument that holds a quote or a tab is
					// passed through as it is.
					if (args[x].Contains(" "))
						nargs.Add("\"" + args[x] + "\"");
					else
						nargs.Add(args[x]);						
				}
					
				return nargs.ToArray();
			}
			catch(Exception xcp)
			{
				// The method returns null both when the /proc directory is missing and when
				// reading or parsing it fails.
				BaseRout.LogException(xcp, string.Format("Error 1962: parse cmdline failed: {0}", xcp.Message));
			}
			
			return null;
		}

		/// <summary>
		/// This function analyzes the command-line arguments which were passed to the .NET application.
		/// This is useful for cross-platform decisions.
		/// </summary>
		/// <param name="pid">process id</param>
		public static string[] GetArgsFromDotNet(int pid)
		{
			System.Diagnostics.Process cProc = System.Diagnostics.Process.GetProcessById(pid);
			// The escape, quote and separator characters default to Windows rules and are replaced
			// below when BaseRout.IsLinux is set.
			char EscapeCharacter = '^'; //e.g. ^^ will not be treated as entity-^ char
			string enclosingCharacters = "\""; //e.g. "words" in double quotes is one nibble
			string ArgumentSeparationString = " "; //separated by a space
			
			//setup OS appropriate variables (on windows, use ^ " and space)
			if (BaseRout.IsLinux)
			{
				EscapeCharacter = '\\'; //e.g. \\ will not be treated as entity-\ char
				enclosingCharacters = "'\""; //e.g. "words" in single or double quotes is one nibble
				ArgumentSeparationString = " \0"; //separated by a space or a null character
			}
			
			
			string procArgs = cProc.StartInfo.Arguments;
			// A process obtained by id has an empty start info, so on Linux the arguments are
			// read from /proc, leaving out the program name that comes first.
			if (string.IsNullOrEmpty(procArgs) && BaseRout.IsLinux)
			{
				string cmdline = Path.Combine(Path.Combine("/proc", pid.ToString()), "cmdline");
				if (File.Exists(cmdline))
				{
					procArgs = File.ReadAllText(cmdline).TrimEnd('\0');
					int nul = procArgs.IndexOf('\0');
					procArgs = nul == -1 ? string.Empty : procArgs.Substring(nul + 1);
				}
			}
			
			List<string> lstNibble = new List<string>();
			// Slot 0 starts as the process name, so the parsed arguments begin at index 1.
			lstNibble.Add(cProc.ProcessName);
			System.Text.StringBuilder strBld = new System.Text.StringBuilder();
			bool bInParentheticSpace = false;
			
			for (int x = 0; x < procArgs.Length; x++)
			{
				if (procArgs[x] != EscapeCharacter && (!ArgumentSeparationString.Contains(procArgs[x].ToString())) && !enclosingCharacters.Contains(procArgs[x].ToString()))
					strBld.Append(procArgs[x]);
				else if (ArgumentSeparationString.Contains(procArgs[x].ToString()))
				{
					// Separators inside quotes are kept as text. Outside quotes, each separator
					// ends the current piece, so two spaces in a row add an empty entry.
					if (!bInParentheticSpace)
					{
						lstNibble.Add(strBld.ToString());
						strBld.Remove(0,strBld.Length);
					}	
					else 
						strBld.Append(procArgs[x]);	
				}
				else if (enclosingCharacters.Contains(procArgs[x].ToString()))
				{
					// A closing quote adds the piece even when it is empty, which means "" gives
					// an empty argument. Any quote character closes a quote, not only the one that
					// opened it.
					if (bInParentheticSpace)
					{
						lstNibble.Add(strBld.ToString());
						strBld.Remove(0,strBld.Length);
						bInParentheticSpace = false;
					}	
					else 
						bInParentheticSpace = true;
				}
				else
				{
					// The escape character copies the next character literally. A trailing escape
					// ends parsing and adds whatever is in the builder.
					if (procArgs.Length > x + 1)
					{
						x++;
						strBld.Append(procArgs[x]);
					}
					else
					{
						lstNibble.Add(strBld.ToString());
						strBld.Remove(0, strBld.Length);
						break;
					}
				}
			}
			
			if (strBld.Length > 0) lstNibble.Add(strBld.ToString());
					
			// Under mono the runtime name is dropped, so slot 0 becomes the first argument, which
			// is normally the assembly path.
			if (cProc.ProcessName.Trim().ToLower() == "mono")
				lstNibble.RemoveAt(0);
			
			// The list is empty under mono when no arguments were parsed, and is then left as is.
			if (lstNibble.Count > 0)
				lstNibble[0] = Path.Combine(cProc.StartInfo.WorkingDirectory, lstNibble[0]);
			
			return lstNibble.ToArray();
		}
	}
}
