/*
 * Derives from Exception, not PosException, and serializes its order id as a 64-bit integer.
 */
using Syrator.Foundation;
using System;

namespace Pos.InStoreClientService.Exceptions
{
    public class OrderAlreadyHasCustomerException : Exception, ISerialize
    {
        public long OrderId { get; set; }

        public OrderAlreadyHasCustomerException(long orderId)
        {
            OrderId = orderId;
        }

        /// <summary>
        /// OrderId stays 0 until it is set or read.
        /// </summary>
        public OrderAlreadyHasCustomerException()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            OrderId = reader.ReadInt64();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt64(OrderId);
        }
    }
}
