/*
 * Flag options for URL validation, where None is zero and Https can be combined bitwise.
 */
using System;

namespace Syrator
{
	[Flags]
    public enum UrlValidateOptions
	{
		None  = 0,
        Https = 1,
	}
}
