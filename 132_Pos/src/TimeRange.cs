/*
 * Holds a start and an end TimeSpan that are set once in the constructor and exposed read-only.
 */
using System;

namespace Pos
{
	public class TimeRange
	{
		private readonly TimeSpan _end;
		private readonly TimeSpan _start;

		public TimeSpan End
		{
			get { return _end; }
		}

		public TimeSpan Start
		{
			get { return _start; }
		}

		public TimeRange(TimeSpan start, TimeSpan end)
		{
			_start = start;
			_end = end;
		}
	}
}
