/*
 * Returns true only for the years 1899, 1900 and 1904; any other year returns false.
 */
using System;

namespace Pos
{
	public static class CustomerHelper
	{
		public static Boolean IsUsingDefaultBirthDateYear(Int32 yearValue)
		{
            if (yearValue == 1900 || yearValue == 1899 || yearValue == 1904)
			{
				return true;
			}
            else
            {
                return false;
            }
		}
	}
}
