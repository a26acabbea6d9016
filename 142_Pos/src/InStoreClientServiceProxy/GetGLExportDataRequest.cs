/*
 * Request message giving a location GUID followed by a start and an end DateTime, serialized in
 * that order.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetGLExportDataRequest : ISerialize
    {
        public Guid _locationId;
        public DateTime _startDate;
        public DateTime _endDate;

        public GetGLExportDataRequest () {}

        public GetGLExportDataRequest (Guid locationId, DateTime startDate, DateTime endDate)
        {
            _locationId = locationId;
            _startDate = startDate;
            _endDate = endDate;
        }

        /// <summary>
        /// Start and end are both DateTime, so reversing their order in Read or Write alone would
        /// swap the range without raising an error.
        /// </summary>
        void ISerialize.Read (IReader reader)
        {
            _locationId = reader.ReadGuid();
            _startDate = reader.ReadDateTime();
            _endDate = reader.ReadDateTime();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteGuid(_locationId);
            writer.WriteDateTime(_startDate);
            writer.WriteDateTime(_endDate);
        }
    }
}
