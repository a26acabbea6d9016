/*
 * Runs the version 7 to 8 composite component conversion over one changeset. The caller's settings
 * pass through a thread-static field that the conversion's accessor reads and that finally resets
 * to null.
 */
using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V8
{
	internal class From7To8Converter : IChangesetConverter
	{
		[System.ThreadStatic]
		private static ILocationSettings _settings;

		private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
		{
			new CompositeComponentConversion("$/Items", () => _settings)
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
