/*
 * Splits raw swipe text into up to three tracks. Track 1 runs from a leading '%' to the next '?',
 * track 2 from a ';' (after any whitespace) to the next '?', and track 3 from a '+' to a closing
 * '?' that must end the string. For example "%B12?;34?+56?" gives "B12", "34" and "56". A track
 * that is just "E" becomes empty. If a terminator is missing, parsing stops and keeps the tracks
 * found so far.
 */
using System;

namespace Syrator.Hardware.Msr
{
	public class MagCardHelper
	{
		public static void Parse(string trackData, out string track1, out string track2, out string track3)
		{
			track1 = string.Empty;
			track2 = string.Empty;
			track3 = string.Empty;

			if (string.IsNullOrEmpty(trackData))
			{
				return;
			}

			int currentChar = 0;

			if (trackData[currentChar] == '%')
			{
				int endTrack1Pos = trackData.IndexOf('?', currentChar + 1);
				if (endTrack1Pos == -1)
				{
					return;
				}

				track1 = trackData.Substring(currentChar + 1, endTrack1Pos - currentChar - 1);
				currentChar = endTrack1Pos + 1;

				if (track1.Length == 1 && track1[0] == 'E')
				{
					track1 = String.Empty;
				}
			}

			while (currentChar < trackData.Length && Char.IsWhiteSpace(trackData[currentChar]))
			{
				currentChar++;
			}

			if (currentChar == trackData.Length)
			{
				return;
			}

			if (trackData[currentChar] == ';')
			{
				int endTrack2 = trackData.IndexOf('?', currentChar + 1);
				if (endTrack2 == -1)
				{
					return;
				}

				track2 = trackData.Substring(currentChar + 1, endTrack2 - currentChar - 1);
				currentChar = endTrack2 + 1;

				if (track2.Length == 1 && track2[0] == 'E')
				{
					track2 = String.Empty;
				}
			}

			if (currentChar == trackData.Length)
			{
				return;
			}

			if (trackData[currentChar] == '+')
			{
				if (trackData[trackData.Length - 1] != '?')
				{
					return;
				}

				track3 = trackData.Substring(currentChar + 1, trackData.Length - currentChar - 2);

				if (track3 == "E")
				{
					track3 = string.Empty;
				}
			}
		}
	}
}
