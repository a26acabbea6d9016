/*
 * Sets each gift-card manual-entry display flag whose matching requirement flag is true, and
 * returns true when at least one requirement was set.
 */
using Syrator.Foundation;

namespace Pos.Settings.Conversion
{
internal class From10To11Converter : ISettingsConverter
{
	public bool Execute(ILocationSettings settings, string xml)
	{
		bool result = false;
		var createdOptions = settings.Options.Payment.GiftCard;

		if (createdOptions.RequireCvvForManualEntry == true)
		{
			createdOptions.DisplayCvvForManualEntry = true;
			result = true;
		}
		if (createdOptions.RequireSecurityCodeForManualEntry == true)
		{
			createdOptions.DisplaySecurityCodeForManualEntry = true;
			result = true;
		}
		return result;
	}

}
}
