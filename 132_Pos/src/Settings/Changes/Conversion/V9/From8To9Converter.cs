/*
 * Runs the version 8 to 9 payment device conversion over one changeset. The settings are held in a
 * thread-static field for the call and reset to null in finally.
 */
using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V9
{
	internal class From8To9Converter : IChangesetConverter
	{
		[System.ThreadStatic]
		private static ILocationSettings _settings;

		private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
		{
			new PaymentDeviceConversion("$/PaymentDevices")
		};	

		public void Execute(Changeset changeset, ILocationSettings settings)
		{
			try
			{
				_settings = settings;
				var converter = new ChangesetConverter(changeset, _conversions);
				converter.Execute();
			}
			finally
			{
				_settings = null;
			}
		}
	}
}
