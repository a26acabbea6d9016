namespace Pos.Settings.Translation.Settings
{
    using Settings = Pos.Settings;
	/// <summary>
	/// Provides methods to map the node level settings to the location level settings.
	/// </summary>
	public static partial class NodeToLocationSettingsMapper
	{
		#region CompCardProvider

		/// <summary>
		/// Creates the comp card provider options.
		/// </summary>
		/// <param name="setting">The settings.</param>
		/// <param name="provider">Provider kind.</param>
		/// <returns>Comp card provider setting.</returns>
		private static Pos.CompCardProviderOptions CreateCompCardProviderOptions(Settings.CompCardProviderOptions setting, CompCardProvider provider)
		{
			// Stays null when the provider is None, so callers must treat a null result as "no
			// comp card provider configured".
			Pos.CompCardProviderOptions location = null;
			switch (provider)
			{
				case CompCardProvider.None:
					break;
				case CompCardProvider.XEnterprise:
					// The XEnterprise provider is built from Paytronix options; the cast throws
					// InvalidCastException if the setting object is any other options type.
					location = CreatePaytronixCompCardOptions((Settings.PaytronixCompCardProviderOptions)setting);
					break;
				// Any provider value without a case is rejected rather than silently mapped to no
				// provider.
				default:
					throw MapperUtilities.CreateInvalidEnumValueException(provider);
			}

			return location;
		}

		/// <summary>
		/// Creates the X enterprise comp card options.
		/// </summary>
		/// <param name="setting">The setting.</param>
		/// <returns>XEnterprise comp card setting.</returns>
		private static Pos.PaytronixCompCardProviderOptions CreatePaytronixCompCardOptions(Settings.PaytronixCompCardProviderOptions setting)
		{
			// A field-by-field copy; every option added to the node-level type must also be added
			// here or it is dropped.
			return new Pos.PaytronixCompCardProviderOptions
			{
				DefaultActivationItemId = setting.DefaultActivationItemId,
				MerchantId = setting.MerchantId,
				Password = setting.Password,
				PrintMemberSummaryOnReceipt = setting.PrintMemberSummaryOnReceipt,
				StoreCode = setting.StoreCode,
				Url = setting.Url,
				Username = setting.Username
			};
		}

		#endregion CompCardProvider
	}
}
