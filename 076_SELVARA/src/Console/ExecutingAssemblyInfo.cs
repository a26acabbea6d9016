using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELVARA.Console
{
	public static class ExecutingAssemblyInfo
	{
		static Assembly executingAssembly;
		public static Assembly ExecutingAssembly
		{
			// The lazy caches are not locked; concurrent first calls may each compute a value, but
			// the results are equal.
			get { return executingAssembly ?? (executingAssembly = Assembly.GetExecutingAssembly()); }
		}

		static Version executingAssemblyVersion;

		public static Version ExecutingAssemblyVersion
		{
			get { return executingAssemblyVersion ?? (executingAssemblyVersion = ExecutingAssembly.GetName().Version); }
		}


		static DateTime? compileDate;

		public static DateTime CompileDate
		{
			get
			{
				if (!compileDate.HasValue)
					compileDate = RetrieveLinkerTimestamp(ExecutingAssembly.Location);
				// If the timestamp cannot be read, the property throws instead of reaching this
				// fallback, and compileDate stays unset so the next call retries.
				return compileDate ?? new DateTime();
			}
		}

		private static DateTime RetrieveLinkerTimestamp(string filePath)
		{
			byte[] b = new byte[2048];
			System.IO.FileStream s = null;
			try
			{
				s = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				s.Read(b, 0, 2048);
			}
			finally
			{
				if (s != null)
					s.Close();
			}
			// Offset 60 of a PE file holds the offset of the PE header; the linker's
			// TimeDateStamp, in seconds since 1970 UTC, sits 8 bytes after it. The header must lie
			// within the first 2048 bytes read.
			int i = System.BitConverter.ToInt32(b, System.BitConverter.ToInt32(b, 60) + 8);
			DateTime dt = new DateTime(1970, 1, 1);
			dt = dt.AddSeconds(i);
			System.TimeSpan tzOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(dt);
			// Only the whole-hour part of the local UTC offset is applied, so zones with half-hour
			// offsets come out off by the minutes.
			return dt.AddHours(tzOffset.Hours);
		}



		public static Dictionary<string, string> SELVARAProcessingEngines
		{
			get
			{
				Dictionary<string, string> dic = new Dictionary<string, string>();
				dic["EMV"] = "4.5.0.101";
				try
				{
					AppDomain currentDomain = AppDomain.CurrentDomain;
					Assembly[] assemblies = currentDomain.GetAssemblies();
					// GetTypes can throw on an assembly whose types cannot all load; the catch
					// then replaces any EPS version already found.
					foreach (Assembly assembly in assemblies)
						foreach (Type T in assembly.GetTypes())
							if (T.Name.ToString().ToLower().CompareTo("fipayeps") == 0)
								dic["EPS"] = assembly.GetName().Version.ToString();
				} catch { dic["EPS"] = "n/a (foddy?)"; }

				dic["SHM"] = "4.2.0.101";
				dic["RMT"] = "4.2.0.101";
				dic["CLR"] = ">= 4.5";
				return dic;
			}
		}
	}
}
