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
		/// <summary>
		/// Looks the enum name up as the parameter key and falls back to defValue.
		/// </summary>
		public static int atoi(T Key,int defValue)
		{
			int Value=SELVARA.Console.BaseRout.atoi(RTSIniManagement.FindParms(Key.ToString()),defValue);
			return Value;
		}
		public static decimal atod(T Key,decimal defValue)
		{
			decimal Value=SELVARA.Console.BaseRout.atod(RTSIniManagement.FindParms(Key.ToString()),defValue);
			return Value;
		}

		public static string FindParmStringLower(T Key)
		{
			string Value=SELVARA.Console.BaseRout.DefaultValue(RTSIniManagement.FindParameter(Key.ToString(),true)).ToLower();
			return Value;
		}
		public static string FindParms(ConfigFile configFile, T Key)
		{
			// Searches only the given config file; a missing entry gives an empty string.
			string Value=SELVARA.Console.BaseRout.DefaultValue(RTSIniManagement.FindParameter(configFile, (string)null,Key.ToString(),true));
			return Value;
		}

	}
}
