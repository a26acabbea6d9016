/*
 * Adds string extension methods: two forms of Contains that take comparison options, and a Replace
 * that takes RegexOptions. Each checks its arguments, then hands the work to IndexOf or
 * Regex.Replace.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Globalization;
using System.Text.RegularExpressions;
namespace SELVARA.Console{	public static class StringExtensions	{		public static bool Contains(this string str, string substring,   StringComparison comp)		{			if (substring == null)				throw new ArgumentNullException("substring",   "substring cannot be null.");			else if (!Enum.IsDefined(typeof (StringComparison), comp))				throw new ArgumentException("comp is not a member of StringComparison",   "comp");			return str.IndexOf(substring, comp) >= 0;		}

        /// <summary>
        /// An empty substring returns true, because IndexOf finds it at position 0.
        /// </summary>
        public static bool Contains(this string str, string substring, 
        CompareOptions comp, CultureInfo culture)
        {
            // The mask is the OR of every defined CompareOptions value. Any combination of those
            // flags, such as IgnoreCase | IgnoreWidth = 17, passes this check. CompareInfo.IndexOf
            // still throws for combinations it rejects, such as Ordinal with other flags.
            if (substring == null)
                throw new ArgumentNullException("substring", 
                "substring cannot be null.");
            else if (((int)comp & ~Enum.GetValues(typeof(CompareOptions)).Cast<int>().Aggregate(0, (a, v) => a | v)) != 0)
                throw new ArgumentException("comp is not a member of CompareOptions", 
                "comp");
            // str is not checked here, so a null str fails inside IndexOf.
            if (culture == null)
                throw new ArgumentNullException("culture", "culture cannot be null.");
            return culture.CompareInfo.IndexOf(str, substring, comp) >= 0;
        }

        /// <summary>
        /// oldValue is a regular expression pattern, not a literal, so "a.b" also replaces "axb".
        /// The same bit mask check as above applies to RegexOptions.
        /// </summary>
        public static string Replace(this String str, string oldValue, 
        string newValue, RegexOptions comp)
        {
            if (oldValue == null)
                throw new ArgumentNullException("oldValue", "oldValue cannot be null.");
            else if (newValue == null)
                throw new ArgumentNullException("newValue", "newValue cannot be null.");
            else if (((int)comp & ~Enum.GetValues(typeof(System.Text.RegularExpressions.RegexOptions)).Cast<int>().Aggregate(0, (a, v) => a | v)) != 0)
                throw new ArgumentException("comp is not a member of RegexOptions", 
                "comp");

            // Regex.Replace throws when str is null, and also when oldValue is not a valid
            // pattern.
            return Regex.Replace(str, oldValue, newValue, comp);
        }	}}
