/*
 * Request message giving a location GUID and a business date, serialized as a GUID followed by a
 * DateTime.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetWeatherRequest : ISerialize
    {
        public Guid _locationId;
        public DateTime _businessDate;

        public GetWeatherRequest () {}

        public GetWeatherRequest (Guid locationId, DateTime businessDate)
        {
            _locationId = locationId;
            _businessDate = businessDate;
        }

        /// <summary>
        /// The GUID is read before the DateTime, matching Write, because the reader consumes values
        /// in the order they were written.
        /// </summary>
        void ISerialize.Read (IReader reader)
        {
            _locationId = reader.ReadGuid();
            _businessDate = reader.ReadDateTime();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteGuid(_locationId);
            writer.WriteDateTime(_businessDate);
        }
    }
}
