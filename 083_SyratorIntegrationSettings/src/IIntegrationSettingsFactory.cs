/*
 * Contract for looking up integration settings, mostly per location. Provider-name methods return
 * the name of the configured provider for credit, gift, loyalty, external payment, comp card or
 * contactless payments. Generic getters return settings objects typed by the caller as T.
 * InitializeSettings has no return value and stands apart from the getters.
 */
using System;
using System.Collections.Generic;

namespace Syrator.Integration.Settings
{
	public interface IIntegrationSettingsFactory
	{
		/// <summary>
		/// T is constrained to a reference type, which lets implementations return null when
		/// nothing is configured.
		/// </summary>
		T GetCreditCardOptionSettings<T>(Pos.Settings.ILocationSettings locationSettings) where T: class;

		string GetContactlessPaymentProviderName();
		string  GetCreditProviderName(Pos.Settings.ILocationSettings locationSettings);
		string GetGiftProviderName(Pos.Settings.ILocationSettings locationSettings);

		T GetGiftCardOptionSettings<T>(Pos.Settings.ILocationSettings locationSettings) where T: class;

		string GetLoyaltyProviderName(Pos.Settings.ILocationSettings locationSettings);
		string GetExternalPaymentProviderName(Pos.Settings.ILocationSettings locationSettings);
		/// <summary>
		/// Takes the loyalty provider name as an argument rather than looking it up, so callers can
		/// pass the result of GetLoyaltyProviderName.
		/// </summary>
		bool GetAllowSyratorCustomerUsage(string loyaltyProviderName, Pos.Settings.ILocationSettings locationSettings);
		string GetCompCardProviderName();
		string[] GetOrderStatusEventsTypeNames();

		T GetCompCardSettings<T>() where T: class;
		T GetContactlessPaymentSettings<T>(Type contactlessPaymentType) where T: class;
		/// <summary>
		/// Unlike most getters, T has no class constraint. The processor type selects settings, and
		/// additionalSettings defaults to null.
		/// </summary>
		T GetCreditSettings<T>(Pos.Settings.ILocationSettings locationSettings, Type creditProcessorType, IDictionary<string, object> additionalSettings = null);
		T GetExternalPaymentSettings<T>(Pos.Settings.ILocationSettings locationSettings) where T: class;
		/// <summary>
		/// Same shape as GetCreditSettings, with a gift processor type in place of the credit
		/// processor type.
		/// </summary>
		T GetGiftSettings<T>(Pos.Settings.ILocationSettings locationSettings, Type giftProcessorType, IDictionary<string, object> additionalSettings = null);
		T GetLoyaltySettings<T>(Pos.Settings.ILocationSettings locationSettings) where T: class;
		/// <summary>
		/// ocdId selects one display among a location's order confirmation displays.
		/// </summary>
		T GetOrderConfirmationDisplaySettings<T>(Pos.Settings.ILocationSettings locationSettings, int ocdId) where T: class;
		/// <summary>
		/// currentTerminalId narrows the lookup to the device used by one terminal.
		/// </summary>
		T GetPaymentDeviceSettings<T>(Pos.Settings.ILocationSettings locationSettings, int currentTerminalId) where T: class;
		T GetPaymentDeviceListenerSettings<T>(Pos.Settings.ILocationSettings locationSettings) where T: class;
		T GetOrderStatusEventsSettings<T>(Pos.Settings.ILocationSettings locationSettings) where T : class;
		void InitializeSettings();
		/// <summary>
		/// Returns SMS settings as a plain string, not as a typed object.
		/// </summary>
		string GetSmsSettings(Pos.Settings.ILocationSettings locationSettings);
		T GetExternalKitchenSettings<T>(Pos.Settings.ILocationSettings locationSettings) where T : class;
	}
}
