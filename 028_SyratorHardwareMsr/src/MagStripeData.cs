/*
 * Holds the three track strings of one swipe and exposes them through IMagStripeData. The values
 * are set only in the constructor and are read-only afterwards.
 */
using System;
using Pos.Windows;

namespace Syrator.Hardware.Msr
{
	public class MagStripeData : IMagStripeData
	{
		public String Track1
		{
			get
			{
				return _track1;
			}
		}

		public String Track2
		{
			get
			{
				return _track2;
			}
		}

		public String Track3
		{
			get
			{
				return _track3;
			}
		}

		public MagStripeData(string track1, string track2, string track3)
		{
			this._track1 = track1;
			this._track2 = track2;
			this._track3 = track3;
		}

		private readonly string _track1;
		private readonly string _track2;
		private readonly string _track3;
	}
}
