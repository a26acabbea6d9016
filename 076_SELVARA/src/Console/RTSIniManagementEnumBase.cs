/*
 * Static generic wrappers over RTSIniManagement lookups. They take a key of any type T, use its
 * ToString() text as the parameter name, and convert the found text with BaseRout.atoi or atod, or
 * return it as a string, lower-cased in FindParmStringLower.
 */
using System;
using SELVARA.Console;
using SELVARA.Collection;

namespace SELVARA.Console
{
	/// <summary>
	/// Reference Asciiworkstation INI File
	/// </summary>
	public class RTSIniManagementEnumBase<T>:RTSIniManagement
	{
		public static int atoi(T Key,int defValue)
		{
			return SELVARA.Console.BaseRout.atoi(RTSIniManagement.FindParms(Key.ToString()),defValue);
		}
		public static decimal atod(T Key,decimal defValue)
		{
			return SELVARA.Console.BaseRout.atod(RTSIniManagement.FindParms(Key.ToString()),defValue);
		}

		public static string FindParmStringLower(T Key)
		{
			return SELVARA.Console.BaseRout.DefaultValue(RTSIniManagement.FindParameter(Key.ToString(),true)).ToLower();
		}
		public static string FindParms(ConfigFile configFile, T Key)
		{
			return SELVARA.Console.BaseRout.DefaultValue(RTSIniManagement.FindParameter(configFile, (string)null,Key.ToString(),true));
		}

	}
}
