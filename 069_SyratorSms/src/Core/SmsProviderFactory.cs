using System;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Syrator.Sms.Core
{
    public class SmsProviderFactory
    {
        private const string _ezTexting = "eztexting";
        private const string _plivo = "plivo";
        private readonly ILoggerFactory _loggerFactory;

        public SmsProviderFactory(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
        }

        public ISendSms CreateSmsProvider(string smsSettings)
        {
            var logger = _loggerFactory.CreateLogger(typeof(SmsProviderFactory));
            string senderType = null;

            try
            {
                JObject smsSettingsJson = JObject.Parse(smsSettings); // First parse the setting to find out which provider to use
                // A missing key yields null, so ToString throws and the catch block returns null.
                senderType = smsSettingsJson.GetValue(nameof(senderType), StringComparison.OrdinalIgnoreCase).ToString(); // might throw exception

                var senderTypeL = senderType.ToLowerInvariant();

                // Only the two known providers are looked up. Any other value returns null without
                // logging.
                if (senderTypeL == _ezTexting || senderTypeL == _plivo)
                {
                    logger?.LogInformation($"Initializing {senderType} Sms provider");
                    var smsSenderType = GetSmsSenderType(senderType);

                    if (smsSenderType != null)
                    {
                        // The provider type must have a constructor taking (string settings,
                        // ILoggerFactory). A failure here is caught below.
                        var sender = (ISendSms)Activator.CreateInstance(smsSenderType, smsSettings, _loggerFactory);
                        logger?.LogInformation($"Initialized {senderType} Sms provider successfully");
                        return sender;
                    }

                    logger?.LogError($"Error initializing {senderType} Sms provider");
                    return null;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                logger?.LogError(ex, $"Error initializing {senderType} Sms provider");
                return null;
            }
        }

        private Type GetSmsSenderType(string smsSenderType)
        {
            // Builds an assembly-qualified name from the sender type, so "Plivo" becomes
            // "Syrator.Sms.Plivo.Plivo, Syrator.Sms.Plivo". The final true makes the type lookup
            // case-insensitive, and false returns null rather than throwing when the type is not
            // found.
            return Type.GetType($"{nameof(Syrator)}.{nameof(Sms)}.{smsSenderType}.{smsSenderType}, {nameof(Syrator)}.{nameof(Sms)}.{smsSenderType}", false, true);
        }
    }
}
