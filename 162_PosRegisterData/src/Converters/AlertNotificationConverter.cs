/*
 * Reads notification details whose concrete type is chosen from the JSON itself. ReadJson loads
 * the whole object, reads its numeric "Type" field and passes it to
 * GetDeterminedAlertNotificationDetails, which returns an empty instance of the matching subtype.
 * The serializer then fills that instance from the same JSON. Writing is not supported and throws.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pos.Alerting;

namespace Pos.Register.Data.Converters
{
    public class AlertNotificationConverter : JsonConverter<NotificationDetails>
    {
        public override void WriteJson(JsonWriter writer, NotificationDetails value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override NotificationDetails ReadJson(JsonReader reader, Type objectType, NotificationDetails existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            var jsonObject = JObject.Load(reader);
            // The "Type" value is cast to the enum without checking that the number is a defined
            // member. An undefined number falls to the default case of the switch.
            var notificationDetailsType = (NotificationDetailsType)(int)jsonObject.GetValue("Type");

            var notificationDetails = GetDeterminedAlertNotificationDetails(notificationDetailsType);

            // JObject.Load has already consumed the original reader, so a new reader over the
            // loaded object is used. Populating the chosen instance, rather than deserializing
            // again, keeps the concrete subtype picked above.
            serializer.Populate(jsonObject.CreateReader(), notificationDetails);

            return notificationDetails;
        }

        private NotificationDetails GetDeterminedAlertNotificationDetails(NotificationDetailsType notificationDetailsType)
        {
            switch (notificationDetailsType)
            {
                case NotificationDetailsType.AutoClockOut:
                    return new AutoClockOutNotificationDetails();
                case NotificationDetailsType.CashInDrawer:
                    return new CashInDrawerNotificationDetails();
                case NotificationDetailsType.CustomerAssigned:
                    return new CustomerAssignedNotificationDetails();
                case NotificationDetailsType.DiscountAmount:
                    return new DiscountAmountNotificationDetails();
                case NotificationDetailsType.Overtime:
                    return new OvertimeNotificationDetails();
                case NotificationDetailsType.PaidInOut:
                    return new PaidInOutNotificationDetails();
                case NotificationDetailsType.PromotionAmount:
                    return new PromotionAmountNotificationDetails();
                case NotificationDetailsType.ShiftExceedsScheduled:
                    return new ShiftExceedsScheduledNotificationDetails();
                case NotificationDetailsType.VoidAmount:
                    return new VoidAmountNotificationDetails();
                default:
                    // Each enum member without its own case, and each undefined number, ends the
                    // read with this exception.
                    throw new InvalidOperationException("Unknown Alert Notifications Details Type");
            }
        }
    }
}
