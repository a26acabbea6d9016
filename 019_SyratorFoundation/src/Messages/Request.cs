/*
 * A request message: the base writes the message ID byte, then this class writes the service
 * instance byte, the request ID and finally the raw payload with no length prefix. Read accepts
 * two request ID forms: a single byte for IDs 0 to 254, or a 255 marker followed by a UInt16.
 * Write always uses the marker form.
 */
using Syrator.Foundation.Serialization;
using System;

namespace Syrator.Foundation.Messages
{

    /// <summary> A message representing a service request sent to/from a client/server, etc. </summary>

    internal class Request : RequestBase
    {

        private readonly IRequestData      _requestData;

        private ushort                      _requestId;
        private byte                        _serviceInstanceId;

        internal IRequestData RequestData {
            get {
                return _requestData;
            }
        }

        internal ushort RequestId {
            get {
                return _requestId;
            }
        }

        internal byte ServiceInstanceId {
            get {
                return _serviceInstanceId;
            }
        }

        internal Request()
            : base(MessageType.Request)
        {
        }

        internal Request(byte serviceInstanceId, ushort requestId, IRequestData requestData)
            : this()
        {
            _serviceInstanceId = serviceInstanceId;
            _requestId = requestId;
            _requestData = requestData;
        }


        protected override void Read(IReader reader)
        {
            // The base must go first so that the message ID byte is consumed before the fields
            // that follow it.
            base.Read(reader);
            _serviceInstanceId = reader.ReadByte();
            
            byte id = reader.ReadByte();
            // For example, a byte 0x07 gives request 7, while 0xFF followed by a UInt16 of 300
            // gives request 300. This marker is also the only way to carry request ID 255 itself.
            if (id == 255)
            {
                // Extended ID
                _requestId = reader.ReadUInt16();
            }
            else
            {
                _requestId = id;
            }
        }

        
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte(_serviceInstanceId);

            // Write ID using the extended form
            writer.WriteByte(255);
            // Always writing the marker plus a UInt16 costs three bytes even for small IDs, but
            // any ushort fits.
            writer.WriteUInt16(_requestId);

            if (_requestData != null)
            {
                // Request data info
                writer.WriteByteArray(_requestData.Buffer, 0, _requestData.Length, WriteOptions.NoLength);
            }
        }
    }

}
