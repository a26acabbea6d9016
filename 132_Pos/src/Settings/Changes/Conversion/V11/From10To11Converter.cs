using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V11
{
    using Options = Pos.Options;

	internal class From10To11Converter : IChangesetConverter
	{
		[System.ThreadStatic]
		private static ILocationSettings _settings;

		private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
		{
			new OptionsPrePaidItemConversion("$/Options/PrepaidItem", () => _settings)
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
