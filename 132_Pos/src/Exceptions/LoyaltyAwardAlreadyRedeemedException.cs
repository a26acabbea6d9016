/*
 * Exception, not a PosException, that records a loyalty award id and serializes only that id, as
 * one Int32, in the binary format.
 */
using System;
using Syrator.Foundation;

namespace Pos.Exceptions
{
    public class LoyaltyAwardAlreadyRedeemedException : Exception, ISerialize
    {
        #region Properties

        public Int32 LoyaltyAwardId { get; set; }

        #endregion

        #region Construction

        public LoyaltyAwardAlreadyRedeemedException(int loyaltyAwardId) { LoyaltyAwardId = loyaltyAwardId; }
        /// <summary>
        /// Leaves LoyaltyAwardId at 0 until it is set or read.
        /// </summary>
        public LoyaltyAwardAlreadyRedeemedException() { }

        #endregion

        #region Methods

        void ISerialize.Read(IReader reader)
        {
            LoyaltyAwardId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(LoyaltyAwardId);
        }

        #endregion
    }
}
