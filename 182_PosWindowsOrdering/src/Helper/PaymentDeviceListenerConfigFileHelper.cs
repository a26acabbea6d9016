/*
 * Writes the pay-at-table listener port from the location settings into the client port entry of a
 * device SDK configuration file that sits beside the running assembly. The pay-at-table type
 * decides the path. None or unset is logged and counts as success. The one supported type has its
 * XML file loaded, edited and saved, and any other type is logged as unsupported. Most failures
 * are reported as false together with a warning or critical log entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Ordering.Helper
{
    /// <summary>
    /// Helper methods for the PaymentDeviceListener used by the Payment Devices for Pay At Table.
    /// </summary>
    public static class PaymentDeviceListenerConfigFileHelper
    {
        public static bool UpdatePayAtTableConfigFile(ILogger logger, Pos.Settings.ILocationSettings locationSettings)
        {
            // Without a logger or settings nothing can be read or reported, so the method returns
            // false before any file access.
            if (logger == null || locationSettings == null)
            {
                return false;
            }

            var currentPort = "(not set)";
            // Null-conditional access turns a missing options, payment or pay-at-table section
            // into null, which is handled the same as None.
            Pos.PayAtTableType? payAtTable = locationSettings.Options?.Payment?.PayAtTable?.PayAtTableType;
            switch (payAtTable)
            {
                case null:
                case Pos.PayAtTableType.None:
                    logger.LogInformation("PaymentDeviceListener port config file will not be updated due to provider not being selected");
                    return true;
                case Pos.PayAtTableType.BraraVo:
                    {
                        // An unset port number is written as 0.
                        var portNumber = locationSettings.Options.Payment.PayAtTable.PortNumber ?? 0;
                        var directory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        var pathToGaldeNomentDeviceSdkConfigFile = Path.Combine(Path.Combine(directory, "PaymentDevice\\BraraVo"), "TelbedorEnterpriseSDK.config");

                        if (!File.Exists(pathToGaldeNomentDeviceSdkConfigFile))
                        {
                            logger.LogWarning($"PaymentDeviceListener port config file '{pathToGaldeNomentDeviceSdkConfigFile}' not found for PaymentDeviceListener type '{locationSettings.Options.Payment.PayAtTable.PayAtTableType}'. Port is not being updated.");
                            return false;
                        }

                        try
                        {
                            var doc = XDocument.Load(pathToGaldeNomentDeviceSdkConfigFile);
                            var appSettingsElement = doc.Element("configuration")?.Element("appSettings");
                            if (appSettingsElement == null)
                            {
                                logger.LogWarning($"PaymentDeviceListener port config file '{pathToGaldeNomentDeviceSdkConfigFile}' did not have the appSettings section for PaymentDeviceListener type '{locationSettings.Options.Payment.PayAtTable.PayAtTableType}'. Port is not being updated.");
                                return false;
                            }

                            // Only add elements that carry a key attribute are searched for the
                            // client port entry.
                            var appSettingsKeys = appSettingsElement.Elements("add").Attributes("key");

                            // Update existing settings or add new ones from Pay At Table element.
                            if (!appSettingsKeys.Any(att => string.Equals("CLIENTPORTNO", att.Value)))
                            {
                                var newSetting = new XElement("add");
                                newSetting.Add(new XAttribute("key", "CLIENTPORTNO"));
                                newSetting.Add(new XAttribute("value", portNumber));
                                appSettingsElement.Add(newSetting);
                            }
                            else
                            {
                                // Single throws if more than one entry has this key. The catch
                                // below then logs the error and returns false without saving.
                                var element = appSettingsElement.Elements("add").Single(x => x.Attribute("key").Value == "CLIENTPORTNO");
                                // The previous value is kept only for the log message, and a
                                // missing value attribute is logged as not set.
                                currentPort = element.Attribute("value")?.Value ?? "(not set)";
                                element.SetAttributeValue("value", portNumber);
                            }

                            logger.LogInformation($"PaymentDeviceListener port config file being updated from {currentPort} to {portNumber}");
                            // Saving overwrites the file in place, so the port changes on disk
                            // only after every edit above has succeeded.
                            doc.Save(pathToGaldeNomentDeviceSdkConfigFile);
                            return true;
                        }
                        catch (Exception e)
                        {
                            logger.LogCritical(e, "PaymentDeviceListener port config file update process had an error.");
                            return false;
                        }
                    }
            }
            // Reached only by pay-at-table types that have no case above.
            logger.LogWarning($"PayAtTableType '{locationSettings.Options.Payment.PayAtTable.PayAtTableType}' not supported. Port is not being updated.");
            return false;
        }
    }
}
