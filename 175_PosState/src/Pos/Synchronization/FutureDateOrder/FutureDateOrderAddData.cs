/*
 * Carries a future-dated order together with the business date it was created on and its
 * modification time, serialized through ISerialize. Fields are set only by the constructor or by
 * Read, and the properties are read-only, so an instance does not change after construction or
 * deserialization.
 */
using System;
using Syrator.Foundation;
using Pos.State;

namespace Pos.Synchronization.FutureDateOrder
{
    public class FutureDateOrderAddData : ISerialize
    {
        #region Fields

        private DateTime _createdBusinessDate;

        private DateTime _modifiedTime;

        private Order _order;

        #endregion

        #region Properties

        public DateTime CreatedBusinessDate
        {
            get
            {
                return _createdBusinessDate;
            }
        }

        public DateTime ModifiedTime
        {
            get
            {
                return _modifiedTime;
            }
        }

        public Order Order
        {
            get
            {
                return _order;
            }
        }

        #endregion

        #region ctors

        /// <summary>
        /// Leaves every field at its default until ISerialize.Read fills it.
        /// </summary>
        public FutureDateOrderAddData()
        {
        }

        public FutureDateOrderAddData(Order order, DateTime createdBusinessDate, DateTime modifiedTime)
        {
            _order = order;
            _createdBusinessDate = createdBusinessDate;
            _modifiedTime = modifiedTime;
        }

        #endregion

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Order is business date, modified time, then the order object; Write uses the same
            // order, and changing one without the other breaks existing payloads.
            _createdBusinessDate = reader.ReadDateTime();
            _modifiedTime = reader.ReadDateTime();
            _order = reader.ReadObject<Order>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(_createdBusinessDate);
            writer.WriteDateTime(_modifiedTime);
            writer.WriteObject(_order);
        }

        #endregion
    }
}
