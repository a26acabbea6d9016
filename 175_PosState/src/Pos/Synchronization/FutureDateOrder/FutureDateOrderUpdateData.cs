/*
 * Carries an updated future-dated order with its modification time, serialized through ISerialize;
 * unlike the add data it has no business date. Fields are set only by the constructor or by Read.
 */
using System;
using Syrator.Foundation;
using Pos.State;

namespace Pos.Synchronization.FutureDateOrder
{
    public class FutureDateOrderUpdateData : ISerialize
    {
        #region Fields

        private DateTime _modifiedTime;

        private Order _order;

        #endregion

        #region properties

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

        public FutureDateOrderUpdateData()
        {
        }

        public FutureDateOrderUpdateData(Order order, DateTime modifiedTime)
        {
            _order = order;
            _modifiedTime = modifiedTime;
        }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Modified time comes before the order, matching Write; the two methods must stay in
            // step.
            _modifiedTime = reader.ReadDateTime();
            _order = reader.ReadObject<Order>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(_modifiedTime);
            writer.WriteObject(_order);
        }

        #endregion
    }
}
