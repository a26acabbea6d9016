/*
 * Defines the string keys written into Exception.Data entries. StateProcessingException uses the
 * second group. It adds business_date, source, sequence and type to an inner exception whenever
 * the error message has properties. It also adds location_id and source_sequence for argument
 * exceptions, and order_id for order events.
 */
namespace Pos.State.Processing.CustomExceptions
{
    public static class StateExceptionProperties
    {
        #region Event Keys

        public const string EventBusinessDate = "event_business_date";
        public const string EventCreatedDate = "event_created_date";
        public const string EventLocationId = "event_location_id";

        #endregion

        #region Exception Keys

        public const string BusinessDate = "business_date";
        public const string LocationId = "location_id";
        public const string OrderId = "order_id";
        public const string Sequence = "sequence";
        public const string Source = "source";
        public const string SourceSequence = "source_sequence";
        public const string StateBusinessDate = "state_business_date";
        public const string StateLocationId = "state_location_id";
        public const string Type = "type";

        #endregion
    }
}
