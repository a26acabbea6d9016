/*
 * Deserializes a polymorphic Alert from JSON. ReadJson loads the whole object, reads its numeric
 * "type" field, and creates an Alert whose Settings is already an instance of the settings
 * subclass for that type. It then lets the serializer fill the alert's remaining members from the
 * same object, so the nested settings JSON lands on that concrete subclass instead of the base
 * AlertSettings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pos.Alerting;

namespace InStoreFrontendService.TerminalClient.CustomConverters
{
    public class AlertConverter : JsonConverter<Alert>
    {
        public override void WriteJson(JsonWriter writer, Alert value, JsonSerializer serializer)
        {
            throw new System.NotImplementedException();
        }

        public override Alert ReadJson(JsonReader reader, System.Type objectType, Alert existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The object is buffered so "type" can be read first and the same token replayed to
            // Populate afterwards.
            JObject jObject = JObject.Load(reader);
            // The JSON number is read as int, narrowed to short, then cast to the enum.
            AlertType alertType = (AlertType)((short)(int)jObject["type"]);
            var alert = new Alert
            {
                Settings = GetDeterminedAlertSettings(alertType)
            };
            // With the serializer's default object-creation handling, the pre-set Settings
            // instance is reused and filled, which keeps its subclass.
            serializer.Populate(jObject.CreateReader(), alert);
            return alert;
        }

        private AlertSettings GetDeterminedAlertSettings(AlertType alertType)
        {
            switch (alertType)
            {
                case AlertType.AutoClockOut:
                    return new AutoClockOutAlertSettings();
                case AlertType.CashInDrawer:
                    return new CashInDrawerAlertSettings();
                case AlertType.CustomerAssigned:
                    return new CustomerAssignedAlertSettings();
                case AlertType.DiscountAmount:
                    return new DiscountAmountAlertSettings();
                case AlertType.Overtime:
                    return new OvertimeAlertSettings();
                case AlertType.PaidInOut:
                    return new PaidInOutAlertSettings();
                case AlertType.PromotionAmount:
                    return new PromotionAmountAlertSettings();
                case AlertType.ShiftExceedsScheduled:
                    return new ShiftExceedsScheduledAlertSettings();
                case AlertType.VoidAmount:
                    return new VoidAmountAlertSettings();
                // Any type with no settings subclass stops deserialization instead of returning an
                // alert with no Settings.
                default:
                    throw new System.InvalidOperationException("Unknown Alert Type");
            }
        }
    }
}
